/*
 * Drives one pooled enemy. It walks sideways between bounds taken from the camera and takes damage
 * from weapon and skill triggers. On death it adds score, drops gold through PoolAll, and then
 * either falls away or, for id 11, flickers before it returns itself to its pool. SpawnEnemys
 * activates a pooled copy and calls Facing and LoadInfoEnemys; the enemy only starts moving once
 * its first "ground" contact sets isRun. The static flags isCheckColl and isCheckCollCharSkill are
 * shared by every enemy and are only ever set to true in this class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// With many enemies awake, instance refers only to the first one that woke.
    /// </summary>
    public static EnemyController instance = null;
    private Rigidbody2D rb;
    private BoxCollider2D box2D;
    private tk2dSpriteAnimator anim;
    private tk2dSprite spr;

    public GameObject prefabGold;
    public GameObject prefabGem;
    /// <summary>
    /// Starting interval for the boss flicker; flickerBossOff resets it to 0.3 each time it starts.
    /// </summary>
    private float timeFlick = 0.3f;

    public static bool isPigMaxSpeed;
    public static Vector2 vtPigDie;
    public float xMin, xMax;
    public bool isRun, isEDie;
    private int scoreBonus;

    [Header("----------state enemy-----------")]
    public int id;
    public string name;
    public float hp;
    public float speed;
    public int gold;
    public int level;
    public float scaleHp;
    public float scaleSpeed;
    public float clipFPS;
    private string oldAnimSnow;
    private bool isGetOldAnimName = false;

    public static bool isCheckColl = false;
    public static bool isCheckCollCharSkill = false;

    private string oldAnim;

    void Awake()
    {
        isRun = false;
        MakeInstance();
    }
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        box2D = GetComponent<BoxCollider2D>();
        anim = GetComponent<tk2dSpriteAnimator>();
        spr = GetComponent<tk2dSprite>();
        prefabGold = Resources.Load("Prefabs/Gold") as GameObject;
        prefabGem = Resources.Load("Prefabs/Gem") as GameObject;
        // The cast applies to hp before the integer division, so hp 55 gives a bonus of 5. Start
        // runs only once per object, so a pooled enemy keeps the bonus from its first activation
        // even when a later spawn loads a different hp.
        scoreBonus = (int)hp / 10;

        // The bounds are inset by half the collider width so the box stays inside. For example,
        // frame 2, widthCam 720 and collider width 1 give xMin -1.5 and xMax 2 + 7.2 - 0.5 = 8.7.
        xMin = -CameraManager.instance.frame + GetComponent<BoxCollider2D>().size.x / 2;
        xMax = CameraManager.instance.frame + CameraManager.instance.widthCam / 100f - GetComponent<BoxCollider2D>().size.x / 2;
    }

    void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Overwrites every stat with values the spawner has already scaled; the hp set here is all the
    /// health this life has.
    /// </summary>
    public void LoadInfoEnemys(int id, string name, float hp, float speed, int gold, int level, float scaleHp, float scaleSpeed, float clipFPS)
    {
        this.id = id;
        this.name = name;
        this.hp = hp;
        this.speed = speed;
        this.gold = gold;
        this.level = level;
        this.scaleHp = scaleHp;
        this.scaleSpeed = scaleSpeed;
        this.clipFPS = clipFPS;
    }

    void Update()
    {
        if (isEDie)
        {
            return;
        }

        // Skill 3 freezes every enemy in place; isCheckStartEnemy pauses the animation and later
        // restores it.
        if (SkillController.idSkill == 3)
        {
            return;
        }

        moveFrame();
    }

    /// <summary>
    /// On the first call during skill 3, this saves the current clip name and stops the animator.
    /// On the first call after the freeze ends, and only while the enemy is running and alive, it
    /// replays the saved clip. The isGetOldAnimName flag makes each of these steps happen only once
    /// per freeze.
    /// </summary>
    public bool isCheckStartEnemy()
    {
        if (isRun && SkillController.idSkill != 3 && !isEDie)
        {
            if (isGetOldAnimName)
            {
                anim.Play(oldAnimSnow);
                isGetOldAnimName = false;
            }
            return true;
        }

        if (SkillController.idSkill == 3)
        {
            if (!isGetOldAnimName)
            {
                oldAnimSnow = anim.CurrentClip.name;
                anim.Stop();
                isGetOldAnimName = true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Faces the enemy toward a point 3.6 units right of the camera position; to the left of that
    /// point it is turned 180 degrees on y so that it walks right.
    /// </summary>
    public void Facing()
    {
        if (transform.position.x < CameraManager.instance.transform.position.x + 3.6f)
        {
            transform.rotation = Quaternion.Euler(0, -180, 0);
        }
        else if (transform.position.x >= CameraManager.instance.transform.position.x + 3.6f)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    public void moveFrame()
    {
        if (!isRun)
        {
            return;
        }

        // Translate works in local space, so after a 180 degree y rotation, Vector3.left moves the
        // enemy right in world space; the rotation alone chooses the walking direction.
        transform.Translate(Vector3.left * speed * Time.deltaTime);

        // Ids 6 to 10 skip the clamp and the turning, so they keep their heading past the bounds.
        if (id >= 6 && id <= 10)
        {
            return;
        }

        transform.position = new Vector3(Mathf.Clamp(transform.position.x, xMin, xMax), transform.position.y, transform.position.z);

        // Within 0.1 of a bound the enemy turns around: at xMax it faces left again and at xMin it
        // flips to walk right, so it paces between the two.
        if (transform.position.x >= xMax - 0.1f)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        if (transform.position.x <= xMin + 0.1f)
        {
            transform.rotation = Quaternion.Euler(0, -180, 0);
        }

    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "ground")
        {
            // Every ground contact, not only the first, sets the animation rate from clipFPS and
            // enables movement.
            anim.ClipFps = clipFPS;
            isRun = true;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "weapon" && !isEDie)
        {
            if (!PlayerController.instance.isPlayerDie)
            {
                // isCheckColl is static and is only set to true here, so once it is set no enemy
                // takes another "weapon" hit through this branch.
                if (!isCheckColl)
                {
                    checkHitOrDie();
                    isCheckColl = true;
                }
            }
        }

        if (other.gameObject.tag == "weaponSkill" && !isEDie)
        {
            if (!isCheckCollCharSkill)
            {
                checkHitOrDie();
                isCheckCollCharSkill = true;
            }
        }

        // A "destroyE" contact sends the enemy back to its pool whether it is alive or dead.
        if (other.gameObject.tag == "destroyE")
        {
            combackPool();
        }

        // "eff" hurts only while skill 1 is active, and no once-only flag guards it, so every
        // entry deals damage.
        if (other.gameObject.tag == "eff" && SkillController.idSkill == 1)
        {
            checkHitOrDie();
        }
    }

    public void combackPool()
    {
        // Ids 6 to 10 go back to kinematic, so they do not fall while parked; other enemies return
        // to dynamic.
        if (id >= 6 && id <= 10)
        {
            rb.bodyType = RigidbodyType2D.Kinematic;
        }
        else
        {
            rb.bodyType = RigidbodyType2D.Dynamic;
        }
        // Looks under the current parent's parent for a child named like this object and moves the
        // enemy there. Because spawned enemies sit under allEnemy, that grandparent must hold a
        // pool container named after each enemy.
        transform.parent = transform.parent.parent.Find(gameObject.name).transform;
        isEDie = false;
        box2D.isTrigger = false;
        anim.Play("move");
        transform.rotation = Quaternion.Euler(0, 0, 0);
        // After the enemy is parked at vtROOMPOOL and deactivated, SpawnEnemys can take it as the
        // first child of its container.
        transform.position = PoolAll.instance.vtROOMPOOL;
        gameObject.SetActive(false);
    }

    void checkHitOrDie()
    {
        // Damage is the player's current Damage; for example, hp 30 against Damage 10 survives two
        // hits, and the third brings hp to 0, which counts as death.
        hp -= PlayerController.instance.Damage;
        if (hp <= 0)
        {
            EnemyDie();
        }
        else
        {
            EnemyHit();
        }
    }

    void EnemyHit()
    {
        AudioEffect.instance.playSoundEnemy(gameObject.name + "_hit");
        // Saves the clip to return to, unless "die" is still showing from a hit less than 0.2 s
        // ago, in which case the earlier saved clip is kept.
        if (anim.CurrentClip.name != "die")
        {
            oldAnim = anim.CurrentClip.name;
        }
        // The id 11 enemy shows no hit flash.
        if (id != 11)
        {
            anim.Play("die");
            StartCoroutine(timeHit());
        }

        // The id 8 enemy drops gold on every hit that does not kill it, as well as on death.
        if (id == 8)
        {
            PoolAll.instance.SpawnGold(this.gold, transform.position, id);
        }
    }
    IEnumerator timeHit()
    {
        yield return new WaitForSeconds(0.2f);
        anim.Play(oldAnim);
    }

    public void EnemyDie()
    {
        AudioEffect.instance.playSoundEnemy(gameObject.name + "_die");
        GameManager.instance.iScore += scoreBonus;
        GameManager.instance.updateScore();

        // isEDie stops Update and any further hits, and a speed of zero stops any further
        // movement.
        isEDie = true;
        anim.Play("die");
        speed = 0f;
        PoolAll.instance.SpawnGold(this.gold, transform.position, id);
        // Ids 6 to 10 are switched to dynamic so they can fall, and the sprite is set back to
        // fully opaque in case it had been faded.
        if (id >= 6 && id <= 10)
        {
            rb.bodyType = RigidbodyType2D.Dynamic;
            rb.gravityScale = 2f;
            spr.color = new Color(1f, 1f, 1f, 1f);
            if (id == 8)
            {
                SkillController.instance.randomSkill(this.transform.position);
            }

        }
        if (id != 11)
        {
            // Other enemies pop upward at speed 5, become a trigger so they drop through the
            // ground, and turn upside down.
            rb.velocity = Vector2.up * 5f;
            box2D.isTrigger = true;
            rb.gravityScale = 3f;
            transform.rotation = Quaternion.Euler(180, 0, 0);
        }
        else
        {
            // Id 11 stays where it is, with its collider off and its body kinematic; if it has two
            // or more children, the last one is treated as its BulletPig and destroyed.
            box2D.enabled = false;
            rb.bodyType = RigidbodyType2D.Kinematic;
            if (transform.childCount >= 2)
            {
                transform.GetChild(transform.childCount - 1).GetComponent<BulletPig>().DestroyMe();
            }
            StartCoroutine(flickBossOff());
        }
    }

    /// <summary>
    /// Each pass waits, dims the sprite to alpha 0.2, waits, restores it, waits again, and then
    /// shortens the interval by 0.05 (0.3, 0.25, ...). After about six passes the interval reaches
    /// zero or less and combackPool runs; deactivating the object then stops this coroutine.
    /// </summary>
    IEnumerator flickBossOff()
    {
        timeFlick = 0.3f;
        for (int i = 0; i < 100; i++)
        {
            yield return new WaitForSeconds(timeFlick);
            spr.color = new Color(1f, 1f, 1f, 0.2f);
            yield return new WaitForSeconds(timeFlick);
            spr.color = new Color(1f, 1f, 1f, 1f);
            yield return new WaitForSeconds(timeFlick);
            timeFlick -= 0.05f;
            if (timeFlick <= 0)
            {
                combackPool();
            }
        }
    }


}
