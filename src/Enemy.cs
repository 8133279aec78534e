using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// A randomly roaming tank that moves two blocks per step and fires when the attack timer has
/// flagged.
/// </summary>
public class Enemy : MonoBehaviour {
    public int Score = 0;
    public int EScore;
    public float MoveSpeed = 0.21f;
    public int PercentUp = 10;
    public int PercentRight = 35;
    public int PercentLeft = 60;
    public int PercentDown = 100;
    private bool _isSpecial = false;
    public string EnemyName;
    public float AttackSpeed = 2;
    public int Level = 1;
    public float BulletSpeed = 1.5f;
    public MoveDirection Direct;
    public List<Collider2D> _colliders = new List<Collider2D>();
    List<Vector3> _directAngles;

    private bool _attack = false;

    /// <summary>
    /// Rotations by index: 0 up, 1 down, 2 right (-90), 3 left (90); the Move methods rely on this
    /// order.
    /// </summary>
    public Enemy() {
        _directAngles = new List<Vector3>();
        _directAngles.Add(new Vector3(0, 0, 0));
        _directAngles.Add(new Vector3(0, 0, 180));
        _directAngles.Add(new Vector3(0, 0, -90));
        _directAngles.Add(new Vector3(0, 0, 90));
    }

    void Start() {
        ChangeDirect();
        // The timer only raises a flag; the shot is fired at the next step end or turn, so shots
        // line up with grid moves.
        InvokeRepeating("SetAttack", AttackSpeed, AttackSpeed);
    }

    /// <summary>
    /// Reached through SendMessageUpwards from EnemyCollition; duplicates are skipped so one exit
    /// clears a contact.
    /// </summary>
    void TriggerEnter(Collider2D collider) {
        if (!_colliders.Contains(collider)) {
            _colliders.Add(collider);
        }
    }

    void TriggerExit(Collider2D collider) {
        _colliders.Remove(collider);
    }

    /// <summary>
    /// Special tanks play the "-5" animation; Enemy4 specials get four hit points.
    /// </summary>
    public void InitEnemy(int level, bool special) {
        transform.SetParent(ManagerController.Instance.GameMap);
        Level = level;
        _isSpecial = special;

        if (_isSpecial) {
            if (EnemyName == "Enemy4")
                Level = 4;
            GetComponent<Animator>().Play(EnemyName + "-" + 5);
        } else {
            GetComponent<Animator>().Play(EnemyName + "-" + level);
        }
    }

    /// <summary>
    /// Each hit removes one level; a special tank drops a gift on its first hit, then becomes
    /// normal.
    /// </summary>
    [ContextMenu("Kill Enermy")]
    public void Kill() {
        Level--;
        if(_isSpecial){
            _isSpecial = false;
            ManagerController.Instance.CreateGift();
        }

        if (Level <= 0) {
            ManagerController.Instance.BuzzEffect2.Spawn(transform.position);
            SoundController.Intance.PlayerSoundEffect(2);
            // Deactivate and kill tweens before the level-complete check, so the removed tank
            // neither moves on nor counts.
            gameObject.SetActive(false);
            transform.DOKill();
            EnemyManager.Instance.Enemys.Remove(this);
            EnemyManager.Instance.CheckLevelComplete();
            ManagerController.Instance.ScorePrefab.Spawn().GetComponent<ScoreView>().SetInfor(transform.position, EScore);
            ManagerController.Score += EScore;
        } else {
            GetComponent<Animator>().Play(EnemyName + "-" + Level);
            SoundController.Intance.PlayerSoundEffect(3);
        }
    }

    void Move(MoveDirection direct) {
        switch (direct){
            case MoveDirection.Up:
                StartCoroutine(MoveUp());
                break;
            case MoveDirection.Down:
                StartCoroutine(MoveDown());
                break;
            case MoveDirection.Left:
                StartCoroutine(MoveLeft());
                break;
            case MoveDirection.Right:
                StartCoroutine(MoveRight());
                break;
        }
    }

