/*
 * Controls a single helper character that climbs diagonally away from its spawn point, then
 * bounces between the ground and the tops of enemies, and wanders left and right once it has
 * landed. FixedUpdate runs the intro first; after the intro ends, that same branch drives the
 * vertical bounce each step. AIMove handles the sideways drift, and Update clamps x to the camera
 * range. Vertical motion is a series of eased legs whose start, end and length come from
 * setInfoJump, all at one speed measured at start. Touching an enemy restarts an upward leg from
 * the enemy's top.
 */
using UnityEngine;
using DG.Tweening;

public class CharSkill : MonoBehaviour
{
    public static CharSkill instance;

    public GameObject AllEnemys;
    public GameObject Ground;
    public GameObject Body;
    public GameObject HEAD;
    public GameObject WEAPON;
    BoxCollider2D box2D;
    public AnimationCurve curveJumpDown;
    public bool isMoveX;
    public bool isJumpUp;
    public float Damage;
    public float hp;
    float frame;
    float yPosShowCollHead;
    float angle;
    float moveSpeed;
    public float yTopEnemy;

    float startJump;
    float endJump;
    float timeJump;
    float countTimeJump;
    float valueCountJump;
    float distanceJumpUp;
    float ySizeWeapon;
    float timeDie=4f;
    float speedJump;
    public static float speedTouch;
    float yGround;
    Vector3 oldPosChar;

    float valueCountDie;
    float countTimeDie;
    float angleRosDie;
    public AnimationCurve curveRosDie;
    bool isGetVecMove;
    int ranVec;
    float countTimeMove;
    float ranTimeMove;
    bool isIntro;
    bool isEndIntro;
    Vector3 oldPos;
    int xRan;
    float yOldPos;
    void Awake()
    {
        MakeInstance();
    }

