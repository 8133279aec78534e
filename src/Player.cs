using UnityEngine;
using DG.Tweening;

public class Player : BasicPlayerMove
{
	public bool CanAttack = true;
	public bool IsProtecting = true;
	public bool HasGun = false;
	public int Life = 3;
	public int Level = 1;
	public Animator _ani;

	private Rigidbody2D _rigid;
	private Vector2 _velocity = new Vector2(0, 0);
	private float _speed = 0.1f;
	private bool _canMove = true;

	public System.Collections.Generic.List<Collider2D> _collitions = new System.Collections.Generic.List<Collider2D>();
	private System.Collections.Generic.List<Vector3> _directAngles = new System.Collections.Generic.List<Vector3>{ new Vector3 (0, 0, 0), new Vector3(0, 0, 180), new Vector3(0, 0, -90), new Vector3(0, 0, 90) };
	public int _numGiftCollect = 0; 
	private float holdTime;
	private bool _attack = false;
	public int NumBullet = 1;
	public int MaxNumBullet = 1;
	private bool _isDown = false;
	private MoveDirection _tempDirect;
	private float angle;
	private bool _isMoveEnd;
	private Color color = Color.white;
    private bool isHideRock = false;
    private int _count = 0;

	public override void Start()
	{
		_rigid = GetComponent<Rigidbody2D> ();
		EnableProtect(5);
        base.Start();
        // Assigning null before adding means only this handler runs when a rewarded video
        // completes, so a finished video grants exactly one revive.
        QuangCao.OnRewardComplete = null;
        // KillPlayer offers the video only once Life has reached 0 or below, so from 0 this adds
        // one life before respawning.
        QuangCao.OnRewardComplete += delegate()
        {
            ManagerController.Instance.GamePopup.HidePoupup();
            Life++;
            RevivalPlayer();
        };
    }

	void EnableProtect(int time){
		IsProtecting = true;
		// A new shield restarts the timer. Without the cancel, a 15 s shield picked up 2 s into
		// the 5 s spawn shield would end 3 s later.
		CancelInvoke ("DisableProtect");
		Invoke ("DisableProtect", time);
		transform.FindChild ("Protect").gameObject.SetActive(true);
	}

	void DisableProtect(){
		transform.FindChild ("Protect").gameObject.SetActive(false);
		IsProtecting = false;
	}

