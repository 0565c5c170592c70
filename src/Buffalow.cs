/*
 * Drives a charging enemy through a four-step cycle held in currentState: walk, wind up when the
 * player is close, sprint, then a tilted dive that ends on landing. AI runs from Update only while
 * the shared EnemyController does not report death. Each state does its setup once, guarded by a
 * one-shot flag, then a timed coroutine moves it on. The coroutines and the ground collision are
 * the only places that advance the state, and every speed change goes through Ec.speed.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Buffalow : MonoBehaviour
{
    EnemyController Ec;
    BoxCollider2D box2D;
    Rigidbody2D rb;
    tk2dSpriteAnimator anim;
    /// <summary>
    /// Starts true so the range check stays off until the first walk timer has run its second.
    /// </summary>
    private bool isGetPosPow=true;
    bool isMove;
    bool isBeingPow;
    bool isMaxSpeed;
    bool isPow=false;

    public float timeMove;
    public float timeBeingPow;
    public float timeMaxSpeed;
    public float timePow;
    float distanceBeingPow;
    public float oldSpeed;
    public float maxSpeed;
    public float powSpeed;
    public float speeding;
    bool isSlowDown;
    bool isSpeedUp;

    public enum Estate
    {
        Move,BeingPow,MaxSpeed,Pow
    };
    Estate currentState;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<tk2dSpriteAnimator>();
        box2D = GetComponent<BoxCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        Ec = GetComponent<EnemyController>();
        currentState = Estate.Move;
        isMove = true;
        isBeingPow = false;
        isPow = false;
        distanceBeingPow = 3f;
        timeMove=1f;
        timeBeingPow=1f;
        timeMaxSpeed=0.2f;
        timePow=0.5f;
        // Speeds are fixed as multiples of the speed read at start: with Ec.speed 2, the sprint is
        // 4 and the dive 6.
        oldSpeed=Ec.speed;
        maxSpeed=2f*Ec.speed;
        powSpeed=3f*oldSpeed;
        speeding=oldSpeed;

    }

    // Update is called once per frame
    void Update()
    {
        if(!Ec.isEDie){
            AI();
        }
    }

    void AI()
    {
        
        switch (currentState)
        {
            case Estate.Move:
        
                if (isMove)
                {
                    anim.Play("move");
                    Ec.speed = oldSpeed;
                    // The timer only clears isGetPosPow; the state stays Move until the player
                    // comes within range.
                    StartCoroutine(timeMoves());
                    isMove = false;
                }
                if (!isGetPosPow)
                {
                    GetPosBeingPow();
                }
                break;

            case Estate.BeingPow:

                if (isBeingPow)
                {
                    StartCoroutine(timeBeingPows());
                    anim.Play("beingpow");
                    Ec.speed = 0f;
                    isBeingPow = false;
                }
                break;

            case Estate.MaxSpeed:
                if (isMaxSpeed)
                {
                    StartCoroutine(timeMaxSpeeds());
                    anim.Play("maxspeed");
                    Ec.speed = maxSpeed;
                    isMaxSpeed = false;
                }            
                break;

            case Estate.Pow:
                if (isPow)
                {
                    anim.Play("pow");
                    Ec.speed = powSpeed;
                    // Dive setup: tilt -30 degrees and yaw 180 when the player is to the right, so
                    // it faces the player. Gravity is zeroed so it travels straight for timePow
                    // seconds.
                    angle=-30;
                    if (transform.position.x < PlayerController.instance.transform.position.x)
                    {
                        transform.rotation = Quaternion.Euler(0, 180, angle);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Euler(0, 0, angle);
                    }

                    fraScale = 0f;
                    rb.gravityScale = fraScale;
                    StartCoroutine(timePowUp());
                    isPowing = true;
                    isPow = false;
                }

                // After timePowUp, each frame the tilt rises 2 degrees up to 20, which takes 25
                // frames from -30, and gravity grows by 0.2, bending the dive down onto the
                // ground.
                if (isPowDown)
                {
                    if(angle<20f){
                        angle+=2f;
                    }
                    transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, angle);
                    Ec.speed = oldSpeed;
                    fraScale+=0.2f;
                    rb.gravityScale = fraScale;           
                }
                break;

        }
    }
    void GetPosBeingPow()
    {
        // Only the horizontal gap counts, so a player 3 units away at any height triggers the
        // wind-up.
        if (Mathf.Abs(PlayerController.instance.transform.position.x - transform.position.x) <= distanceBeingPow)
        {
            currentState = Estate.BeingPow;
            isBeingPow = true;
            isGetPosPow = true;
        }
    }
    float fraScale;
    float angle;
    bool isPowing;
    bool isPowDown;

     void OnCollisionEnter2D(Collision2D other)
    {
        // Landing ends the cycle only while a dive is active, and plain ground contact while
        // walking is ignored. Rotation and gravity are restored before re-entering Move.
        if (other.gameObject.tag == "ground" &&isPowing) {
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
            rb.gravityScale = 1;
            currentState = Estate.Move;
            isMove=true;
            isPowing=false;
        }

    }

    
    IEnumerator timeMoves()
    {
        yield return new WaitForSeconds(timeMove);
        isGetPosPow = false;
    }
     IEnumerator timeBeingPows()
    {
        yield return new WaitForSeconds(timeBeingPow);
        currentState = Estate.MaxSpeed;
        isMaxSpeed = true;
    }
    IEnumerator timeMaxSpeeds()
    {
        yield return new WaitForSeconds(timeMaxSpeed);
        currentState = Estate.Pow;
        isPow = true;
        // Cleared here rather than on landing, so the descent flag from the previous dive is off
        // again before the next dive starts.
        isPowDown = false;
    }
     IEnumerator timePowUp()
    {
        yield return new WaitForSeconds(timePow);
        isPowDown = true;
    }


}
