/*
 * Lets this enemy move from its first frame by setting isRun, instead of waiting for ground
 * contact.
 */
using UnityEngine;

public class Owl : MonoBehaviour
{

    private EnemyController Ec;
    void Start()
    {
        Ec = GetComponent<EnemyController>();
        Ec.isRun = true;
    }
}
