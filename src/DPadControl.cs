using UnityEngine;
using System.Collections.Generic;

public class DPadControl : MonoBehaviour {
    public static DPadControl Instance;
    public List<GameObject> Directs;
    public GameObject Current;

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Shows only the chosen direction highlight; index must be valid in Directs.
    /// </summary>
    public void Set(int index) {
        Current.SetActive(false);
        Current = Directs[index];
        Current.SetActive(true);
    }

    public void Reset() {
        Current.SetActive(false);
    }
}
