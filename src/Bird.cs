/*
 * Glides an enemy once from its spawn height to y 6 over 3 seconds along curveFly. The curve is
 * sampled on each physics step unless the EnemyController reports it dead. Once the timer reaches
 * 3, the enemy stays at the curve's end value.
 */
using DG.Tweening;
using UnityEngine;

public class Bird : MonoBehaviour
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

        startFly = transform.position.y;
        endFly = 6f;
        timeFly = 3f;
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
        // The ratio runs from 0 to 1; for example, after 1.5 s the curve is sampled at 0.5 between
        // the start height and 6.
        valueCountFly = DOVirtual.EasedValue(startFly, endFly, countTimeFly / timeFly, curveFly);
        transform.position = new Vector3(transform.position.x, valueCountFly, transform.position.z);

        if (countTimeFly < timeFly)
        {
            countTimeFly += Time.fixedDeltaTime;
            // Clamping keeps the ratio from going past 1, so the glide settles on the end of the
            // curve.
            if (countTimeFly > timeFly)
            {
                countTimeFly = timeFly;
            }
        }
    }
}
