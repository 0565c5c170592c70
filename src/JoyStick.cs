/*
 * Turns a sideways drag into player movement, but only while isExacPos is set. Between JoyDown and
 * JoyUp the knob follows the pointer's x inside a band tied to the camera. The knob's offset from
 * its resting point sets PlayerController's direction flags and speedTouch. On release the knob
 * snaps back to a rest point that moves with the camera.
 */
using UnityEngine;

public class JoyStick : MonoBehaviour
{

    public static JoyStick instance;
    public tk2dCamera cam;
    public Vector3 oldPosJoy;
    public bool isExacPos;
    private bool isJoyDown;

    void Awake()
    {
        MakeInstance();
    }

    void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
    }
    void Update()
    {
        if (isExacPos)
        {
            if (isJoyDown)
            {
                // The pointer is converted through the tk2d camera, and y and z are kept, so only
                // x follows the pointer.
                Vector3 posMouse = cam.ScreenCamera.ScreenToWorldPoint(Input.mousePosition);
                posMouse.z = transform.position.z;
                posMouse.y = transform.position.y;
                transform.position = posMouse;

                // Keeps the knob between 0.8 and 6.4 units to the right of the camera's x.
                transform.position = new Vector3(Mathf.Clamp(transform.position.x, 0.8f + cam.transform.position.x, 6.4f + cam.transform.position.x), transform.position.y, transform.position.z);

                // Both positions are taken relative to the camera. For example, a rest x of 3.6
                // with the camera at 10 and the knob at 12.6 gives 1, which moves the player left
                // with speedTouch 0.5.
                float direc = oldPosJoy.x + cam.transform.position.x - transform.position.x;

                if (direc < 0)
                {
                    PlayerController.instance.isMoveLeft = false;
                    PlayerController.instance.isMoveRight = true;
                }
                else if (direc > 0)
                {
                    PlayerController.instance.isMoveLeft = true;
                    PlayerController.instance.isMoveRight = false;
                }
                else
                {
                    PlayerController.instance.isMoveLeft = false;
                    PlayerController.instance.isMoveRight = false;
                }
                PlayerController.speedTouch = Mathf.Abs(direc) / 2;
            }
            else
            {
                // oldPosJoy is stored relative to the camera, so the rest point follows the camera
                // as it scrolls.
                transform.position = oldPosJoy + new Vector3(cam.transform.position.x, 0, 0);
            }
        }
    }

    public void JoyDown()
    {
        isJoyDown = true;
    }
    public void JoyUp()
    {
        isJoyDown = false;
    }
}
