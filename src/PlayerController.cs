/*
 * Keeps the player bouncing up and down between ground height and a jump apex, and lets it slide
 * left and right with a tilt; it also plays the death animation and resets the player. FixedUpdate
 * advances an eased vertical value whose start, end, duration and timer are always reset together
 * by setInfoJump, so every bounce, enemy stomp and restart goes through that method. Update clamps
 * x to the camera frame and, while the player is alive, reads key, button and mouse state to move
 * sideways. A hit by a "bulletpig" trigger leads to a death coroutine that rotates the body onto
 * its side, lowers it, then shows a splash ad.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class PlayerController : MonoBehaviour {

	/// <summary>
	/// First instance to wake becomes the singleton; later instances leave it unchanged.
	/// </summary>
	public static PlayerController instance = null;

	/// <summary>
	/// Gates sideways movement in Update, the bounce in FixedUpdate and each step of the death
	/// coroutine.
	/// </summary>
	public bool isPlayerDie;
    public GameObject Ground;
	public GameObject Body;
	public GameObject HEAD;
	public GameObject WEAPON;

	private BoxCollider2D box2D;
	
	/// <summary>
	/// Shapes the descending half of a bounce; the rising half uses Ease.OutCirc instead.
	/// </summary>
	public AnimationCurve curveJumpDown;

	public bool isMoveLeft;
	public bool isMoveRight;
	public bool isJumpUp;

	public float Damage;
	public float hp;
	
	private float frame;
	private float yPosShowCollHead ;
	private float angle;
	
	/// <summary>
	/// Static, so it is shared by every instance; Start resets it to 6 and MoveMent uses it as the
	/// cap for speeding.
	/// </summary>
	public static float moveSpeed;
	/// <summary>
	/// CollEnemys places the player's collider bottom at this height when it lands on an enemy.
	/// </summary>
	public float yTopEnemy;
	
	private float startJump;
	private float endJump;
	private float timeJump;
	private float countTimeJump;
	private float valueCountJump ;
	private float distanceJumpUp;
	private float ySizeWeapon ;
	private float speedJump;
	public static float speedTouch;
	private float yGround ;
	/// <summary>
	/// Spawn position, restored by RestartChar.
	/// </summary>
	private Vector3 oldPosChar ;	

	//Die
	private float timeDie = 4;
	private float valueCountDie;
	private float countTimeDie;
	
	private float angleRosDie;
	public AnimationCurve curveRosDie;
	
	public static int numDie;
	private float speeding;
	private float yOldPos;
	
    
	// Use this for initialization
	void Awake () 
	{
		MakeInstance ();
		isPlayerDie = false;
	}
	
	void MakeInstance()
	{
		if(instance == null)
		{
			instance = this;
		}
	}
	
	void Start () 
	{	
        WearItem();
		// Must run before getYGround, which reads box2D.size.
		box2D = GetComponent<BoxCollider2D> ();
        
        oldPosChar = transform.position;
		
        
		Damage = 10;
		moveSpeed = 6;
        yGround = getYGround();
        
		// With isJumpUp still false, the first motion is a 0.3 s fall from the spawn height to the
		// ground.
		startJump = transform.position.y;
		endJump = yGround;
		timeJump = 0.3f;
		
		yPosShowCollHead = 5.4f;
		
		// Spawn height above the ground, reused as the height of every normal bounce.
		distanceJumpUp = transform.position.y - yGround;
		// Vertical speed of the first fall. setInfoJump divides each later distance by it, so all
		// jumps move at about this rate; e.g. spawning 3 units above the ground gives 3 / 0.3 = 10
		// units per second.
		speedJump = (Mathf.Abs (startJump - endJump) / (timeJump));
		
		speedTouch = 1;
	}
	

	void Update () 
	{
        // Runs even while dead, so the falling body stays inside the frame.
        FrameMove();
		if(!isPlayerDie)
		{
			MoveMent ();
		}
        
	}
	
	void FixedUpdate () 
	{
		if(!isPlayerDie)
		{
			updateMovePlayer();
		}
	}
    public float getYGround()
    {
        // Top of the ground collider plus half the player's box height: the y of the player's
        // center when it stands on the ground. Example: ground at -4 with height 1 and offset 0,
        // player height 2, gives -4 + 0.5 + 0 + 1 = -2.5.
        return Ground.transform.position.y + Ground.GetComponent<BoxCollider2D>().size.y / 2 + Ground.GetComponent<BoxCollider2D>().offset.y + box2D.size.y / 2 ;
    }
	void updateMovePlayer ()
	{
		if(isJumpUp)
		{
			// Progress countTimeJump / timeJump runs from 0 to 1, so the value moves from
			// startJump to endJump.
			valueCountJump = DOVirtual.EasedValue (startJump, endJump, (countTimeJump / (timeJump)), Ease.OutCirc);
			// The head collider is switched on only once the player is at or above 5.4, and never
			// while skill 2 is active.
			if(valueCountJump >= yPosShowCollHead)
			{
                if (SkillController.idSkill == 2)
                {
                    HeadController.instance.SetCollHead(false);
                }
                else
                {
                    HeadController.instance.SetCollHead(true);
                }
			}
			// The weapon collider is off while rising and on while falling, so it can only hit on
			// the way down.
			WeaponController.instance.SetCollWeapon(false);
		}
		else
		{
			valueCountJump = DOVirtual.EasedValue (startJump, endJump, (countTimeJump / (timeJump)), curveJumpDown);
			
			HeadController.instance.SetCollHead(false);
			WeaponController.instance.SetCollWeapon(true);
		}
        
        
        // Only y is driven here; x comes from MoveMent and FrameMove.
        transform.position = new Vector3(transform.position.x, valueCountJump, transform.position.z);
        
        
		// The timer is clamped to timeJump so the last step is evaluated at progress 1 and lands
		// exactly on endJump; the next step then takes the else branch.
		if(countTimeJump < timeJump)
		{
			countTimeJump += Time.fixedDeltaTime;
			if(countTimeJump > timeJump)
			{
				countTimeJump = timeJump;
			}
		}else
		{
			if(isJumpUp)
			{
				// At the apex, start a fall from the current height to the ground.
				setInfoJump(valueCountJump,yGround, false);
				EnemyController.isCheckColl = false;
			}else
			{
				// On landing, start a new rise of distanceJumpUp, then fire either the skills or a
				// landing effect and sound.
				setInfoJump(yGround, yGround + distanceJumpUp,true);
                // Ground surface without the player's half height, so effects and skills appear at
                // the ground top rather than at the player's center.
                float yGroundShow = Ground.transform.position.y + Ground.GetComponent<BoxCollider2D>().size.y / 2 + Ground.GetComponent<BoxCollider2D>().offset.y;
				if(SkillController.isSkill)
				{
                    SkillController.instance.Skill1(yGroundShow, transform.position);
					SkillController.instance.Skill2(yGroundShow, transform.position);
					
				}else{
                    
                    Vector3 vtPos = new Vector3(transform.position.x, yGroundShow, transform.position.z);
                    if (SkillController.idSkill == 1)
                    {
                        EffManager.instance.setEffWeapon("blast",vtPos);
                        AudioEffect.instance.playSoundPlayerBlast();
                    }
                    else
                    {
                        EffManager.instance.setEffWeapon("ground_1",vtPos);
                        AudioEffect.instance.playSoundPlayerJump();
                    }
					
				}
			}
		}
	}
	
	
	/// <summary>
	/// Called on a stomp: plays a sound, snaps the player onto the enemy and starts a higher rise
	/// of distanceJumpUp + distancePlus from there.
	/// </summary>
	public void CollEnemys(float distancePlus)
	{
        if (SkillController.idSkill == 1)
        {
            AudioEffect.instance.playSoundPlayerBlast();
        }
        else
        {
            AudioEffect.instance.playSoundPlayerAttack();
        }
		// Subtracting the box offset puts the collider's bottom, not the transform, on yTopEnemy.
		float yPosAfter = yTopEnemy + box2D.size.y / 2 - box2D.offset.y;
		transform.position = new Vector3(transform.position.x, yPosAfter, transform.position.z);

        setInfoJump(transform.position.y, transform.position.y + distanceJumpUp + distancePlus, true);
	}
	
	/// <summary>
	/// Resets the bounce timer and endpoints, then gets the duration from distance / speedJump and
	/// adjusts it by 0.2 s. Example with speedJump 10 and a 3 unit rise: 0.3 s, becoming 0.5 s
	/// normally or 0.1 s with skill 2; falls are only shortened, and only with skill 2.
	/// </summary>
	public void setInfoJump(float sj,float ej, bool isJU)
	{
		countTimeJump = 0;
		isJumpUp = isJU;
		startJump = sj;
		endJump = ej;
		
        timeJump = (Mathf.Abs (startJump - endJump) / (speedJump));
		if(isJumpUp)
		{
            if (SkillController.idSkill == 2)
            {
				timeJump -= 0.2f;
            }
            else
            {
                timeJump += 0.2f;
            }
		}else
		{
			if(SkillController.idSkill == 2)
			{
				timeJump -= 0.2f;
			}
			
		}		
		
	}
	
	public void MoveLeftDown()
	{	
		if (!isPlayerDie) 
		{
			setInfoMove(true, false);
		}
	}
	
	public void MoveLeftUp()
	{
		// Releasing a button also drops the ramped speed and levels the body.
		angle = 0;
		speeding = 0;
		
		isMoveLeft = false;
		
		Body.transform.rotation = Quaternion.Euler(0, 0, angle);
	}
	
	
	public void MoveRightDown()
	{
		if (!isPlayerDie) 
		{
			setInfoMove(false, true);
		}
		
	}
	
	public void MoveRightUp()
	{
		angle = 0;
		speeding = 0;
		
		isMoveRight = false;
		
		Body.transform.rotation = Quaternion.Euler(0, 0, angle);
	}

	/// <summary>
	/// Polled every Update; A wins over D. With neither key and mouse button 0 not held, movement
	/// stops, so button-driven movement lasts only while the mouse or pointer is held.
	/// </summary>
	void MoveKey()
	{
		if(Input.GetKey(KeyCode.A))
		{
			setInfoMove(true, false);
		}else
		if(Input.GetKey(KeyCode.D))
		{
			setInfoMove(false, true);
		}else
		{
			if (!Input.GetMouseButton (0)) {
				angle = 0;
				speeding = 0;
				setInfoMove (false, false);
				Body.transform.rotation = Quaternion.Euler (0, 0, angle);
			}
		}
	}
	
	void FrameMove()
	{
		// Left edge is half the box width inside -frame; right edge adds widthCam / 100 to frame
		// and subtracts the body's circle radius.
		float xMin = -CameraManager.instance.frame + box2D.size.x / 2;
		float xMax = CameraManager.instance.frame + CameraManager.instance.widthCam / 100 - Body.GetComponent<CircleCollider2D> ().radius;

		transform.position = new Vector3 (Mathf.Clamp (transform.position.x, xMin, xMax), transform.position.y, transform.position.z);
	}
	
	/// <summary>
	/// Speed ramps by 0.5 per frame while at most moveSpeed, so from 0 it reaches 6.5 after 13
	/// frames; tilt grows by 1 degree per frame up to 15 (left) or -15 (right).
	/// </summary>
	void MoveMent()
	{
        MoveKey();

        if (isMoveLeft)
		{
			if(speeding <= moveSpeed)
			{
				speeding += 0.5f;
			}
			if(angle < 15)
			{
				angle += 1;
			}
			
			setInfoRos(Vector3.left, angle);
		}
		
		if(isMoveRight)
		{
            if (speeding <= moveSpeed)
			{
				speeding += 0.5f;
			}
			if(angle > -15)
			{
				angle -= 1;
			}
			setInfoRos(Vector3.right, angle);
		}
	}
	
	void setInfoRos(Vector3 vtMove, float angles)
	{
        // Scaled by Time.deltaTime, so the speed is per second; speedTouch scales it further.
        transform.Translate(vtMove * speeding * speedTouch * Time.deltaTime);
		Body.transform.rotation = Quaternion.Euler(0, 0, angles);
	}

	void setInfoMove(bool isMvLeft, bool isMvRight)
	{
        isMoveLeft = isMvLeft;
        isMoveRight = isMvRight;
	}

   
	
	/// <summary>
	/// A "bulletpig" hit starts the death sequence through HeadController unless the player is
	/// already dead or a continue is in progress.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "bulletpig") 
		{
			if(!isPlayerDie && !GamePlayManager.isContinues )
			{
				HeadController.instance.charDie();
			}
		}
	}
	
	public void PlayerDie()
	{
		StartCoroutine (frameDieRos ());
	}
	
	/// <summary>
	/// Each pass waits half a frame, turns 5 degrees toward -90, eases y toward the lying height
	/// and starts a fresh copy of itself until that height is reached.
	/// </summary>
	IEnumerator frameDieRos ()
	{
		yOldPos = transform.position.y;
		yield return new WaitForSeconds(Time.deltaTime/2);
		if(isPlayerDie)
		{
			if(angleRosDie > -90)
			{
				angleRosDie -= 5;
				if(angleRosDie < -90)
				{
					angleRosDie = -90;
				}
				
				transform.rotation = Quaternion.Euler(0, 0, angleRosDie);
			}

            // Standing height minus half the box height plus half its width and x offset: the
            // center height once the body is turned 90 degrees onto its side.
            float yPosAfter = yGround - box2D.size.y / 2 + box2D.size.x / 2 + box2D.offset.x;
            // The start value is the current y on every pass, so the curve is reapplied from
            // wherever the body now is.
            valueCountDie = DOVirtual.EasedValue(transform.position.y, yPosAfter, (countTimeDie / (timeDie)), curveRosDie);
			transform.position = new Vector3(transform.position.x, valueCountDie, transform.position.z);
			
			if(countTimeDie < timeDie)
			{
				countTimeDie += Time.fixedDeltaTime;
				if(countTimeDie > timeDie)
				{
					countTimeDie = timeDie;
				}
			}
			
			if(transform.position.y > yPosAfter)
			{
				StartCoroutine (frameDieRos ());
			}else
			{
				numDie ++;
				// numDie is static and survives restarts; every third death shows FullVideo, the
				// others FullImage.
				if(numDie % 3 == 0)
				{
					splash.instance.FullVideo();
				}else
				{
					splash.instance.FullImage();
				}
				AudioEffect.instance.playSoundEndGame();
			}
			GameManager.instance.isEndGame = true;
		}
	}
	
	/// <summary>
	/// Runs after the death ad: shows the end panel and turns the controls off.
	/// </summary>
	public void adsCompeleDie()
	{
		GamePlayManager.instance.EndGameShowPanel(true);
		GamePlayManager.instance.moveControl(false);
	}
	
	public void RestartChar()
	{
		isPlayerDie = false;
		transform.position = oldPosChar;
		isMoveLeft = false;
		isMoveRight = false;
		
		angleRosDie = 0;
		
		valueCountJump = 0;
		
		countTimeDie = 0;
		// Restarts the spawn-to-ground fall with a duration recomputed from speedJump.
		setInfoJump (oldPosChar.y, yGround,false);
		EnemyController.isCheckColl = false;
		
		transform.rotation = Quaternion.Euler(0, 0, 0);
		
		WeaponController.instance.lstColl.Clear();
		
		HeadController.instance.RestartHead();
	}
	
	
	/// <summary>
	/// Head and weapon use the same equipped item index as their sprite.
	/// </summary>
	public void WearItem()
	{
		HEAD.GetComponent<tk2dSprite> ().SetSprite (GameManager.instance.getUsingItem());
		WEAPON.GetComponent<tk2dSprite> ().SetSprite (GameManager.instance.getUsingItem());
	}
}
