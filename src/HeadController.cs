/*
 * Watches the collider on the player's head. An "enemy" touching it kills the player unless the
 * player is already dead or GamePlayManager.isContinues is set. charDie plays the death effects
 * and then hands off to PlayerController.PlayerDie, and RestartHead sets the head back to its
 * living animation. Both clip names are the item in use plus "_die" or "_live".
 */
using UnityEngine;

public class HeadController : MonoBehaviour
{
    public static HeadController instance = null;
    public GameObject Head;
    private CircleCollider2D cir2D;
    private tk2dSpriteAnimator anim;
    public static bool isCollWeapon;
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
        cir2D = GetComponent<CircleCollider2D>();
    }
    void Update()
    {
    }

    /// <summary>
    /// Turns the head collider on or off, so enemy contact is ignored while it is off; cir2D is
    /// only available after Start has cached it.
    /// </summary>
    public void SetCollHead(bool isSet)
    {
        cir2D.enabled = isSet;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "enemy")
        {
            if (!PlayerController.instance.isPlayerDie && !GamePlayManager.isContinues)
            {
                charDie();
            }
        }
    }

    public void charDie()
    {
        // Repeat calls do nothing because of this check; isPlayerDie is set before PlayerDie runs.
        if (!PlayerController.instance.isPlayerDie)
        {
            AudioManager.instance.SlowMusicOnGame(false);
            AudioEffect.instance.playSoundPlayerColl();
            AudioEffect.instance.playSoundPlayerDie();

            GamePlayManager.instance.btnPause.SetActive(false);
            PlayerController.instance.isPlayerDie = true;
            Head.GetComponent<tk2dSpriteAnimator>().Play(GameManager.instance.getUsingItem() + "_die");

            CameraManager.instance.Shake(0.1f, 0.2f);

            PlayerController.instance.PlayerDie();
        }
    }

    public void RestartHead()
    {
        Head.GetComponent<tk2dSpriteAnimator>().Play(GameManager.instance.getUsingItem() + "_live");
    }
}
