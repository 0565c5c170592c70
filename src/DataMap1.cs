/*
 * Parses the stage layout JSON into the static listInfoStages, where each stage holds its waves
 * and each wave holds its enemy entries. getJsonDataStages reads the bundled text and hands it to
 * loadDataFromJson. The remote loader also calls loadDataFromJson directly with downloaded text.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class DataMap1 {
	


	/// <summary>
	/// Shared by all callers. loadDataFromJson only appends, so each parse adds its stages after
	/// any stages already held.
	/// </summary>
	public static List<InfoStage> listInfoStages = new List<InfoStage>();

	public static void getJsonDataStages()
	{
		// Resources.Load returns null when the asset is absent, so reading .text would then throw.
		string jsonString = (Resources.Load( "Data/InfoMap" ) as TextAsset).text;

		loadDataFromJson (jsonString);
	}

	public static void loadDataFromJson(string strData)
	{
		JSONNode N = JSON.Parse(strData);

		JSONArray listStages = N["Stages"].AsArray;

		for (int i = 0; i < listStages.Count; i++) {

			int idS = listStages[i]["id"].AsInt;
			string name = listStages[i]["name"];

			JSONArray listWaves = listStages[i]["waves"].AsArray;

			List<InfoWave> listInfoWaves = new List<InfoWave> ();


			// The nested loops follow the JSON shape Stages[i].waves[j].listEnemys[ii], and each
			// level is built bottom-up before it is added to its parent.
			for (int j = 0; j < listWaves.Count; j++) {
				//foreach inside in lists waves in stage

				float delayWave = listWaves[j]["delayWave"].AsFloat;
				float delaySpawn = listWaves[j]["delaySpawn"].AsFloat;

				JSONArray listInfoEnemys = listWaves[j]["listEnemys"].AsArray;

				List<InfoEnemyInWave> listInfoEnemyInWave = new List<InfoEnemyInWave> ();

				for (int ii = 0; ii < listInfoEnemys.Count; ii++) {
					//foreach inside in list enemy in waves in stage

					int idE = listInfoEnemys [ii]["idE"].AsInt;
					int amount = listInfoEnemys [ii]["amount"].AsInt;
					int indexPosition = listInfoEnemys [ii]["indexPosition"].AsInt;

					int level = listInfoEnemys [ii]["level"].AsInt;
					float scaleHp = listInfoEnemys [ii]["scaleHp"].AsFloat;
					float scaleSpeed = listInfoEnemys [ii]["scaleSpeed"].AsFloat;

					InfoEnemyInWave infoEnemy = new InfoEnemyInWave (idE, amount, indexPosition, level , scaleHp, scaleSpeed);
					listInfoEnemyInWave.Add (infoEnemy);
				}

				InfoWave infoWave = new InfoWave (delayWave, delaySpawn, listInfoEnemyInWave);
				listInfoWaves.Add (infoWave);
			
			}

			InfoStage infoStage = new InfoStage (idS, name, listInfoWaves);
			listInfoStages.Add (infoStage);
		}


	}




}
