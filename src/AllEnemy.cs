/*
 * Keeps a static reference to the first AllEnemy that wakes, so that other code can call
 * DeleteAllEnemyNow, whose body is empty.
 */
using DG.Tweening;
using UnityEngine;

public class AllEnemy : MonoBehaviour
{

    public static AllEnemy instance = null;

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

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DeleteAllEnemyNow()
    {

    }
}
