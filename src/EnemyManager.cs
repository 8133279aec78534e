/*
 * A repeating timer, first after one second and then every SpawnTime seconds, takes the front
 * queued TankInfor. It clones the prefab of that name, places it at the next spawn point and lists
 * it in Enemys. Nothing spawns while Enemys holds MaxOnField tanks or the queue is empty.
 * CheckLevelComplete sets the game state to 1 once both lists are empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends the level's tanks in from the spawn points, at most four on the field.
/// </summary>
public class EnemyManager : MonoBehaviour {
    public static EnemyManager Instance;
    public List<Enemy> Enemys;
    public bool Look;
    public List<GameObject> EnemyPrefabs;
    public List<Vector3> SpawnPoints;
    public List<TankInfor> Tanks;
    public float SpawnTime = 3;
    public int MaxOnField = 4;
    private int _spawnIndex;

    void Awake() {
        Instance = this;
    }

    void Start() {
        // The method is named as a string, so renaming SpawnEnemy silently stops spawning.
        InvokeRepeating("SpawnEnemy", 1, SpawnTime);
    }

    void SpawnEnemy() {
        if (Tanks.Count == 0 || Enemys.Count >= MaxOnField) {
            return;
        }
        TankInfor infor = Tanks[0];
        Tanks.RemoveAt(0);
        GameObject tank = Instantiate(EnemyPrefabs.Find(p => p.name == infor.Tank));
        // With three points the index runs 0, 1, 2, 0, and so on.
        tank.transform.position = SpawnPoints[_spawnIndex++ % SpawnPoints.Count];
        tank.SetActive(true);
        Enemy enemy = tank.GetComponent<Enemy>();
        // Level is kept as text and parsed here; a non-number throws.
        enemy.InitEnemy(int.Parse(infor.Level), infor.IsSpecial);
        Enemys.Add(enemy);
    }

    public void CheckLevelComplete() {
        if (Tanks.Count == 0 && Enemys.Count == 0) {
            ManagerController.Instance.GameState = 1;
        }
    }
}
