/*
 * Keeps a level number and writes it into the Text component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemLevel : MonoBehaviour {
    public int Level;

    public void SetLevel(int level) {
        Level = level;
        GetComponent<Text>().text = level.ToString();
    }
}
