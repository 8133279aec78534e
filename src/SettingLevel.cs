/*
 * Assigns consecutive level numbers from 1, chapter by chapter in child order, to every ItemLevel
 * under the first child; it can also run from the Init context menu.
 */
using UnityEngine;

public class SettingLevel : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        InitStart();
    }

    [ContextMenu("Init")]
    void InitStart()
    {
        int i = 1;
        foreach (Transform chapter in transform.GetChild(0))
        {
            foreach (Transform level in chapter)
            {
                level.gameObject.GetComponent<ItemLevel>().SetLevel(i);
                i++;
            }
        }
    }

}
