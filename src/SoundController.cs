/*
 * Awake stores the component in the static Intance. PlayerSoundEffect plays the clip at an index
 * once on the AudioSource of its own object.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
    public static SoundController Intance;
    public AudioClip[] Sounds;
    // Index of the extra-life clip.
    public int SoundTangMang = 4;

    void Awake() {
        Intance = this;
    }

    public void PlayerSoundEffect(int index) {
        GetComponent<AudioSource>().PlayOneShot(Sounds[index]);
    }
}
