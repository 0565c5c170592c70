/*
 * Shows one shared weapon effect above a target. Callers reach it through the static instance, and
 * setEffWeapon moves the effect above a point and plays a named animation. A coroutine then parks
 * it at a fixed far-off spot after 0.31 seconds, which is also where Start puts it.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class EffManager : MonoBehaviour
{

    public static EffManager instance = null;

    public GameObject EffWepon;

    private Vector3 ROOMPOOL = new Vector3(99, 99, 99);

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

    // Use this for initialization
    void Start()
    {
        EffWepon.transform.position = ROOMPOOL;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setEffWeapon(string nameAnim, Vector3 vtPos)
    {
        // Lifts the effect by half its collider height plus the collider's vertical offset; for
        // example, height 2 and offset 0.5 give addY 1.5.
        float addY = EffWepon.GetComponent<BoxCollider2D>().size.y / 2 + EffWepon.GetComponent<BoxCollider2D>().offset.y;
        Vector3 vt = new Vector3(vtPos.x, vtPos.y + addY, vtPos.z);
        EffWepon.transform.position = vt;
        EffWepon.GetComponent<tk2dSpriteAnimator>().Play(nameAnim);

        StopAllCoroutines();
        StartCoroutine(this.pollingEff());
    }

    IEnumerator pollingEff()
    {
        yield return new WaitForSeconds(0.31f);
        EffWepon.transform.position = ROOMPOOL;
    }
}
