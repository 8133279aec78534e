/*
 * Sets up one map tile: it tags the tile, stores its grid cell, names it after that cell and picks
 * its sprite. Reset reactivates a 2x2 square of tiles in the manager's shared Blocks grid.
 */
using UnityEngine;

public class Block : MonoBehaviour {
    public int Id;
    public int Row;
    public int Coll;

    public void Init(int id, int row, int coll, string pre) {
        tag = pre;
        Id = id;
        Row = row;
        Coll = coll;
        name = pre + "[" + row + "," + coll + "]";
        // Id is 1-based, so Id 1 uses ImgsBlock[0].
        GetComponent<SpriteRenderer>().sprite = ManagerController.Instance.ImgsBlock[id - 1];
    }

    /// <summary>
    /// Row + 1 and Coll + 1 must both be inside Blocks, because the square runs from (Row, Coll) to
    /// (Row + 1, Coll + 1).
    /// </summary>
    public void Reset() {
        ManagerController.Instance.Blocks[Row, Coll].gameObject.SetActive(true);
        ManagerController.Instance.Blocks[Row, Coll + 1].gameObject.SetActive(true);
        ManagerController.Instance.Blocks[Row + 1, Coll + 1].gameObject.SetActive(true);
        ManagerController.Instance.Blocks[Row + 1, Coll].gameObject.SetActive(true);
    }
}