    void MakeInstance()
    {
        // Only the first instance becomes the shared one; later ones keep running but cannot be
        // reached through instance.
        if (instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        WearItem();
        box2D = GetComponent<BoxCollider2D>();
        oldPosChar = transform.position;
        Damage = 10f;
        moveSpeed = 6f;
        // speedJump is measured once, from the start height to the ground over 0.2 s; from y 5 to
        // a ground of 1 it is 20 units per second, and every later leg uses that rate.
        yGround = getYGround();
        startJump = transform.position.y;
        endJump = yGround;
        timeJump = 0.2f;
        yPosShowCollHead = 5.4f;
        distanceJumpUp = 2f;
        speedJump = Mathf.Abs(startJump - endJump) / timeJump;
        speedTouch = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        FrameMove();
    }

    void FixedUpdate(){
        IntroP();
        AIMove();
    }
    void AIMove(){
        if(isMoveX){
            if(!isGetVecMove){
                ranVec=Random.Range(0,2);
                // Random.Range with ints excludes 15, so each sideways leg lasts 0.5 to 1.4
                // seconds.
                ranTimeMove=Random.Range(5,15)/10f;
                isGetVecMove=true;
            }else{
               
                if(ranVec==0)
                {
                    // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the character
                    // moves at half the player speed per second.
                    transform.Translate(Vector3.left *PlayerController.moveSpeed /2* Time.deltaTime);
                    countTimeMove+=Time.fixedDeltaTime;
                    if(countTimeMove> ranTimeMove){
                        ranTimeMove=Random.Range(5,15)/10f;
                        countTimeMove=0;
                        ranVec=1;
                    }
                }else{
                    transform.Translate(Vector3.right *PlayerController.moveSpeed /2* Time.deltaTime);
                    countTimeMove+=Time.fixedDeltaTime;
                    if(countTimeMove> ranTimeMove){
                        ranTimeMove=Random.Range(5,15)/10f;
                        countTimeMove=0;
                        ranVec=0;
                    }
                }
            }
        }
    }

    public void endSkill()
    {

        // Clearing both flags makes the next FixedUpdate restart the intro from the current
        // position. xRan keeps its nonzero value, so the climb repeats in the same sideways
        // direction.
        isIntro = false;
        isEndIntro = false;
    }
    void IntroP(){
        if(!isEndIntro){
            if(!isIntro){
                oldPos=transform.position;
                // The int Range returns -1, 0 or 1, and the loop rejects 0 so the climb always has
                // a sideways part.
                while(xRan==0){
                    xRan=Random.Range(-1, 2);
                }
                isIntro=true;
            }else{
                // The climb continues until the character is 3 units from where it started, and
                // its end height becomes the start of the first fall.
                if( Vector3.Distance(oldPos,transform.position)<=3){
                    transform.Translate(new Vector3(xRan, 1, 0) * 2 *Time.deltaTime);
                }else{
                    startJump=transform.position.y;
                    isEndIntro=true;
                }
                
            }
        }else{
            updateMovePlayer();    
        }
    }
    public float getYGround()
    {
        // Returns the y that puts the bottom of the body's collider on the top of the ground
        // collider, counting both offsets.
        return Ground.transform.position.y + Ground.GetComponent<BoxCollider2D>().size.y / 2 + Ground.GetComponent<BoxCollider2D>().offset.y +
            box2D.size.y / 2 - box2D.offset.y;
    }

     void updateMovePlayer()
    {

        if(isJumpUp){
            valueCountJump = DOVirtual.EasedValue(startJump, endJump, countTimeJump / timeJump, Ease.OutCirc);
        }else{
            valueCountJump = DOVirtual.EasedValue(startJump, endJump, countTimeJump / timeJump, curveJumpDown); 
        }
        
        transform.position = new Vector3(transform.position.x, valueCountJump, transform.position.z);
        if (countTimeJump < timeJump)
        {
            countTimeJump += Time.fixedDeltaTime;
            if (countTimeJump > timeJump)
            {
                countTimeJump = timeJump;
            }
        }else if(isJumpUp){
            // At the top of a jump: fall back to the ground, and clear the shared enemy collision
            // flag so enemies can be hit again.
            setInfoJump(valueCountJump, yGround, false);
            EnemyController.isCheckCollCharSkill=false;
            
        }else{
            // On landing: bounce 2 units up, and from the first landing on allow sideways
            // wandering.
            setInfoJump(yGround, yGround+distanceJumpUp, true);
            AudioEffect.instance.playSoundPlayerJump();
            isMoveX=true;
        }
        

    }
    public void CollEnemys(){

        // Places the bottom of the collider on the enemy's top, then starts a 2-unit jump from
        // there.
        float yRes=yTopEnemy + box2D.size.y / 2 - box2D.offset.y;
        transform.position = new Vector3(transform.position.x,yRes,transform.position.z);
        setInfoJump(transform.position.y, transform.position.y+distanceJumpUp, true);
        AudioEffect.instance.playSoundPlayerAttack();
        
    }


    public void setInfoJump(float sj, float ej, bool isJU)
    {
        countTimeJump = 0;
        isJumpUp = isJU;
        startJump = sj;
        endJump = ej;
        // Leg time scales with distance, and an upward leg gets 0.2 s more, so a 2-unit jump at 20
        // units per second takes 0.3 s.
        timeJump = Mathf.Abs(startJump - endJump) / speedJump;
        if (isJumpUp)
        {
            timeJump += 0.2f;
        }
        

    }

     void FrameMove()
    {
        float xMin = -CameraManager.instance.frame+box2D.size.x/2 ;
        float xMax = CameraManager.instance.frame + CameraManager.instance.widthCam/100 - box2D.size.x / 2;
        // Keeps the collider inside the camera's horizontal range, with both bounds taken from
        // CameraManager.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, xMin, xMax), transform.position.y, transform.position.z);
    }
    public void WearItem(){
        HEAD.GetComponent<tk2dSprite>().SetSprite(GameManager.instance.getUsingItem());
        WEAPON.GetComponent<tk2dSprite>().SetSprite(GameManager.instance.getUsingItem());
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "enemy")
        {
            yTopEnemy=other.transform.position.y + other.GetComponent<BoxCollider2D>().size.y / 2 + other.GetComponent<BoxCollider2D>().offset.y;
            CollEnemys();
        }
        
    }
}
