/*
 * Parses the bundled text-content JSON into the static listInfoText, one infoTextConten record per
 * entry of the listcontent array.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class DataText {
	
	/// <summary>
	/// Filled by loadDataFromJson, which appends without clearing.
	/// </summary>
	public static List<infoTextConten> listInfoText = new List<infoTextConten>();
	public static void getJsonDataText()
	{
		string jsonString = (Resources.Load( "Data/contenText" ) as TextAsset).text;
		loadDataFromJson (jsonString);
	}

	public static void loadDataFromJson(string strData)
	{
		JSONNode N = JSON.Parse(strData);

		JSONArray listContenText = N["listcontent"].AsArray;

		// Entries keep their JSON order, and the id is stored as a field rather than used as a
		// list index.
		for (int i = 0; i < listContenText.Count; i++) {

			int id = listContenText[i]["id"].AsInt;
			string s0 = listContenText[i]["s0"];
			string s1 = listContenText[i]["s1"];
			string s2 = listContenText[i]["s2"];
			string s3 = listContenText[i]["s3"];
			string s4 = listContenText[i]["s4"];
			string s5 = listContenText[i]["s5"];


			infoTextConten infotext = new infoTextConten (id, s0, s1, s2, s3, s4, s5);

			listInfoText.Add (infotext);
		}


	}





}
