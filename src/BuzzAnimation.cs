/*
 * Calling End sends this effect object back through Recycle.
 */
using UnityEngine;

public class BuzzAnimation : MonoBehaviour {
    public void End() {
        gameObject.Recycle();
    }
}
