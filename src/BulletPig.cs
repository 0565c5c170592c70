/*
 * Moves a spinning projectile up to a fixed height and back down to the height of its parent's
 * first child, following two inspector curves. It removes itself when its parent enemy dies. A
 * timer stepped in FixedUpdate drives the vertical motion, while Update only spins the sprite.
 */
using UnityEngine;

public class BulletPig : MonoBehaviour {
    EnemyController Ec;
    BoxCollider2D box2D;
	tk2dSpriteAnimator anim;
    public bool isFlyUp=true;
    Rigidbody2D rb;
    public AnimationCurve curveFlyUp;
    public AnimationCurve curveFlyDown;
    float valueCountFly;
    float startFly;
    float endFly;
    float countTimeFly;
    float timeFly;
    float distanceFlyUp=10f;
    float yMin;
    float speedFly;
    float angle;
    // Use this for initialization
    void Start () {
		anim = GetComponent<tk2dSpriteAnimator>();
		box2D = GetComponent<BoxCollider2D>();
        rb=GetComponent<Rigidbody2D>();
        Ec=GetComponent<EnemyController>();
        isFlyUp=true;
        startFly=transform.position.y;
        // endFly is an absolute y of 10, not an offset, and speedFly fixes the rise rate so the
        // later fall uses the same rate. From y 1 the rise covers 9 units in 0.75 s, which is 12
        // units per second.
        endFly=distanceFlyUp;
        timeFly=0.75f;
        speedFly=Mathf.Abs(startFly - endFly) / timeFly;
        yMin=transform.parent.GetChild(0).transform.position.y;
	}
	
	void FixedUpdate () {
        updateMovePlayer();
        if (transform.parent.GetComponent<EnemyController>().isEDie)
        {
            Destroy(this.gameObject);
        }
	}
    void Update()
    {
        angle+=10f;
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    void updateMovePlayer()
    {

        if(isFlyUp){
            valueCountFly = DG.Tweening.DOVirtual.EasedValue(startFly, endFly, countTimeFly / timeFly, curveFlyUp);
        }else{
            valueCountFly = DG.Tweening.DOVirtual.EasedValue(startFly, endFly, countTimeFly / timeFly, curveFlyDown); 
        }
        
        transform.position = new Vector3(transform.position.x, valueCountFly, transform.position.z);
        if (countTimeFly < timeFly)
        {
            countTimeFly += Time.fixedDeltaTime;
            if (countTimeFly > timeFly)
            {
                countTimeFly = timeFly;
            }
        }else if(isFlyUp){
            setInfoFly(valueCountFly, yMin, false);
        }
         

    }
    public void setInfoFly(float sj, float ej, bool isJU)
    {
        countTimeFly = 0;
        isFlyUp = isJU;
        startFly = sj;
        endFly = ej;
        timeFly = Mathf.Abs(startFly - endFly) / speedFly;
        if (isFlyUp)
        {
            // A rise gets 0.2 s more and a fall 0.2 s less: falling 10 units at 12 per second
            // takes 0.63 s instead of 0.83.
            timeFly += 0.2f;
        }else{
            timeFly -= 0.2f; 
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "character")
        {
            // Turning the collider off lets the projectile hit a character only once.
            box2D.enabled = false;
        }
    }
    public void DestroyMe()
    {
        Destroy(this.gameObject);
    }


}
