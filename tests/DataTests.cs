/*
 * Checks that the bundled enemy, stage and text tables load. The lists are cleared first, so each
 * loader fills them afresh. Then enemy ids 1 to 11 must map to fixed names, and every wave of
 * stage 1 must hold enemies.
 */
using System.Linq;
using Xunit;

public class DataTests
{
    [Fact]
    public void TheBundledTablesLoadThroughResources()
    {
        DataEnemys.listEnemys.Clear();
        DataMap1.listInfoStages.Clear();
        DataText.listInfoText.Clear();

        DataEnemys.getJsonDataEnemys();
        DataMap1.getJsonDataStages();
        DataText.getJsonDataText();

        string[] kinds = { "Pig", "Alpaca", "Buffalow", "Chick", "Cow", "Bee", "Bird", "Crow", "Owl", "Vampire", "IronPig" };
        for (int id = 1; id <= 11; id++)
            Assert.Equal(kinds[id - 1], DataEnemys.listEnemys.Single(e => e.id == id).name);
        InfoStage stage = DataMap1.listInfoStages.Single(s => s.id == 1);
        Assert.True(stage.listWaves.Count >= 3);
        Assert.All(stage.listWaves, w => Assert.NotEmpty(w.listEnemyInWave));
        // Every enemy id from 1 to 11 must appear in some wave of stage 1; Distinct and OrderBy
        // make the comparison ignore repeats and order.
        Assert.Equal(Enumerable.Range(1, 11), stage.listWaves.SelectMany(w => w.listEnemyInWave).Select(e => e.idE).Distinct().OrderBy(i => i));
        Assert.Equal("Missions", DataText.listInfoText.Single().s5);
    }
}
