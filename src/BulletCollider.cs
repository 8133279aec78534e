/*
 * Runs on a bullet's child trigger. It deactivates any brick it touches, and also stone when the
 * child is tagged as a player shell whose parent Bullet may break stone.
 */
using UnityEngine;

public class BulletCollider : MonoBehaviour {
    public Bullet Bullet;

	void OnTriggerEnter2D(Collider2D collider) {
        if (collider.tag == "Brick" || collider.tag == "Border" || collider.tag == "Stone" || collider.tag=="EnemyBullet" || collider.tag == "Enemy"  || collider.tag == "Player") {
            if (collider.tag == "Brick") {
                collider.gameObject.SetActive(false);

                // Drops the removed brick from the player's contact list so that list no longer
                // holds it.
                if (ManagerController.Instance.Player1._collitions.Contains(collider)) {
                    ManagerController.Instance.Player1._collitions.Remove(collider);
                }
            }
            // tag here is the child's own tag, which Bullet.SetTag keeps equal to the bullet's.
            if (tag == "PlayerBullet" && collider.tag == "Stone" && Bullet.CanDestroyStone)
                collider.gameObject.SetActive(false);
        }
    }
}
