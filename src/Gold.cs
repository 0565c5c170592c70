/*
 * Drives one pooled gold or gem pickup. It bounces on the ground a little lower each time, and
 * while skill 5 is active it is pulled toward the player. When the weapon touches it, it adds to
 * the gold total, plays a sound and returns to its pool container. An object named "Gem" is worth
 * 10 and spins until its first landing; anything else is worth 1. CombackPool sends it back after
 * a random delay instead.
 */
using UnityEngine;
using System.Collections;

public class Gold : MonoBehaviour
{
    private Rigidbody2D rb;
    private tk2dSprite spr;
    private float ranGra, angle;
    private int ranRos;
    public int id;
    Transform ROOM_GOLD, ROOM_GEM;

    private bool isRosObj = true;
    private float vt = 0f;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Random.Range(-2, 3) gives a whole number from -2 to 2, so the bounce speed is 1.67,
        // 2.33, 3, 3.67 or 4.33.
        ranGra = 3f + Random.Range(-2, 3) / 1.5f;
        // Spin in degrees per frame, from 5 to 10.
        ranRos = Random.Range(5, 11);
        spr = GetComponent<tk2dSprite>();
        // Only an object still named "Gem(Clone)" picks a random sprite, from 58 to 61 because the
        // upper bound is exclusive; the other checks in this class compare the name with "Gem".
        if (gameObject.name == "Gem(Clone)")
        {
            spr.SetSprite(Random.Range(58, 62));
        }

        // The pool containers must already exist as "Gold" and "Gem" children of the parent's
        // parent when Start runs.
        ROOM_GOLD = transform.parent.parent.Find("Gold").transform;
        ROOM_GEM = transform.parent.parent.Find("Gem").transform;
    }

    void Update()
    {
        if (isRosObj && gameObject.name == "Gem")
        {
            angle += ranRos;
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }

        // While skill 5 is active and the pickup is within 1 unit of the weapon along x, it turns
        // kinematic so gravity does not pull against it. vt grows by 0.006 each frame and is never
        // reset, so the pull speeds up: after 100 frames each step covers 60% of the remaining
        // distance.
        if (SkillController.idSkill == 5)
        {
            if (Mathf.Abs(transform.position.x - WeaponController.instance.transform.position.x) <= 1f)
            {
                rb.bodyType = RigidbodyType2D.Kinematic;
                vt += 0.006f;
                transform.position = Vector3.Lerp(transform.position, PlayerController.instance.transform.position, vt);
            }
        }
        else
        {
            rb.bodyType = RigidbodyType2D.Dynamic;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "ground")
        {
            // Each landing lowers the bounce, by 0.5 for a gem and 0.1 for gold, until ranGra is
            // no longer positive; a gem starting at 3 bounces at 2.5, 2, ... down to 0.
            if (ranGra > 0f)
            {
                if (gameObject.name == "Gem")
                {
                    ranGra -= 0.5f;
                    isRosObj = false;
                }
                else
                {
                    ranGra -= 0.1f;
                }
            }
            rb.velocity = Vector3.up * ranGra;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "weapon")
        {
            if (gameObject.name == "Gem")
            {
                GameManager.instance.updateGold(GameManager.instance.getGold() + 10);
            }
            else
            {
                GameManager.instance.updateGold(GameManager.instance.getGold() + 1);
            }
            setOldPool();

            AudioEffect.instance.playSoundGold();
        }
    }

    public void setOldPool()
    {
        if (gameObject.name == "Gem")
        {
            transform.parent = ROOM_GEM;
        }
        else
        {
            transform.parent = ROOM_GOLD;
        }
        transform.localPosition = PoolAll.instance.vtROOMPOOL;
        gameObject.SetActive(false);
    }

    IEnumerator timeCombackGold()
    {
        // Random.Range(100, 160) gives a whole number from 100 to 159, so the delay is 10.0 to
        // 15.9 seconds.
        yield return new WaitForSeconds(Random.Range(100, 160) / 10f);
        setOldPool();
    }
    public void CombackPool()
    {
        StartCoroutine(timeCombackGold());
    }
}
