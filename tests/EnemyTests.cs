/*
 * Checks the enemy side on small levels built by GameTest. Tanks must come out of the queued list
 * in order, with no more than four on the field, and a shut-in enemy must still turn and shoot. It
 * also checks how many hits an enemy takes and when the level counts as won. Most tests use
 * SpawnFrozen to put a frozen enemy on tile (20, 8), in column 8, so that the player's first shell
 * up that column strikes it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest {
    [Fact]
    public void EnemiesSpawnFromTheListAtMostFourAndRoam() {
        // Five lines queue five tanks. After 700 frames the first four are on the field and the
        // fifth is still waiting in Tanks.
        Load("Enemy1 1 false\nEnemy2 1 false\nEnemy3 1 false\nEnemy4 1 false\nEnemy1 1 false");
        var spawns = Scene.Enemies.SpawnPoints.Select(p => p.ToString()).ToList();
        Engine.Run(700);
        Assert.Equal(new[] { "Enemy1", "Enemy2", "Enemy3", "Enemy4" }, Scene.Enemies.Enemys.Select(e => e.EnemyName));
        Assert.Single(Scene.Enemies.Tanks);
        // Positions are compared as two-decimal strings, so an enemy fails only if it sits exactly
        // on a spawn point to within about 0.005.
        Assert.All(Scene.Enemies.Enemys, e => Assert.DoesNotContain(e.transform.position.ToString(), spawns));
    }

    [Fact]
    public void ABoxedInEnemyTurnsAndShootsOnItsTimer() {
        // Brick groups cover rows 0-1 at cols 2-3 and rows 2-3 at cols 0-1. Together with the
        // map's edges they shut in an enemy spawned on tile (0, 0).
        Load("Enemy1 1 false", ('B', 0, 2), ('B', 2, 0));
        Scene.Enemies.SpawnPoints = new List<Vector3> { Scene.Tile(0, 0) };
        Engine.Run(60);
        Enemy enemy = Scene.Enemies.Enemys[0];
        var directs = new HashSet<MoveDirection>();
        for (int i = 0; i < 100; i++) {
            Engine.Step();
            directs.Add(enemy.Direct);
        }
        // All four directions are seen within 100 frames, yet the position string never changes
        // and an EnemyBullet exists.
        Assert.Equal(4, directs.Count);
        Assert.Equal(Scene.Tile(0, 0).ToString(), enemy.transform.position.ToString());
        Assert.Contains(Engine.Objects, o => o.tag == "EnemyBullet");
    }

    [Fact]
    public void EnemiesTakeTheirLevelInHitsSpecialsDropAGiftAndAKillScores() {
        // One tank line with level 2 and the special flag, so it takes two shells. The first shell
        // leaves it active and puts a gift on the field.
        Load("Enemy3 2 true");
        Enemy enemy = SpawnFrozen(20, 8);
        Run("key space 1");
        Engine.Run(20);
        Assert.True(enemy.gameObject.activeSelf);
        Assert.Single(Active<Gift>());
        Run("key space 1");
        Engine.Run(20);
        Assert.False(enemy.gameObject.activeSelf);
        // A kill is worth 300 here, and the same number shows on the ScoreView's TextMesh.
        Assert.Equal(300, ManagerController.Score);
        Assert.Equal("300", Assert.Single(Active<ScoreView>()).GetComponent<TextMesh>().text);
    }

    [Fact]
    public void ASpecialEnemy4HasFourHitPoints() {
        Load("Enemy4 1 true");
        Enemy enemy = SpawnFrozen(0, 0);
        // The special flag raises an Enemy4 to level 4 and starts its animator in the state
        // "Enemy4-5".
        Assert.Equal(4, enemy.Level);
        Assert.True(enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Enemy4-5"));
    }

    [Fact]
    public void TheLevelIsCompleteWhenEveryListedTankIsDestroyed() {
        Load("Enemy1 1 false\nEnemy2 1 false");
        SpawnFrozen(20, 8);
        Run("key space 1");
        Engine.Run(20);
        // With one listed tank still queued, GameState stays 0 even though the field is empty
        // after the first kill.
        Assert.Equal(0, Scene.Manager.GameState);
        SpawnFrozen(20, 8);
        Run("key space 1");
        Engine.Run(20);
        Assert.Equal(1, Scene.Manager.GameState);
    }
}
