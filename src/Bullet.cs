using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour {
    public GameObject Child;
    public MoveDirection Direct;
    public int BulletIndex;
    public bool CanDestroyStone;

    private bool _isEffect;
    private bool _move = true;
    private System.Collections.Generic.List<Collider2D> _colliders = new System.Collections.Generic.List<Collider2D>();

    void Start() {
        transform.SetParent(ManagerController.Instance.GameMap);
    }

    public void SetTag(string t) {
        tag = t;
        Child.tag = t;
    }

    void OnEnable() {
        _isEffect = false;
        _move = true;
        GetComponent<BoxCollider2D>().enabled = true;
        Child.SetActive(false);
    }

    /// <summary>
    /// Runs as a coroutine so the shell can linger a couple of frames, letting the child collider
    /// break bricks before it is recycled.
    /// </summary>
    IEnumerator OnTriggerEnter2D(Collider2D collider) {
        // Ignores untagged, water and gift objects, and anything on the shooter's own side.
        if (collider.tag != "Untagged" && collider.tag != "Water" && collider.tag != "Gift" && ((tag == "PlayerBullet" && collider.tag != "Player") || (tag == "EnemyBullet" && collider.tag != "Enemy"))) {
            if (tag == "PlayerBullet") {
                // Clears the player's current shell on any hit, even one that only strikes a wall.
                ManagerController.Instance.Player1.DestroyBullet();

                if (collider.tag == "Enemy") {
                    collider.GetComponent<Enemy>().Kill();
                }
            } else if (tag == "EnemyBullet") {
                if (collider.tag == "Player") {
                    ManagerController.Instance.BuzzEffect2.Spawn(collider.transform.position);
                    StartCoroutine(ManagerController.Instance.Player1.KillPlayer());
                }else if(collider.tag == "PlayerBullet") {
                    collider.gameObject.SetActive(false);
                }
            }

            // Turning on the wider child collider lets BulletCollider remove the bricks around the
            // impact point.
            Child.SetActive(true);
            ManagerController.Instance.BuzzEffect.Spawn(transform.position);
            // Disabling the trigger prevents a second hit while the recycle is pending.
            transform.GetComponent<BoxCollider2D>().enabled = false;

            // Guards against repeating the half-block push and stop if another trigger arrives
            // first.
            if (_move) {
                _move = false;
                if (CanDestroyStone){
                    if (Direct == MoveDirection.Left) {
                        // Moving half a block further puts the child inside the next row of cells,
                        // so shells that break stone cut deeper.
                        transform.position  += new Vector3(-ManagerController.Instance.BlockSize / 2f, 0);
                    } else if (Direct == MoveDirection.Right) {
                        transform.position += new Vector3(ManagerController.Instance.BlockSize / 2f, 0);
                    } else if (Direct == MoveDirection.Up) {
                        transform.position += new Vector3(0, ManagerController.Instance.BlockSize / 2f);
                    } else if (Direct == MoveDirection.Down) {
                        transform.position += new Vector3(0, -ManagerController.Instance.BlockSize / 2f);
                    }
                }

                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }

            yield return new WaitForSeconds(Time.deltaTime * 2f);
            gameObject.Recycle();
        }

        // Checked outside the main filter, so a shell of either side ends the game on hitting the
        // base.
        if (collider.tag=="Castle") {
            SoundController.Intance.PlayerSoundEffect(2);
            collider.GetComponent<Castle>().Gameover();
        }
    }
}
