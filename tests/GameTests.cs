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

public class PlayTests
{
    [Fact]
    public void TapToPlaySpawnsStageOneAndSlidesTheControlsIn()
    {
        using var play = new Play();
        play.Run("tap TapToPlayClick");
        Assert.True(play.Until(() => play.Enemies.Length > 0, 60));
        EnemyController first = play.Enemies[0];
        Assert.Equal("Pig", first.name);
        Assert.Equal(new Vector3(1, 4, first.transform.position.z), first.transform.position);
        Assert.Equal(10, first.hp);
        Assert.InRange(first.speed, 1.29f, 1.71f);
        play.Run("wait 60");
        Assert.True(GameManager.instance.isStartGame);
        Assert.False(play.Host.Scene.Missions.activeInHierarchy);
        Assert.True(play.Host.Scene.Buttons["MoveLeft"].transform.parent.localPosition.y >= 0);
        Assert.False(AudioManager.instance.audioMenu.GetComponent<AudioSource>().isPlaying);
        Assert.True(AudioManager.instance.audioOnGame.GetComponent<AudioSource>().isPlaying);
        Assert.True(play.Until(() => play.Enemies.Any(e => e.name == "Alpaca"), 200));
    }

    [Fact]
    public void KeysButtonsAndJoystickMoveAndTiltTheHeroAndTheCameraFollows()
    {
        using var play = new Play();
        play.Run("tap TapToPlayClick", "wait 10");
        Transform body = PlayerController.instance.Body.transform;
        Transform camera = CameraManager.instance.transform, wall = CameraManager.instance.Wall;
        float x = play.Hero.position.x, wallX = wall.position.x;
        play.Run("key D down", "wait 20");
        Assert.True(play.Hero.position.x > x + 0.5f);
        Assert.Equal(345, body.eulerAngles.z, 0);
        play.Run("key D up", "key A down", "wait 60");
        Assert.True(play.Hero.position.x < x - 1);
        Assert.Equal(15, body.eulerAngles.z, 0);
        Assert.True(camera.position.x < -0.5f);
        Assert.InRange(wall.position.x, camera.position.x + 3.6f, wallX - 0.05f);
        play.Run("key A up", "wait 1");
        Assert.Equal(0, body.eulerAngles.z, 0);
        x = play.Hero.position.x;
        play.Run("down MoveRight", "wait 20");
        Assert.True(play.Hero.position.x > x + 0.5f);
        play.Run("up MoveRight", "wait 1");
        x = play.Hero.position.x;
        play.Run("point 100 100", "down JoyStick", "wait 20");
        Assert.True(PlayerController.instance.isMoveLeft);
        Assert.True(play.Hero.position.x < x - 0.5f);
        play.Run("up JoyStick", "wait 1");
        Assert.False(PlayerController.instance.isMoveLeft);
    }

    [Fact]
    public void TheWeaponHitsThenKillsAnEnemyAndTheHeroBouncesOffIt()
    {
        using var play = new Play();
        play.Run("tap TapToPlayClick", "wait 2");
        EnemyController alpaca = play.Spawn("Alpaca", new Vector3(play.Hero.position.x, 1.5f, 0));
        var anim = alpaca.GetComponent<tk2dSpriteAnimator>();
        Assert.True(play.Until(() => alpaca.hp < 20, 200));
        Assert.Equal(10, alpaca.hp);
        Assert.Equal("die", anim.CurrentClip.name);
        Assert.True(PlayerController.instance.isJumpUp);
        Assert.Equal("enemy_hit", EffManager.instance.EffWepon.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        play.Run("wait 11");
        Assert.Equal("move", anim.CurrentClip.name);
        Assert.Equal(0, GameManager.instance.iScore);

        alpaca.transform.position = new Vector3(play.Hero.position.x, 1.5f, 0);
        Assert.True(play.Until(() => alpaca.isEDie, 400));
        Assert.Equal(2, GameManager.instance.iScore);
        Assert.Equal("2", play.Text("txtScoreOnGame"));
        Assert.Equal(3, PoolAll.instance.ROOM_GOLD_SHOW.childCount);
        Assert.Equal(-1, (alpaca.transform.rotation * Vector3.up).y, 3);
        Assert.True(play.Until(() => alpaca.transform.parent.name == "Alpaca", 200));
        Assert.False(alpaca.gameObject.activeSelf);
    }

    [Fact]
    public void TheWeaponCollectsGoldAndGemsAndGoldLeftLyingGoesBack()
    {
        using var play = new Play();
        play.Run("wait 2");
        Transform shown = PoolAll.instance.ROOM_GOLD_SHOW;
        PoolAll.instance.SpawnGold(1, new Vector3(-4, 3, 0), 1);
        Transform lying = shown.GetChild(0);
        var body = lying.GetComponent<Rigidbody2D>();
        Assert.True(play.Until(() => body.velocity.y < 0, 100));
        Assert.True(play.Until(() => body.velocity.y > 0, 100));

        PoolAll.instance.SpawnGold(3, new Vector3(play.Hero.position.x, 3, 0), 11);
        Assert.Equal(4, shown.childCount);
        foreach (Transform gold in shown) if (gold != lying) gold.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 3);
        Assert.True(play.Until(() => shown.childCount == 1, 400));
        Assert.Equal(12, PlayerPrefs.GetInt("KEYGOLD"));
        Assert.Equal("12", play.Text("txtGold"));
        Assert.Contains("goldClip", play.Run("show"));

        play.Run("wait 100");
        Assert.Equal(shown, lying.parent);
        Assert.True(play.Until(() => lying.parent.name == "Gold", 400));
        Assert.False(lying.gameObject.activeSelf);
    }
}
