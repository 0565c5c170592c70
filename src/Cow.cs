/*
 * Cycles an enemy between walking and resting. After timeWalk seconds it eases to a stop, rests
 * asleep or idle for timeSleep seconds, then eases back to its starting speed. AI runs every frame
 * with no death check; speeding holds the eased value, and each step copies it into Ec.speed.
 */
using UnityEngine;
using System.Collections;

public class Cow : MonoBehaviour {
    EnemyController Ec;
    BoxCollider2D box2D;
    tk2dSpriteAnimator anim;
    bool isMove;
    bool isSleep;
    bool isIdle;
    public float oldSpeed;
    public float speeding;
    public int timeWalk=7;
    /// <summary>
    /// Static, so one value sets the rest time for every cow.
    /// </summary>
    public static int timeSleep=4;
    bool isSlowDown;
    bool isSpeedUp;
    public enum Estate
    {
        Walk,
        Sleep,
        Idle
    }
    Estate currentState;

   

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<tk2dSpriteAnimator>();
        box2D = GetComponent<BoxCollider2D>();
        Ec=GetComponent<EnemyController>();
        Ec.Facing();
        currentState=Estate.Walk;
        isMove =true;
        isSleep=false;
        isIdle=false;
        oldSpeed=Ec.speed;
        speeding=oldSpeed;
    }

    // Update is called once per frame
    void Update()
    {
         AI();
    }

    void AI()
    {
        switch(currentState)
        {
            case Estate.Walk:
                if (isMove)
                {
                    anim.Play("move");
                    Ec.speed = oldSpeed;
                    StartCoroutine(endWalk());
                    isMove = false;
                }
                // On the return to Walk both flags apply in the same frame, and speedUp's value
                // overrides the full speed just set, so the walk restarts from rest and ramps up.
                if (isSlowDown)
                {
                    slowDown();

                }
                if (isSpeedUp)
                {
                    speedUp();
                }
            break;
            case Estate.Sleep:
                if (isSleep)
                {
                    StartCoroutine(timeBreathAndIdle());
                    anim.Play("sleep");
                    Ec.speed = 0f;
                    isSleep = false;
                }
                break;

            case Estate.Idle:
                if (isIdle)
                {
                    StartCoroutine(timeBreathAndIdle());
                    anim.Play("idle");
                    Ec.speed = 0f;
                    isIdle = false;
                }
                break;
        }

    }
    IEnumerator endWalk()
    {
        yield return new WaitForSeconds(timeWalk);
        isSlowDown=true;
    }
    IEnumerator timeBreathAndIdle()
    {
        yield return new WaitForSeconds(timeSleep);
        currentState=Estate.Walk;
        isSpeedUp=true;
        isMove=true;
        isIdle=false;
        isSleep=false;
    }

    public void slowDown(){
        if(speeding>0){
            // Steps happen once per frame: from a speed of 1 it takes 20 frames to stop, and the
            // ramp back up also takes 20.
            speeding-=0.05f;
            Ec.speed=speeding;
        }else{
            // Picks sleep or idle with even odds; both wait the same time and lead to the same
            // restart.
            if(Random.Range(0,2)==0){
                currentState=Estate.Sleep;
                isSleep=true;
                isSlowDown=false;
            }else{
                currentState=Estate.Idle;
                isIdle=true;
                isSlowDown=false;
            }
        }
    }
    public void speedUp(){
        if(speeding<oldSpeed){
            speeding+=0.05f;
            Ec.speed=speeding;
        }else{
            isSpeedUp=false;
        }
    }
    
        
  


}
