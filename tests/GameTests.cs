using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 to 6, 9, 10, 11 and 15, and the rules they rest on.
public class GameTests
{
    [Fact]
    public void LaunchLoadsTheDataFillsThePoolsAndShowsTheMenu()
    {
        using var play = new Play("{\"ints\":{\"KEYGOLD\":7,\"KEYBESTSCORE\":12}}");
        Assert.Equal(11, DataEnemys.listEnemys.Count);
        Assert.Single(DataMap1.listInfoStages);
        Transform pool = play.Host.Scene.Pool.transform;
        Assert.Equal(10, pool.Find("Gem").childCount);
        Assert.Equal(30, pool.Find("Gold").childCount);
        Assert.Equal(20, pool.Find("Pig").childCount);
        Assert.Equal(2, pool.Find("IronPig").childCount);
        Assert.False(Engine.Roots().Single(go => go.name == "GetDataFromDropbox").activeSelf);
        Assert.Equal("01-10-20-30-40-50-60", PlayerPrefs.GetString("KEYMYITEM"));
        Assert.Equal("10-20-30-40-50-60", PlayerPrefs.GetString("KEYUPGRADE"));
        Assert.Equal("11-20-30-40-50-60-70-80", PlayerPrefs.GetString("Mission On"));
        Assert.Equal("10-20-30-40-50-60-70-80", PlayerPrefs.GetString("Mission Rate"));
        string shown = play.Run("show");
        Assert.Contains("txtBestScoreMenuGame: BESTSCORE 12", shown);
        Assert.Contains("txtGold: 7", shown);
        Assert.Contains("menuMusic", shown);
    }
}
