/*
 * Record of one stage: its id, its name and the ordered list of waves parsed for it.
 */
using System.Collections.Generic;

	public class InfoStage{
		public int id;
		public string name;

		public List<InfoWave> listWaves;

		public InfoStage(int id, string name, List<InfoWave> listWaves){


			this.id = id;
			this.name = name;

			this.listWaves = listWaves;

		}

}
