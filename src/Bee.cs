/*
 * Makes an enemy bob up and down. On each physics step, unless the EnemyController reports it
 * dead, the enemy's height follows curveFly from startFly to endFly over timeFly seconds. When a
 * leg ends, setInfoFly starts the opposite leg. The first leg drops from the spawn height to 8,
 * and its speed sets how long every later leg takes.
 */
using DG.Tweening;
using UnityEngine;

public class Bee : MonoBehaviour
{
    private EnemyController Ec;
    private BoxCollider2D box2D;
    private Rigidbody2D rb;
    private tk2dSpriteAnimator anim;

    public AnimationCurve curveFly;
    float valueCountFly = 0f;
    float startFly = 0f;
    float endFly = 0f;
    float countTimeFly = 0f;
    float timeFly = 0f;
    float speedFly = 0f;
    public bool isFlyUp = true;
    float yMin = -1f;
    float distanceFlyUp = 1f;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<tk2dSpriteAnimator>();
        box2D = GetComponent<BoxCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        Ec = GetComponent<EnemyController>();
        Ec.isRun = true;

        yMin = 8f;
        startFly = transform.position.y;
        endFly = yMin;
        isFlyUp = false;
        timeFly = 0.8f;
        distanceFlyUp = transform.position.y - yMin;
        // Speed comes from the first leg; for example, spawning at y 12 gives 4 / 0.8 = 5 units
        // per second.
        speedFly = Mathf.Abs(startFly - endFly) / timeFly;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (!Ec.isEDie)
        {
            updateMovePlayer();
        }
    }

    void updateMovePlayer()
    {
        if (isFlyUp)
        {
            valueCountFly = DOVirtual.EasedValue(startFly, endFly, countTimeFly / timeFly, curveFly);
        }
        else
        {
            valueCountFly = DOVirtual.EasedValue(startFly, endFly, countTimeFly / timeFly, curveFly);
        }
        transform.position = new Vector3(transform.position.x, valueCountFly, transform.position.z);

        if (countTimeFly < timeFly)
        {
            countTimeFly += Time.fixedDeltaTime;
            // Clamping makes the last sample use a ratio of exactly 1, the end of the curve.
            if (countTimeFly > timeFly)
            {
                countTimeFly = timeFly;
            }
        }
        else if (isFlyUp)
        {
            setInfoFly(valueCountFly, yMin, false);
        }
        else
        {
            // Climbs back from the current height by the first leg's spawn-to-8 distance.
            setInfoFly(valueCountFly, valueCountFly + distanceFlyUp, true);
        }
    }

    public void setInfoFly(float sj, float ej, bool isJU)
    {
        countTimeFly = 0f;
        isFlyUp = isJU;
        startFly = sj;
        endFly = ej;
        // Keeps the speed constant across legs, and rising legs get 0.2 s extra; for example, 4
        // units at speed 5 take 0.8 + 0.2 = 1.0 s.
        timeFly = Mathf.Abs(startFly - endFly) / speedFly;
        if (isFlyUp)
        {
            timeFly += 0.2f;
        }
    }
}
