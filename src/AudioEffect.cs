/*
 * Plays one-shot sound effects through one shared AudioSource, which other scripts reach through
 * the static instance set in Awake. Each play method fires its own clip assigned in the inspector
 * with PlayOneShot, so calls that overlap layer their sounds instead of cutting each other off.
 * playSoundEnemy differs: it loads an enemy clip from Resources by name at the moment it is
 * called.
 */
using UnityEngine;

public class AudioEffect : MonoBehaviour
{
    public static AudioEffect instance;

    public AudioSource audioSource;

    public AudioClip endGameClip, PlayerDie, PlayerJump, PlayerColl, PlayerBlast, PlayerAttack, goldClip, PauseClick, eatSkill, Snow, PhanThan, skillDie;

    public AudioClip selectSound;
    public AudioClip buySound;
    public AudioClip notGoldSound;

    /// <summary>
    /// Only the first AudioEffect to wake becomes the instance; any later one keeps running, but
    /// callers going through instance never reach it.
    /// </summary>
    void Awake()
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
    }

    public void playSoundEndGame()
    {
        audioSource.PlayOneShot(endGameClip);
    }
    public void playSoundPlayerColl()
    {
        audioSource.PlayOneShot(PlayerColl);
    }
    public void playSoundPlayerDie()
    {
        audioSource.PlayOneShot(PlayerDie);
    }
    public void playSoundPlayerJump()
    {
        audioSource.PlayOneShot(PlayerJump);
    }
    public void playSoundPlayerBlast()
    {
        audioSource.PlayOneShot(PlayerBlast);
    }
    public void playSoundPlayerAttack()
    {
        audioSource.PlayOneShot(PlayerAttack);
    }
    public void playSoundGold()
    {
        audioSource.PlayOneShot(goldClip);
    }
    public void playSoundPause()
    {
        audioSource.PlayOneShot(PauseClick);
    }
    public void playSoundEatSkill()
    {
        audioSource.PlayOneShot(eatSkill);
    }
    public void playSoundSkillSnow()
    {
        audioSource.PlayOneShot(Snow);
    }
    public void playSoundSkillPhanThan()
    {
        audioSource.PlayOneShot(PhanThan);
    }
    public void playSoundSkillDie()
    {
        audioSource.PlayOneShot(skillDie);
    }

    public void ButtonSelectSound()
    {
        audioSource.PlayOneShot(selectSound);
    }
    public void ButtonBuySound()
    {
        audioSource.PlayOneShot(buySound);
    }
    public void ButtonNotGoldSound()
    {
        audioSource.PlayOneShot(notGoldSound);
    }
    /// <summary>
    /// The caller supplies the clip name: enemies pass their object name plus "_hit" or "_die", and
    /// IronPig passes its name plus "_throw".
    /// </summary>
    public void playSoundEnemy(string nameClip)
    {
        // The clip is loaded again on every call; when no asset matches the path, Resources.Load
        // gives null and that null is passed on to PlayOneShot as it is.
        AudioClip clip = Resources.Load("Audios/sfx/Enemy/" + nameClip) as AudioClip;
        audioSource.PlayOneShot(clip);
    }
}
