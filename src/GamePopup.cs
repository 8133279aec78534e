using UnityEngine;

/// <summary>
/// The offer to revive after a rewarded video.
/// </summary>
public class GamePopup : MonoBehaviour {
    public void ShowVideo() {
        gameObject.SetActive(true);
    }

    public void HidePoupup() {
        gameObject.SetActive(false);
    }
}
