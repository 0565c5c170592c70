/*
 * Keeps a tk2d camera following the player's x position each frame once the game has started, and
 * drags four background layers by the same step scaled down per layer so they lag behind for
 * depth. The camera's x is held within plus or minus frame, and its y is fixed to its starting
 * height. Each layer's x limits are taken once, from where that layer sits the first time the
 * camera reaches either edge, so the layers stop when the camera stops. Shake jitters the position
 * on a repeating timer until a delayed call cancels it. Other code reaches the camera through the
 * static instance.
 */
using System;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first CameraManager to wake; any later one leaves it unchanged.
    /// </summary>
    public static CameraManager instance;
    private tk2dCamera cam;
    /// <summary>
    /// Half-width of the camera's allowed x range; with 6 the camera stays between -6 and 6.
    /// </summary>
    public float frame = 6.0f;
    public float speed = 20.0f;
    public float interpVelocity;
    private Vector3 targetPos;
    private Vector3 targetPosHouse1;
    private Vector3 targetPosHouse2;
    private Vector3 targetPosWall;
    private Vector3 targetPosCloud;
    private Vector3 targetPosMoutain;
    private Vector3 target;
    public Transform Character;
    public Transform Cloud;
    public Transform House1;
    public Transform House2;
    public Transform Wall;
    public float lowY;
    public float widthCam;
    public float heightCam;
    private float xMinHouse;
    private float xMaxHouse;
    private float xMinWall;
    private float xMaxWall;
    private float xMinCloud;
    private float xMaxCloud;
    private float xMinMoutain;
    private float xMaxMoutain;
    /// <summary>
    /// Each flag lets its limit be captured only once, so later visits to an edge keep the first
    /// captured value.
    /// </summary>
    private bool isGetHouseMin;
    private bool isGetHouseMax;
    private bool isGetWallMin;
    private bool isGetWallMax;
    private bool isGetCloudMin;
    private bool isGetCloudMax;
    private bool isGetMoutainMin;
    private bool isGetMoutainMax;
    private void Awake()
    {
        Makeinstance();
    }
    void Start()
    {
        oldPos = transform.position;
        // These are provisional layer limits until the camera first hits an edge; with frame 6
        // they span -2.4 to 9.6.
        xMinHouse = -frame + 3.6f;
        xMaxHouse = frame + 3.6f;
        xMinMoutain = -frame + 3.6f;
        xMaxMoutain = frame + 3.6f;
        xMinWall = -frame + 3.6f;
        xMaxWall = frame + 3.6f;
        xMinCloud = -frame + 3.6f;
        xMaxCloud = frame + 3.6f;
        cam = GetComponent<tk2dCamera>();
        widthCam = cam.nativeResolutionWidth;
        heightCam = cam.nativeResolutionHeight;
        // This is the starting height, and Update writes it back every frame, which also drops any
        // vertical shake offset.
        lowY = transform.position.y;
    }
    private void Makeinstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Update()
    {
        if (GameManager.instance.isStartGame)
        {
            if (target.x != Character.position.x - widthCam / 2f)
            {
                // The aim x is the character's x minus widthCam / 200, so a 1024-wide native
                // resolution puts the aim 5.12 units left of the character.
                target = new Vector3(Character.position.x - widthCam / 200f, transform.position.y, transform.position.z);
            }
            Vector3 posNoZ = transform.position;
            posNoZ.z = target.z;
            Vector3 velocity = target - posNoZ;
            interpVelocity = velocity.magnitude * 5f;
            // The step length is five times the distance times deltaTime, and the Lerp then halves
            // it: 4 units away at deltaTime 0.02 gives a 0.4 step and 0.2 of movement.
            targetPos = transform.position + (velocity.normalized * interpVelocity * Time.deltaTime);
            transform.position = Vector3.Lerp(transform.position, targetPos, 0.5f);
            // The layers reuse the camera's step with smaller Lerp factors, so for that same 0.4
            // step House1 moves 0.12, House2 0.16, Wall 0.08 and Cloud 0.18, all less than the
            // camera's 0.2.
            targetPosHouse1 = House1.transform.position + (velocity.normalized * interpVelocity * Time.deltaTime);
            House1.transform.position = Vector3.Lerp(House1.transform.position, targetPosHouse1, 0.3f);
            targetPosHouse2 = House2.transform.position + (velocity.normalized * interpVelocity * Time.deltaTime);
            House2.transform.position = Vector3.Lerp(House2.transform.position, targetPosHouse2, 0.4f);
            targetPosWall = Wall.transform.position + (velocity.normalized * interpVelocity * Time.deltaTime);
            Wall.transform.position = Vector3.Lerp(Wall.transform.position, targetPosWall, 0.2f);
            targetPosCloud = Cloud.transform.position + (velocity.normalized * interpVelocity * Time.deltaTime);
            Cloud.transform.position = Vector3.Lerp(Cloud.transform.position, targetPosCloud, 0.45f);
            // The current layer positions become lower limits the first time the camera reaches
            // the left edge.
            if (transform.position.x <= -frame)
            {
                if (!isGetHouseMin)
                {
                    xMinHouse = House1.transform.position.x;
                    isGetHouseMin = true;
                }
                if (!isGetWallMin)
                {
                    xMinWall = Wall.transform.position.x;
                    isGetWallMin = true;
                }
                if (!isGetCloudMin)
                {
                    xMinCloud = Cloud.transform.position.x;
                    isGetCloudMin = true;
                }
                if (!isGetMoutainMin)
                {
                    xMinMoutain = House2.transform.position.x;
                    isGetMoutainMin = true;
                }
            }
            if (transform.position.x >= frame)
            {
                if (!isGetHouseMax)
                {
                    xMaxHouse = House1.transform.position.x;
                    isGetHouseMax = true;
                }
                if (!isGetWallMax)
                {
                    xMaxWall = Wall.transform.position.x;
                    isGetWallMax = true;
                }
                if (!isGetCloudMax)
                {
                    xMaxCloud = Cloud.transform.position.x;
                    isGetCloudMax = true;
                }
                if (!isGetMoutainMax)
                {
                    xMaxMoutain = House2.transform.position.x;
                    isGetMoutainMax = true;
                }
            }
            // Clamping happens after the move, so the camera may step past the edge during the
            // frame but is pulled back before rendering.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -frame, frame), lowY, transform.position.z);
            House1.transform.position  = new Vector3(Mathf.Clamp(House1.transform.position.x, xMinHouse, xMaxHouse), House1.transform.position.y, House1.transform.position.z);
            House2.transform.position = new Vector3(Mathf.Clamp(House2.transform.position.x, xMinMoutain, xMaxMoutain), House2.transform.position.y, House2.transform.position.z);
            Wall.transform.position = new Vector3(Mathf.Clamp(Wall.transform.position.x, xMinWall, xMaxWall), Wall.transform.position.y, Wall.transform.position.z);
            Cloud.transform.position = new Vector3(Mathf.Clamp(Cloud.transform.position.x, xMinCloud, xMaxCloud), Cloud.transform.position.y, Cloud.transform.position.z);
        }
    }
    private float shakeAmount;
    private Vector3 oldPos;
    public void Shake(float amt, float length)
    {
        shakeAmount = amt;
        // DoShake fires every 0.01 seconds until StopShake cancels it after length seconds.
        InvokeRepeating("DoShake", 0, 0.01f);
        Invoke("StopShake", length);
    }
    void DoShake()
    {
        oldPos = transform.position;
        if (shakeAmount > 0)
        {
            Vector3 cPos = transform.position;
            // Random.value lies in 0 to 1, so each offset lies in -amt to amt; amt 0.2 with a
            // value of 0.75 gives 0.1.
            float offsetX = UnityEngine.Random.value * shakeAmount * 2 - shakeAmount;
            float offsetY = UnityEngine.Random.value * shakeAmount * 2 - shakeAmount;
            cPos.x += offsetX;
            cPos.y += offsetY;
            transform.position = cPos;
        }
    }
    void StopShake()
    {
        CancelInvoke("DoShake");
        transform.localPosition = Vector3.Lerp(transform.position, oldPos, Time.deltaTime);
    }
}