	// Read each frame, with Update: a key press lasts one frame, not one physics step.
	void CheckFireKey(){
        // On the press frame both checks pass, but Fire resets holdTime, so Hold does not fire a
        // second bullet then.
        if (Input.GetKeyDown (KeyCode.Space)) {
			Fire();
		}
		if (Input.GetKey (KeyCode.Space)) {
			Hold ();
		}
	}
		
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag == "Gift") {
			ManagerController.Instance.ScorePrefab.Spawn ().GetComponent<ScoreView> ().SetInfor (transform.position, 500);
			_numGiftCollect++;
			switch (collider.GetComponent<Gift> ().IdGift) {
			case 0:
				Life++;
				ManagerController.Instance.LifeView.text = Life.ToString ();
				SoundController.Intance.PlayerSoundEffect (SoundController.Intance.SoundTangMang);
				break;
			case 1:
				SoundController.Intance.PlayerSoundEffect (SoundController.Intance.SoundTangMang);
				// Level is capped at 4. Reaching 4 raises both the bullet limit and the bullets
				// available to 2.
				if (Level < 4) {
					Level++;
					if (Level == 4) {
						MaxNumBullet = 2;
						NumBullet = 2;
					}
					ChangeAnimation ();
				}
				break;
			case 2:
				SoundController.Intance.PlayerSoundEffect (SoundController.Intance.SoundTangMang);
				EnableRock ();
				break;
			case 3:
				SoundController.Intance.PlayerSoundEffect (SoundController.Intance.SoundTangMang);
				// This sets level 4 directly and sets HasGun, so the next hit only drops one level
				// instead of forcing a respawn.
				Level = 4;
				MaxNumBullet = 2;
				NumBullet = 2;
				ChangeAnimation ();
				HasGun = true;
				break;
			case 4:
				SoundController.Intance.PlayerSoundEffect (SoundController.Intance.SoundTangMang);
				EnableProtect (15);
				break;
			case 5:
				SoundController.Intance.PlayerSoundEffect (SoundController.Intance.SoundTangMang);
				// Cancelling first means a second freeze lasts 12 s from this pickup, rather than
				// ending at the first timer.
				CancelInvoke ("ReActiveEnemy");
				foreach (var e in EnemyManager.Instance.Enemys) {
					e.transform.DOPause ();
				}
				EnemyManager.Instance.Look = true;
				Invoke ("ReActiveEnemy", 12);
				break;
			case 6:
				foreach (var e in EnemyManager.Instance.Enemys) {
					SoundController.Intance.PlayerSoundEffect (SoundController.Intance.SoundTangMang);
					SoundController.Intance.PlayerSoundEffect (1);
					ManagerController.Instance.BuzzEffect.Spawn (e.transform.position);
					Destroy (e.gameObject);
				}
				// Destroy takes effect at the end of the frame, so the list is cleared here for
				// CheckLevelComplete to see no enemies left.
				EnemyManager.Instance.Enemys.Clear ();
				EnemyManager.Instance.CheckLevelComplete ();
				break;
			default:
				break;
			}
			collider.gameObject.SetActive (false);
		}
	}

	void ReActiveEnemy(){
		foreach (var e in EnemyManager.Instance.Enemys) {
			e.transform.DOPlay ();
		}
		EnemyManager.Instance.Look = false;
	}

	public void Hold(){
		// Holding fires once per 0.4 s of accumulated time.
		holdTime += Time.deltaTime;
		if (holdTime >= 0.4f) {
			holdTime = 0;
			Fire ();
		}
	}

	public void Fire(){
        if (!CanAttack || ManagerController.Instance.GameState < 0)
        {
            return;
        }
        holdTime = 0;
		// NumBullet is how many shots can be fired now. While _canMove is false, the shot stays
		// queued in _attack and MoveComplete fires it.
		if (NumBullet > 0) {
			_attack = true;
			if (_canMove) {
				NumBullet--;
				Attack ();
			}
		}
	}

	public void DestroyBullet(){
		// The cap keeps returned bullets from exceeding the limit after KillPlayer lowers it to 1
		// with two bullets still out.
		if (NumBullet < MaxNumBullet) {
			NumBullet++;
		}
	}

	public override void Update(){
		CheckFireKey ();
		base.Update ();
		// While a D-pad button is held, the tank moves that way each frame, as with the joysticks.
		if (_isDown) {
			Move (_tempDirect);
		}
	}

	public void DpadUp(){
		DPadControl.Instance.Reset ();
		_isDown = false;
	}

	public void DpadDown(int d){
		DPadControl.Instance.Set (d);
		_tempDirect = (MoveDirection)d;
		_isDown = true;
	}

	private bool BetweenValue(float value, float min, float max){
		return (value >= min && value <= max);
	}

	public void JoytickMove (ETCJoystick joystick)
	{
		// Atan2(y, x) gives -180..180 degrees, with 0 = right and 90 = up. At exactly 45° the
		// Right branch wins because it is tested first.
		angle = Mathf.Atan2(joystick.axisY.axisValue, joystick.axisX.axisValue) * Mathf.Rad2Deg;
		if(BetweenValue(angle, -45f, 45f)){
			JoytickDirection = MoveDirection.Right;
			// When the main direction is blocked, a stick near a diagonal tries the neighbouring
			// direction. For example, -40° tries Down.
			if ( ! Move (MoveDirection.Right)) {
				if (BetweenValue (angle, -45f, -30f)) {
					Move (MoveDirection.Down);
				} else if (BetweenValue (angle, 20f, 45f)) {
					Move (MoveDirection.Up);
				}
			}
		} else if (BetweenValue (angle, 45f, 135f)) {
			JoytickDirection = MoveDirection.Up;
			if (!Move (MoveDirection.Up)) {
				if (BetweenValue (angle, 45f, 70f)) {
					Move (MoveDirection.Right);
				} else if (BetweenValue (angle, 110f, 135f)) {
					Move (MoveDirection.Left);
				}
			}
		} else if (BetweenValue (angle, 135f, 180f)) {
			JoytickDirection = MoveDirection.Left;
			if (!Move (MoveDirection.Left)) {
				if (BetweenValue (angle, 135f, 160f)) {
					Move (MoveDirection.Up);
				}
			}
		} else if (BetweenValue (angle, -180f, -135f)) {
			JoytickDirection = MoveDirection.Left;
			if (!Move (MoveDirection.Left)) {
				if (BetweenValue (angle, -160f, -135f)) {
					Move (MoveDirection.Down);
				}
			}
		} else if (BetweenValue (angle, -135f, -45f)) {
			JoytickDirection = MoveDirection.Down;
			if (!Move (MoveDirection.Down)) {
				if (BetweenValue (angle, -135f, -110f)) {
					Move (MoveDirection.Left);
				} else if (BetweenValue (angle, -70f, -45f)) {
					Move (MoveDirection.Right);
				}
			}
		}
	}

    public void JoytickMove (JoytickControl joystick) {
        angle = Mathf.Atan2(joystick.Delta.y, joystick.Delta.x) * Mathf.Rad2Deg;
        // Deltas shorter than 0.1 are treated as no input.
        if (joystick.Delta.magnitude < 0.1f) {
            return;
        }
        if (BetweenValue(angle, -45f, 45f))
        {
            if ( ! Move (MoveDirection.Right))
            {
                if (BetweenValue(angle, -45f, -20f))
                {
                    Move(MoveDirection.Down);
                }
                else if (BetweenValue(angle, 20f, 45f))
                {
                    Move(MoveDirection.Up);
                }
            }
        } else if (BetweenValue (angle, 45f, 135f)) {
			if (!Move (MoveDirection.Up)) {
                if (BetweenValue(angle, 45f, 70f))
                {
                    Move(MoveDirection.Right);
                }
                else if (BetweenValue(angle, 110f, 135f))
                {
                    Move(MoveDirection.Left);
                }
            }
        }
        else if (BetweenValue(angle, 135f, 180f))
        {
            if (!Move(MoveDirection.Left))
            {
                if (BetweenValue(angle, 135f, 160f))
                {
                    Move(MoveDirection.Up);
                }
            }
        }
        else if (BetweenValue(angle, -180f, -135f))
        {
            if (!Move(MoveDirection.Left))
            {
                // In this overload, any angle from -180 to -135 falls back to Down when Left is
                // blocked.
                Move(MoveDirection.Down);
            }
        }
        else if (BetweenValue(angle, -135f, -45f))
        {
			CurrentDirection = MoveDirection.Down;
            if (!Move(MoveDirection.Down))
            {
                if (BetweenValue(angle, -135f, -110f))
                {
                    Move(MoveDirection.Left);
                } else if (BetweenValue(angle, -70f, -45f))
                {
                    Move(MoveDirection.Right);
                }
            }
        }
	}

	/// <summary>
	/// Releases the move lock and fires the shot Fire queued while moving, if a bullet is
	/// available.
	/// </summary>
	void MoveComplete(){
		if (_isMoveEnd) {
			GetComponent<AudioSource> ().Stop ();
		}
		_canMove = true;
		if (NumBullet > 0 && _attack) {
			NumBullet--;
			Attack ();
		}
	}

	public void ChangeAnimation(){
		// The state name comes from the level; Level 3 plays "Tank1-3". Each level 1..4 needs its
		// own state.
		_ani.Play ("Tank1-" + Level);
	}

	public void Attack(){
		_attack = false;
		SoundController.Intance.PlayerSoundEffect (0);
		float speedBullet = 1.5f;
		Bullet bullet = ManagerController.Instance.BulletPrefab.Spawn().GetComponent<Bullet>();
		// Only level 4 breaks stone. Levels 2 and 3 differ from 1 only in speed: 8 instead of 4.
		if (Level == 1) {
			speedBullet = 4;
			bullet.CanDestroyStone = false;
		} else if (Level == 2) {
			speedBullet = 8;
			bullet.CanDestroyStone = false;
		} else if (Level == 3) {
			speedBullet = 8;
			bullet.CanDestroyStone = false;
		} else if (Level == 4) {
			speedBullet = 8;
			bullet.CanDestroyStone = true;
		}
		bullet.transform.position = transform.position;
		if (CurrentDirection == MoveDirection.Up) {
			bullet.GetComponent<Rigidbody2D> ().velocity = Vector2.up * speedBullet;	
		} else if (CurrentDirection == MoveDirection.Down) {
			bullet.GetComponent<Rigidbody2D> ().velocity = Vector2.down * speedBullet;
		} else if (CurrentDirection == MoveDirection.Left) {
			bullet.GetComponent<Rigidbody2D> ().velocity = Vector2.left * speedBullet;
		} else if (CurrentDirection == MoveDirection.Right) {
			bullet.GetComponent<Rigidbody2D> ().velocity = Vector2.right * speedBullet;
		}
		bullet.Direct = CurrentDirection;
		// The bullet takes the rotation of the animated sprite, which shows the tank's facing.
		bullet.transform.eulerAngles = _ani.transform.eulerAngles;
		bullet.SetTag ("PlayerBullet");
	}

	public System.Collections.IEnumerator KillPlayer(){
		// The hit is applied after the next physics step, so IsProtecting is read then.
		yield return new WaitForFixedUpdate ();
		if (!IsProtecting) {
			Life--;
			// With fewer than 3 lives, the second bullet is lost even if level 4 is kept through
			// HasGun.
			if (Life < 3) {
				MaxNumBullet = 1;
				NumBullet = 1;
			}
			ManagerController.Instance.LifeView.text = Life.ToString ();
			if (Life <= 0) {
				// Time stays frozen while the revive popup shows. RevivalPlayer and SetGameover
				// both restore it to 1.
				Time.timeScale = 0;
				if (QuangCao.HasVideo() && ManagerController.CanshowAds) {
					ManagerController.Instance.GamePopup.ShowVideo ();
				} else {
					SetGameover ();
				}
			} else {
				// HasGun absorbs one hit: the tank loses a level but keeps its place.
				if (HasGun) {
					HasGun = false;
					if (Level > 1) {
						Level--;
					}
				} else {
					Level = 1;
					MaxNumBullet = 1;
					NumBullet = 1;
					// Touching enemies drop this collider from their lists before the tank is
					// deactivated and the list cleared.
					foreach (var item in _collitions) {
						if (item.tag == "Enemy") {
							item.GetComponent<Enemy> ()._colliders.Remove(GetComponent<Collider2D>());
						}
					}
					CanAttack = false;
					ManagerController.Instance.BuzzEffect2.Spawn (transform.position);
					SoundController.Intance.PlayerSoundEffect (2);
					gameObject.SetActive (false);
					_collitions.Clear ();
					ManagerController.Instance.InitTankPrefab.Spawn (ManagerController.Instance.PlayerPos);
					transform.eulerAngles = _directAngles [0];
					Invoke ("RevivalPlayer", 1);
				}
				ChangeAnimation ();
			}
		}
	}

	public void SetGameover(){
		Time.timeScale = 1;
		gameObject.SetActive (false);
		SoundController.Intance.PlayerSoundEffect (2);
		ManagerController.Instance.GameOver ();
    }

	public void RevivalPlayer(){
		Time.timeScale = 1;
		moving = true;
		// Kills leftover tweens so an unfinished move cannot pull the tank away from the spawn
		// point.
		transform.DOKill ();
		CanAttack = true;
		transform.position = ManagerController.Instance.PlayerPos;
		gameObject.SetActive (true);
		EnableProtect (5);
	}

    public void EnableRock()
    {
        // A new pickup restarts the 15 s timer and resets the blink state.
        ManagerController.Instance.RepairStone();
        isHideRock = false;
        _count = 0;
        CancelInvoke("UnableRock");
        CancelInvoke("BlinkRock");
        foreach (var b in ManagerController.Instance.RocksProtect)
        {
            b.gameObject.SetActive(true);
        }
        Invoke ("UnableRock", 15);
    }

    public void UnableRock(){
        color.a = 0;
        // Every 0.5 s the walls toggle between shown and hidden.
        InvokeRepeating("BlinkRock", 0.5f, 0.5f);
    }

    public void BlinkRock()
    {
        if (isHideRock)
        {
            foreach (var b in ManagerController.Instance.RocksProtect)
            {
                b.gameObject.SetActive(false);
            }
            _count++;
        }
        else
        {
            ManagerController.Instance.RepairStone();
            foreach (var b in ManagerController.Instance.RocksProtect)
            {
                b.gameObject.SetActive(true);
                b.Reset();
            }
        }
        // _count only rises on hide ticks, so blinking stops on the 20th tick, about 10 s, with
        // the walls hidden.
        if (_count >= 10)
        {
            CancelInvoke("BlinkRock");
        }
        isHideRock = !isHideRock;
    }
}
