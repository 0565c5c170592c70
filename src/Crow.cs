/*
 * Flies an enemy toward the player by turning it gradually and moving it along its own axis. It
 * saves EnemyController's speed for its own use and zeroes it.
 */
using UnityEngine;
public class Crow : MonoBehaviour {
    EnemyController Ec;
    Rigidbody2D rb;
    public float turn;
    float speedCrow;

    // Use this for initialization
    void Start () {
        Ec=GetComponent<EnemyController>();
        rb=GetComponent<Rigidbody2D>();
        Ec.isRun=true;
        speedCrow=Ec.speed;
        Ec.speed=0f;
        turn = 2;
    }
	void Update () {
        if (!Ec.isEDie)
        {
            AI();
        }

    }

    void AI()
    {
       
        Vector3 diff = transform.position - PlayerController.instance.transform.position;
        Quaternion desiredrot = Quaternion.LookRotation(new Vector3(diff.y, -diff.x, diff.z), Vector3.forward);
        transform.rotation = Quaternion.Slerp(transform.rotation, desiredrot, turn * Time.deltaTime);
  
		transform.rotation = Quaternion.Euler (0, 0, transform.eulerAngles.z);
        transform.Translate( -speedCrow * Time.deltaTime, 0, 0);
        // For a pure z rotation, z is the sine of half the angle, so the sprite flips vertically
        // when the heading is between 60 and 300 degrees.
        if (transform.rotation.z <= -0.5 || transform.rotation.z >= 0.5)
        {
            transform.localScale = new Vector3(1, -1, 1);
        }
        else {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
