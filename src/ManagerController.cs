/*
 * Start parses the level text. It puts a pooled block at each non-empty cell of the 26x26 grid,
 * records it in Blocks and queues each later tank line on EnemyManager. Start depends on
 * EnemyManager.Instance having been set in Awake. GameState is the shared game status: GameOver
 * sets -1 and EnemyManager sets 1. CreateGift drops a pooled gift at a random tile centre.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Builds the map from the level file and keeps the game's state.
/// </summary>
public class ManagerController : MonoBehaviour {
    public static ManagerController Instance;
    public static int Score;
    public static bool CanshowAds = true;
    // 0 playing, -1 over, 1 level complete.
    public int GameState;
    public float BlockSize = 0.18f;
    public Transform GameMap;
    public Player Player1;
    public Vector3 PlayerPos;
    public TextAsset Map;
    public GameObject BlockPrefab;
    public GameObject GiftPrefab;
    public GameObject BulletPrefab;
    public GameObject ScorePrefab;
    public GameObject BuzzEffect;
    public GameObject BuzzEffect2;
    public GameObject InitTankPrefab;
    public Sprite[] ImgsBlock;
    public Block[,] Blocks;
    public List<Block> RocksProtect;
    public Text LifeView;
    public GamePopup GamePopup;

    private string[] _tags = { "", "Brick", "Stone", "Water" };

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// 26 rows of 26 cells ('.' nothing, 'B' brick, 'S' stone, 'W' water), then one tank a line:
    /// name, level, special.
    /// </summary>
    void Start() {
        // Removing carriage returns lets Windows line endings parse. Fewer than 26 lines, or a row
        // shorter than 26 characters, throws.
        string[] lines = Map.text.Replace("\r", "").Split('\n');
        Blocks = new Block[26, 26];
        for (int row = 0; row < 26; row++) {
            for (int coll = 0; coll < 26; coll++) {
                // '.' gives 0 and is skipped. B, S and W give 1 to 3, which also index _tags. Any
                // other character gives -1 and is skipped too.
                int id = ".BSW".IndexOf(lines[row][coll]);
                if (id > 0) {
                    Block block = BlockPrefab.Spawn().GetComponent<Block>();
                    block.transform.SetParent(GameMap);
                    // Blocks sit at cell centres under GameMap. Row 0, column 0 lands at (0.09,
                    // -0.09).
                    block.transform.localPosition = new Vector3((coll + 0.5f) * BlockSize, -(row + 0.5f) * BlockSize);
                    block.Init(id, row, coll, _tags[id]);
                    Blocks[row, coll] = block;
                }
            }
        }
        for (int i = 26; i < lines.Length; i++) {
            string[] tank = lines[i].Split(' ');
            // "Enemy2 3 true" queues tank Enemy2 at level 3 as special. Blank or malformed lines
            // are skipped. bool.Parse throws on anything but true or false, in any case.
            if (tank.Length == 3) {
                EnemyManager.Instance.Tanks.Add(new TankInfor { Tank = tank[0], Level = tank[1], IsSpecial = bool.Parse(tank[2]) });
            }
        }
    }

    /// <summary>
    /// Brings back the bricks under the stone cover.
    /// </summary>
    public void RepairStone() {
        foreach (Block b in RocksProtect) {
            b.Reset();
        }
    }

    public void CreateGift() {
        // Range(0, 13) gives 0 to 12, and (2k+1)*BlockSize is the centre of the 2x2 tile whose
        // top-left cell is 2k. k=0 gives 0.18, the centre of cells 0 to 1.
        GameObject gift = GiftPrefab.Spawn(new Vector3((Random.Range(0, 13) * 2 + 1) * BlockSize, -(Random.Range(0, 13) * 2 + 1) * BlockSize));
        gift.GetComponent<Gift>().IdGift = Random.Range(0, 7);
    }

    public void GameOver() {
        GameState = -1;
    }
}
