/*
 * Record of one wave: two delay values read from delayWave and delaySpawn, plus the enemy entries
 * listed for that wave.
 */
using System.Collections.Generic;

	public class InfoWave{


		public float delaywave;
		public float delayspawn;

		public List<InfoEnemyInWave> listEnemyInWave;

	public InfoWave(float delaywave, float delayspawn, List<InfoEnemyInWave> listEnemyInWave){


			this.delaywave = delaywave;
			this.delayspawn = delayspawn;
		this.listEnemyInWave = listEnemyInWave;


		}

	}
