/*
 * Makes an enemy alternate between walking for 1.5 seconds and hopping straight up, going back to
 * walking when it lands. The AI runs only while EnemyController reports that the enemy has
 * started. Each state does its setup once, and the coroutine and the ground collision switch
 * between states.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class Chick : MonoBehaviour {
	EnemyController Ec;
    Rigidbody2D rb;
	tk2dSpriteAnimator anim;
    bool isMove;
    bool isFly;
    public float oldSpeed;
    bool isFlying;

    public enum Estate
    {
        Move,Fly
    };

    Estate currentState;

	// Use this for initialization
	void Start () {
		anim = GetComponent<tk2dSpriteAnimator>();
		Ec = GetComponent<EnemyController>();
        rb=GetComponent<Rigidbody2D>();
        currentState= Estate.Move;
        isMove=true;
        isFly=false;
        oldSpeed=Ec.speed;
	}

	// Update is called once per frame
	void Update () {
        if (Ec.isCheckStartEnemy())
        {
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
                    StartCoroutine(endWalk());
                    isMove = false;
                }
                break;

            case Estate.Fly:
                if (isFly)
                {
                    anim.Play("fly");
                    // The hop is a fixed upward velocity of 5, while the horizontal speed drops to
                    // 1.
                    rb.velocity = (Vector2.up * 5);
                    isFlying = true;
                    Ec.speed = 1f;
                    isFly = false;
                }
                // Gravity doubles once the hop starts to fall, so the chick comes down faster than
                // it rose.
                if(rb.velocity.y>=0){
                    rb.gravityScale = 1;
                }else{
                    rb.gravityScale = 2;
                }
                
                break;

            default:
                if (isMove)
                {
                    anim.Play("move");
                    Ec.speed = oldSpeed;
                    StartCoroutine(endWalk());
                    isMove = false;
                }
                break;
        }
    }
    
    IEnumerator endWalk()
    {
        yield return new WaitForSeconds(1.5f);
        currentState = Estate.Fly;
        isFly = true;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Landing needs a hop to have started, so ground contact before the first hop does not
        // restart the walk.
        if (other.gameObject.tag == "ground" &&isFlying) {
            currentState = Estate.Move;
            isMove=true;
           
        }
    }



}
