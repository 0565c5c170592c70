/*
 * Plain record of one enemy type's base values: id, name, hit points, speed and gold.
 */
using UnityEngine;

	public class InfoEnemy {
		public int id;
		public string name;
		public float hp;
		public float speed;
		public int gold;

		public InfoEnemy(int id, string name, float hp, float speed, int gold) {


			this.id = id;
			this.name = name;
			this.hp = hp;
			this.speed = speed;
			this.gold = gold;

		}
	}
