/*
 * Runs a state machine for one enemy type on top of EnemyController, steering it only through
 * Ec.speed and its rotation, which moveFrame then applies. It starts in Run, charging at three
 * times its speed toward the player; within 2 units on x it drops to Move, and within 0.1 it stops
 * in Shot and throws a bullet. When that bullet falls 0.1 below the muzzle, the bullet is
 * destroyed and the cycle starts again at Run. Each is-flag marks entry into a state, so the
 * state's setup runs only on its first frame.
 */
using UnityEngine;
using System.Collections;

public class IronPig : MonoBehaviour
{
    public enum Estate
    {
        Move, Run, Shot, Eye
    }

    private EnemyController Ec;
    private BoxCollider2D box2D;
    private Rigidbody2D rb;
    private tk2dSpriteAnimator anim;

    public GameObject Bullet;
    public Transform BulletPos;

    private bool isMove, isRun, isShot, isEye;
    public float timeMove, timeRun, timeShot, timeEye;
    public float oldSpeed, maxSpeed, powSpeed, speeding;
    private float runSpeed, distanceRun;
    private bool isSlowDown, isSpeedUp, isPowing;
    private Estate currentState;
    private float fraScale, angle;

    private bool isSpawnBullet;
    private GameObject bullet;

    void Start()
    {
        anim = GetComponent<tk2dSpriteAnimator>();
        box2D = GetComponent<BoxCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        Ec = GetComponent<EnemyController>();

        // When the parent holds other children, the pig starts just beyond either camera edge;
        // Random.Range(0, 2) gives 0 or 1, so each side has an even chance.
        if (transform.parent.childCount > 1)
        {
            float x1 = -CameraManager.instance.frame - 2;
            float x2 = CameraManager.instance.frame + 8.4f;
            switch (Random.Range(0, 2))
            {
                case 0:
                    transform.position = new Vector3(x1, transform.position.y, 1);
                    break;
                case 1:
                    transform.position = new Vector3(x2, transform.position.y, 1);
                    break;
            }
        }

        currentState = Estate.Run;

        isMove = false;
        isRun = true;
        isShot = false;
        isEye = false;

        // These speeds are taken once from the loaded speed; for example, speed 1.5 gives a run
        // speed of 4.5.
        oldSpeed = Ec.speed;
        runSpeed = 3f * oldSpeed;
        distanceRun = 2f;
        speeding = oldSpeed;
    }
    void Update()
    {
        if (Ec.isEDie)
        {
            return;
        }
        AI();
    }

    private bool isGetPosPow = true;
    void AI()
    {
        switch (currentState)
        {
            case Estate.Move:
                if (isMove)
                {
                    anim.Play("move");
                    Ec.speed = oldSpeed;
                    isMove = false;
                }

                if (Mathf.Abs(transform.position.x - PlayerController.instance.transform.position.x) <= 0.1f)
                {
                    currentState = Estate.Shot;
                    isShot = true;
                }
                break;
            case Estate.Run:
                if (isRun)
                {
                    // Turning 180 degrees on y when left of the player makes EnemyController's
                    // left translation carry the pig right, toward the player.
                    if (transform.position.x < PlayerController.instance.transform.position.x)
                    {
                        transform.rotation = Quaternion.Euler(0, 180, 0);
                    }
                    else if (transform.position.x >= PlayerController.instance.transform.position.x)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, 0);
                    }

                    anim.Play("run");
                    Ec.speed = runSpeed;
                    isRun = false;
                }

                // Only the x distance counts; the Move state keeps the heading it had in Run.
                if (Mathf.Abs(transform.position.x - PlayerController.instance.transform.position.x) <= distanceRun)
                {
                    currentState = Estate.Move;
                    isMove = true;
                }
                break;
            case Estate.Shot:
                if (isShot)
                {
                    anim.Play("shot");
                    StartCoroutine(timeShots());
                    Ec.speed = 0f;
                    isShot = false;
                }

                // bullet is only assigned 0.28 s after the shot starts, and isSpawnBullet keeps it
                // from being read before then.
                if (isSpawnBullet)
                {
                    if (bullet.transform.position.y < BulletPos.position.y - 0.1f)
                    {
                        // The bullet is moved away before Destroy, because Destroy only takes
                        // effect after the current frame.
                        bullet.transform.position = new Vector3(99, 99, 99);
                        Destroy(bullet.gameObject);
                        currentState = Estate.Run;
                        isRun = true;
                        isSpawnBullet = false;
                    }
                }
                break;
            case Estate.Eye:
                // Entering Eye sets powSpeed, tilts the pig -30 degrees on z, turns off gravity
                // and sets isPowing, so the next ground contact restores it.
                if (isEye)
                {
                    anim.Play("pow");
                    Ec.speed = powSpeed;
                    angle = -30f;
                    if (transform.position.x < PlayerController.instance.transform.position.x)
                    {
                        transform.rotation = Quaternion.Euler(0, 180, angle);
                    }
                    else if (transform.position.x >= PlayerController.instance.transform.position.x)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, angle);
                    }
                    fraScale = 0;
                    rb.gravityScale = fraScale;
                    isPowing = true;

                    isEye = false;
                }
                break;
        }
    }

    void GetPosBeingPow()
    {
        isGetPosPow = true;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // On landing it clears the tilt but keeps its y facing, restores gravity to 1 and switches
        // to Move.
        if (other.gameObject.tag == "ground" && isPowing)
        {
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
            rb.gravityScale = 1f;
            currentState = Estate.Move;
            isMove = true;
            isPowing = false;
        }
    }

    IEnumerator timeShots()
    {
        // The bullet appears 0.28 s after the "shot" animation starts; it is parented to the pig,
        // and "<name>_throw" is played.
        yield return new WaitForSeconds(0.28f);
        bullet = Instantiate(Bullet, BulletPos.position, Quaternion.identity);
        AudioEffect.instance.playSoundEnemy(this.gameObject.name + "_throw");
        bullet.transform.parent = this.gameObject.transform;
        isSpawnBullet = true;
    }
}
