using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds a small level in the scene host and drives it with the stand-in engine.
public abstract class GameTest {
    // The castle's brick wall round rows 24-25, cols 12-13.
    protected static readonly (char, int, int)[] Wall = { ('B', 22, 10), ('B', 22, 12), ('B', 22, 14), ('B', 24, 10), ('B', 24, 14) };

    protected Scene Scene;
    protected Player Player => Scene.Player;

    protected GameTest() {
        Engine.Clear();
        ManagerController.Score = 0;
        UnityEngine.Random.InitState(1);
    }

    // 2x2 groups of blocks by their top-left cell, then the tank lines; the first frame runs.
    protected void Load(string tanks = "", params (char block, int row, int coll)[] groups) {
        char[][] rows = Enumerable.Range(0, 26).Select(r => new string('.', 26).ToCharArray()).ToArray();
        foreach (var g in groups) {
            rows[g.row][g.coll] = rows[g.row][g.coll + 1] = rows[g.row + 1][g.coll] = rows[g.row + 1][g.coll + 1] = g.block;
        }
        Scene = Scene.Load(string.Join("\n", rows.Select(r => new string(r))) + "\n" + tanks);
        Engine.Step();
    }

    protected void Run(string command) => Program.Command(Scene, command);

    protected static List<T> Active<T>() where T : Component {
        return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();
    }

    // The next queued tank, spawned by the manager on the tile (row, coll) with enemies frozen.
    protected Enemy SpawnFrozen(int row, int coll) {
        Scene.Enemies.SpawnPoints = new List<Vector3> { Scene.Tile(row, coll) };
        Scene.Enemies.Look = true;
        int count = Scene.Enemies.Tanks.Count;
        while (Scene.Enemies.Tanks.Count == count) {
            Engine.Step();
        }
        return Scene.Enemies.Enemys.Last();
    }

    // An enemy shell on the player, as Enemy.Attack fires one.
    protected void HitPlayer() {
        Bullet shell = Scene.Manager.BulletPrefab.Spawn().GetComponent<Bullet>();
        shell.transform.position = Player.transform.position;
        shell.SetTag("EnemyBullet");
        Engine.Run(3);
    }

    // A gift under the tank; the step before lets an earlier gift's contact end.
    protected void Pick(int idGift) {
        Engine.Step();
        Scene.Manager.GiftPrefab.Spawn(Player.transform.position).GetComponent<Gift>().IdGift = idGift;
        Engine.Step();
    }
}
