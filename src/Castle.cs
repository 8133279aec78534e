/*
 * Shows the destroyed sprite on the base and tells the shared manager the game is over.
 */
using UnityEngine;

public class Castle : MonoBehaviour {
    public Sprite ImgDie;

    public void Gameover() {
        GetComponent<SpriteRenderer>().sprite = ImgDie;
        ManagerController.Instance.GameOver();
    }
}
