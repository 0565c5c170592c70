/*
 * Drops an object from local y 8 at a random speed and, once it is 12.8 units from its start,
 * snaps it back so it falls again.
 */
using UnityEngine;

public class Skill5 : MonoBehaviour {

    private float speed ;
    private float ranTime;
    private Vector3 oldPos;
	void Start () 
	{
        // Delay 0 to 0.9 s and speed 5.0 to 9.9 units per second, since the int max is excluded.
        ranTime = Random.Range(0, 10) / 10f;
        speed = Random.Range(50, 100) / 10f;
        transform.localPosition = new Vector3(transform.localPosition.x,8,transform.localPosition.z);
        oldPos = transform.localPosition;
    }
	
	// Update is called once per frame
	void Update () 
	{
        Invoke("downMove", ranTime);
        
    }

    void downMove()
    {
        Debug.Log("Invoke");
        // A 12.8 unit fall from y 8 ends near y -4.8.
        if (Vector3.Distance(oldPos, transform.localPosition) < 12.8)
        {
            Debug.Log("Distance");
            transform.Translate(Vector3.down * speed * Time.deltaTime);
        }
        else
        {
            Debug.Log("else");
            transform.localPosition = oldPos;
        }
    }
}
