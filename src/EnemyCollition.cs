/*
 * A sensor on an enemy's child that passes trigger contacts to the parent Enemy with
 * SendMessageUpwards. For the first 0.3 s after Start, only terrain tags count. After that, the
 * castle, the player and other enemies also block, except the sensor's own parent tank.
 */
using UnityEngine;

public class EnemyCollition : MonoBehaviour {
    /// <summary>
    /// True during the opening 0.3 s window; MoveOver clears it.
    /// </summary>
    private bool _isMoveOver = true;

    void Start() {
        Invoke("MoveOver", 0.3f);
    }

    void MoveOver() {
        _isMoveOver = false;
    }

    void OnTriggerEnter2D(Collider2D collider) {
        if (_isMoveOver) {
            if (collider.tag == "Brick" || collider.tag == "Border" || collider.tag == "Water" || collider.tag == "Stone") {
                SendMessageUpwards("TriggerEnter", collider);
            }
        } else {
            if(collider.tag == "Brick" || collider.tag == "Border" || collider.tag == "Water" || collider.tag == "Stone" || collider.tag == "Castle" || collider.tag == "Player" || (collider.tag == "Enemy" && collider.gameObject != transform.parent.gameObject)) {
                SendMessageUpwards("TriggerEnter", collider);
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider) {
        // Exits are forwarded for every tag, and the parent's Remove ignores colliders it never
        // added.
        SendMessageUpwards("TriggerExit", collider);
    }
}
