/*
 * While alive, the enemy fades in and out without end: alpha drops 0.01 per frame to 0, stays
 * there for one second, then rises 0.01 per frame back to 1, and the cycle repeats. Each fade
 * lasts 100 frames, so its length depends on frame rate. Setting isRun also lets EnemyController
 * move the enemy from its first frame.
 */
using UnityEngine;

public class Vampire : MonoBehaviour
{
    private EnemyController Ec;
    private Rigidbody2D rb;
    private tk2dSprite tkSpr;

    private float countTimeHide;
    private bool isHide = true;
    private float fColor = 1f;
    void Start()
    {
        Ec = GetComponent<EnemyController>();
        rb = GetComponent<Rigidbody2D>();
        tkSpr = GetComponent<tk2dSprite>();
        Ec.isRun = true;
    }
    void Update()
    {
        if (Ec.isEDie)
        {
            return;
        }
        setColor();
    }

    void setColor()
    {
        if (isHide)
        {
            if (fColor > 0)
            {
                fColor -= 0.01f;
                // The timer is reloaded on every fading frame, so the hidden pause always starts
                // from a full second.
                countTimeHide = 1;
            }
            else
            {
                // Repeated float steps rarely land exactly on 0, so alpha is clamped once it goes
                // past.
                fColor = 0;
                if (HideWait() > 0)
                {
                    return;
                }
                else
                {
                    isHide = false;
                }
            }
        }
        else
        {
            if (fColor < 1f)
            {
                fColor += 0.01f;
            }
            else
            {
                fColor = 1f;
                isHide = true;
            }
        }
        tkSpr.color = new Color(1f, 1f, 1f, fColor);
    }

    /// <summary>
    /// Counts down by frame time and returns what is left; the first frame at which it reaches zero
    /// or less ends the hidden phase.
    /// </summary>
    float HideWait()
    {
        if (countTimeHide > 0)
        {
            countTimeHide -= Time.deltaTime;
        }

        return countTimeHide;
    }
}
