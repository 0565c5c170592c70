/*
 * Reads enemy stats from a bundled text resource and appends one InfoEnemy per entry to a shared
 * static list.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
public class DataEnemys 
{
    /// <summary>
    /// The list is never cleared, so each load appends another full copy of the entries.
    /// </summary>
    public static List<InfoEnemy> listEnemys = new List<InfoEnemy>();
    public static void getJsonDataEnemys()
    {
        // Loads Resources/Data/EnemyBase as a TextAsset and passes its text on for parsing.
        string strData = (Resources.Load("Data/EnemyBase") as TextAsset).text;
        loadInfoJonData(strData);
    }
    public static void loadInfoJonData(string strData)
    {
        JSONNode node = JSON.Parse(strData);

        // Expects a root object whose Enemys key holds an array; each entry supplies id, name, hp,
        // speed and gold.
        JSONArray arrNodes = node["Enemys"].AsArray;

        for (int i = 0; i < arrNodes.Count; i++)
        {
            // lay id
            int id = arrNodes[i]["id"].AsInt;
            // lay name
            string name = arrNodes[i]["name"];
            // lay hp
            float hp = arrNodes[i]["hp"].AsFloat;
            // lay speed
            float speed = arrNodes[i]["speed"].AsFloat;
            // lay gold
            int gold = arrNodes[i]["gold"].AsInt;
            InfoEnemy enemy = new InfoEnemy(id, name, hp, speed, gold);
            listEnemys.Add(enemy);
        }
    }
}
