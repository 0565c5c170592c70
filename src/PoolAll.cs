/*
 * Spawns pickups from pooled objects: each coin is the first child of the gold pool, which is
 * activated, placed, launched with a random velocity and then moved under ROOM_GOLD_SHOW.
 * Reparenting removes it from the pool, so the next GetChild(0) returns a fresh object. For id 11,
 * every third coin is replaced by a gem taken from the gem pool.
 */
using UnityEngine;

public class PoolAll : MonoBehaviour {

	public static PoolAll instance;
	public Transform ROOM_GOLD_POOL;
	public Transform ROOM_GEM_POOL;
	public Transform ROOM_GOLD_SHOW;
	public Vector3 vtROOMPOOL = new Vector3(99, 99, 99);
	private float bounceGold;
	private int MaxGold = 30;
	// Use this for initialization
	void Awake () 
	{
		if (instance == null) {
			instance = this;
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SpawnGold(int numGold, Vector3 vtGold, int id)
	{
		float Zstart = vtGold.z;
		// Nothing spawns unless the pool holds at least numGold coins.
		if(ROOM_GOLD_POOL.childCount >= numGold)
		{
			for (int j = 0; j <numGold ; j++)
			{
				// Each pickup sits 0.1 further in z so they stack in order.
				Zstart += 0.1f;
				ROOM_GOLD_POOL.GetChild(0).gameObject.SetActive (true);
				ROOM_GOLD_POOL.GetChild(0).position = new Vector3(vtGold.x, vtGold.y, Zstart);
				ROOM_GOLD_POOL.GetChild(0).GetComponent<Gold>().CombackPool();
				
				Vector3 vtRanGold;
				if(id == 11)
				{
					bounceGold = 5;
					// Random.Range with ints excludes the max: x is -0.5 to 0.545 and y is 1.0 to
					// 1.19, scaled by 5 ± 1.
					vtRanGold = new Vector3(Random.Range(-100, 110)/200f, Random.Range(100, 120)/100f, 0);
					// On j = 0, 3, 6, … a gem flies instead; the coin is deactivated but stays in
					// the pool, so the next iteration reuses it.
					if(j % 3 == 0)
					{
						ROOM_GEM_POOL.GetChild(0).gameObject.SetActive(true);
						ROOM_GEM_POOL.GetChild(0).position = new Vector3(vtGold.x, vtGold.y, Zstart + 0.01f);
						ROOM_GEM_POOL.GetChild(0).GetComponent<Gold>().CombackPool();
						ROOM_GEM_POOL.GetChild(0).GetComponent<Rigidbody2D>().velocity = vtRanGold * (bounceGold + Random.Range(-100, 101) / 100f);
						
						ROOM_GEM_POOL.GetChild(0).parent = ROOM_GOLD_SHOW;
						ROOM_GOLD_POOL.GetChild(0).gameObject.SetActive(false);
					}else
					{
						ROOM_GOLD_POOL.GetChild(0).GetComponent<Rigidbody2D>().velocity = vtRanGold * (bounceGold + Random.Range(-100, 101) / 100f);
						ROOM_GOLD_POOL.GetChild(0).parent = ROOM_GOLD_SHOW;
					}
					
				}else
				{
					bounceGold = 3;
					// Other ids get a narrower spread: x is -0.25 to 0.5, scaled by 3 ± 1.
					vtRanGold = new Vector3(Random.Range(-5, 11)/20f, Random.Range(100, 120)/100f , 0);
					ROOM_GOLD_POOL.GetChild(0).GetComponent<Rigidbody2D>().velocity = vtRanGold * (bounceGold + Random.Range(-100, 101) / 100f);
					ROOM_GOLD_POOL.GetChild(0).parent = ROOM_GOLD_SHOW;
				}

				
			}
			
		}
	}
	
}
