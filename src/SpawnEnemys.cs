/*
 * Spawns the waves of a stage by taking inactive enemies out of pool containers under PoolAll,
 * each container named after an enemy type. spawnStage finds the stage by id and starts a chain of
 * coroutines: each wave waits its delaywave, then spawns its entries one at a time with delayspawn
 * between them, and isEndSpawn turns true after the last wave. Each enemy is placed at a spawn
 * point found by index, moved under allEnemy, turned to face the right way and loaded with scaled
 * stats. Start resets the static fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnEnemys : MonoBehaviour
{

    public static SpawnEnemys instance;
    public static int idStage;
    public static float zPosEnemy;
    /// <summary>
    /// The spawn points are this object's children, gathered once at Start; each is named with its
    /// index as text.
    /// </summary>
    private List<Transform> lstIndexPos = new List<Transform>();
    public GameObject allEnemy;
    public Transform PoolAll;

    public static bool isSpawn = false;
    public bool isEndSpawn = false;

    void Awake()
    {
        Makeinstance();
    }

    void Makeinstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        LoadIndexPos();
        isSpawn = false;
        zPosEnemy = 0;
        idStage = 1;
    }

    void Update()
    {
    }

    void LoadIndexPos()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            lstIndexPos.Add(transform.GetChild(i));
        }
    }

    /// <summary>
    /// Linear search by name, so index 3 matches the child named "3"; when nothing matches, the
    /// result is Vector3.zero and the enemy appears at the origin.
    /// </summary>
    public Vector3 getPosSpawn(int indexPos)
    {
        for (int i = 0; i < lstIndexPos.Count; i++)
        {
            if (lstIndexPos[i].name == indexPos.ToString())
            {
                return lstIndexPos[i].position;
            }
        }
        return Vector3.zero;
    }

    public void spawnStage(int idStage)
    {
        InfoStage infoStage = null;
        // Takes the first stage with a matching id; if none matches, it logs a message and spawns
        // nothing.
        for (int i = 0; i < DataMap1.listInfoStages.Count; i++)
        {
            if (DataMap1.listInfoStages[i].id == idStage)
            {
                infoStage = DataMap1.listInfoStages[i];
                break;
            }
        }
        if (infoStage != null)
        {
            StartCoroutine(startSpawn(infoStage));
        }
        else
        {
            Debug.Log("null stage");
        }

    }
    IEnumerator startSpawn(InfoStage infoStageNow)
    {
        isEndSpawn = false;
        // Waiting on the nested coroutine makes isEndSpawn turn true only after every wave has
        // finished.
        yield return StartCoroutine(spawnWave(infoStageNow.listWaves));
        isEndSpawn = true;
    }
    IEnumerator spawnWave(List<InfoWave> listInfoWave)
    {
        for (int i = 0; i < listInfoWave.Count; i++)
        {
            yield return new WaitForSeconds(listInfoWave[i].delaywave);
            yield return StartCoroutine(spawnEnemyInWave(listInfoWave[i].listEnemyInWave, listInfoWave[i].delayspawn, DataEnemys.listEnemys));
        }
    }

    IEnumerator spawnEnemyInWave(List<InfoEnemyInWave> listInfoEnemyInWave, float delayspawn, List<InfoEnemy> listEnemy)
    {
        // The end-of-game check runs only when a wave begins, so a wave that is already spawning
        // runs to its end.
        if (!GameManager.instance.isEndGame)
        {
            for (int i = 0; i < listInfoEnemyInWave.Count; i++)
            {
                int ranAmount;
                // Ids 6 and above spawn exactly the listed amount. Other ids add -1, 0 or +1,
                // since Random.Range(-1, 2) on integers excludes 2, so an amount of 3 becomes 2 to
                // 4.
                if (listInfoEnemyInWave[i].idE >= 6)
                {
                    ranAmount = listInfoEnemyInWave[i].amount;
                }
                else
                {
                    ranAmount = Random.Range(-1, 2) + listInfoEnemyInWave[i].amount; //random + or - amount
                }

                for (int j = 0; j < ranAmount; j++)
                {
                    foreach (InfoEnemy infoE in listEnemy)
                    {
                        if (infoE.id == listInfoEnemyInWave[i].idE)
                        {
                            // Depth steps by 0.01 per spawn and wraps back to 0 once it reaches 1,
                            // staggering the enemies' depth. It advances even when the pool turns
                            // out to be empty.
                            if (zPosEnemy >= 1f)
                            {
                                zPosEnemy = 0f;
                            }
                            else
                            {
                                zPosEnemy += 0.01f;
                            }

                            // Transform.Find returns null when no container has this name, so a
                            // container must exist for every enemy type. If the container is
                            // empty, the enemy is skipped, but the spawn delay still passes.
                            if (PoolAll.Find(infoE.name).childCount > 0)
                            {
                                GameObject currentEnemy = PoolAll.Find(infoE.name).GetChild(0).gameObject;
                                currentEnemy.SetActive(true);
                                // The position is set before the parent changes, and assigning
                                // transform.parent keeps the world position; the z value is then
                                // replaced.
                                currentEnemy.transform.position = getPosSpawn(listInfoEnemyInWave[i].indexPosition);
                                currentEnemy.transform.parent = allEnemy.transform;
                                currentEnemy.transform.position = new Vector3(currentEnemy.transform.position.x, currentEnemy.transform.position.y, zPosEnemy);
                                currentEnemy.GetComponent<EnemyController>().Facing();
                                int level = listInfoEnemyInWave[i].level;
                                float _scaleHp = listInfoEnemyInWave[i].scaleHp;
                                float _scaleSpeed = listInfoEnemyInWave[i].scaleSpeed;
                                // fra ranges from -0.2 to 0.2 in steps of 0.1. For example, speed
                                // 1.5, scale 1.2 and fra 0.1 give speed 1.9 and a clip rate of
                                // 10.2.
                                float fra = Random.Range(-2, 3) / 10f;
                                float _speed = (infoE.speed * _scaleSpeed) + fra;

                                float _hp = infoE.hp * _scaleHp;
                                float clipFPS = fra * 2 + 10f;
                                currentEnemy.GetComponent<EnemyController>().LoadInfoEnemys(infoE.id, infoE.name, _hp, _speed, infoE.gold, level, _scaleHp, _scaleSpeed, clipFPS);

                                // isSpawn is static and, apart from the reset in Start, is only
                                // ever set to true.
                                isSpawn = true;
                                break;
                            }

                        }
                    }
                    yield return new WaitForSeconds(delayspawn);
                }
            }
        }
    }




}