    IEnumerator MoveUp() {
        Direct = MoveDirection.Up;
        transform.eulerAngles = _directAngles[0];
        // Waits one physics step after turning so the trigger contacts reflect the new facing
        // before moving.
        yield return new WaitForFixedUpdate();

        if (_colliders.CheckCount()) {
            // One step covers two blocks, for example 0.21 seconds for a 2*BlockSize move at the
            // default speed.
            transform.DOMoveY(transform.position.y + ManagerController.Instance.BlockSize * 2, MoveSpeed, false).SetEase(Ease.Linear).OnComplete(MoveComplete);

            // While enemies are frozen the tween is created paused, so position stays
            // grid-aligned.
            if (EnemyManager.Instance.Look) {
                transform.DOPause();
            }
        } else {
            ChangeDirect();
        }
    }

    IEnumerator MoveDown() {
        Direct = MoveDirection.Down;
        transform.eulerAngles = _directAngles[1];
        yield return new WaitForFixedUpdate();

        if (_colliders.CheckCount()) {
            transform.DOMoveY(transform.position.y - ManagerController.Instance.BlockSize * 2, MoveSpeed, false).SetEase(Ease.Linear).OnComplete(MoveComplete);

            if (EnemyManager.Instance.Look) {
                transform.DOPause();
            }
        } else {
            ChangeDirect();
        }
        
    }

    IEnumerator MoveLeft() {
        Direct = MoveDirection.Left;
        transform.eulerAngles = _directAngles[3];
        yield return new WaitForFixedUpdate();

        if (_colliders.CheckCount()) {
            transform.DOMoveX(transform.position.x - ManagerController.Instance.BlockSize * 2, MoveSpeed, false).SetEase(Ease.Linear).OnComplete(MoveComplete);

            if (EnemyManager.Instance.Look) {
                transform.DOPause();
            }
        } else {
            ChangeDirect();
        }
        
    }

    IEnumerator MoveRight() {
        Direct = MoveDirection.Right;
        transform.eulerAngles = _directAngles[2];
        yield return new WaitForFixedUpdate();

        if (_colliders.CheckCount()) {
            transform.DOMoveX(transform.position.x + ManagerController.Instance.BlockSize*2, MoveSpeed, false).SetEase(Ease.Linear).OnComplete(MoveComplete);

            if (EnemyManager.Instance.Look) {
                transform.DOPause();
            }
        } else {
            ChangeDirect();
        }
        
    }

    /// <summary>
    /// After each step, fire any pending shot, then turn with a 15 in 200 (7.5%) chance, or turn
    /// when blocked.
    /// </summary>
    void MoveComplete() {
        if (_attack) {
            _attack = false;
            Attack();
        }

        if (Random.Range(0, 200) < 15) {
            ChangeDirect();
        } else {
            if (_colliders.CheckCount()) {
                Move(Direct);
            } else {
                ChangeDirect();
            }
        }
    }

    /// <summary>
    /// Subclasses choose Direct before calling this; the base keeps the old heading.
    /// </summary>
    public virtual void ChangeDirect() {
        if (_attack) {
            _attack = false;
            Attack();
        }
        Move(Direct);
    }

    void SetAttack() {
        _attack = true;
    }

    /// <summary>
    /// Shells start at the tank centre and inherit its rotation; enemy shells never break stone.
    /// </summary>
    public void Attack() {
        var bullet = ManagerController.Instance.BulletPrefab.Spawn().GetComponent<Bullet>();
        bullet.transform.position = transform.position;
        bullet.CanDestroyStone = false;

        if (Direct == MoveDirection.Up) {
            bullet.GetComponent<Rigidbody2D>().velocity = Vector2.up * BulletSpeed;
        } else if (Direct == MoveDirection.Down) {
            bullet.GetComponent<Rigidbody2D>().velocity = Vector2.down * BulletSpeed;
        } else if (Direct == MoveDirection.Left) {
            bullet.GetComponent<Rigidbody2D>().velocity = Vector2.left * BulletSpeed;
        } else if (Direct == MoveDirection.Right) {
            bullet.GetComponent<Rigidbody2D>().velocity = Vector2.right * BulletSpeed;
        }
        bullet.transform.eulerAngles = transform.eulerAngles;
        bullet.SetTag("EnemyBullet");
    }
}
