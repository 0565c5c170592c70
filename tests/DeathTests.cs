/*
 * Checks how the hero dies and what follows by driving the game through Play, whose Run takes
 * scripted commands such as tap, key and wait and returns the text printed meanwhile. A Play can
 * be seeded with PlayerPrefs as a JSON object of ints and strings, the shape the PlayerPrefs store
 * saves. Checks read the game's singletons between Run calls, so the order of steps fixes the
 * frame at which each assertion must hold.
 */
using UnityEngine;
using Xunit;

// Death, continuing and the ads, and the rules they rest on.
public class DeathTests
{
    [Fact]
    public void AnEnemyAtTheRisingHeadKillsTheHeroAndTheEndPanelComesIn()
    {
        // Best score starts at 3, so the score of 4 set below beats it and must be saved.
        using var play = new Play("{\"ints\":{\"KEYBESTSCORE\":3}}");
        play.Run("tap TapToPlayClick", "wait 20");
        GameManager.instance.iScore = 4;
        play.MeetHeadRising();
        // The head animator switches to 0_die at once, before any further frame runs.
        Assert.Equal("0_die", PlayerController.instance.HEAD.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        play.Run("wait 1");
        Assert.NotEqual(CameraManager.instance.lowY, CameraManager.instance.transform.position.y);
        // Until returns whether its condition came true within the given limit. Here the game
        // music must stop, and then the hero must lie at 270 degrees.
        Assert.True(play.Until(() => !AudioManager.instance.audioOnGame.GetComponent<AudioSource>().isPlaying, 15));
        Assert.True(play.Until(() => play.Hero.eulerAngles.z == 270, 40));
        string printed = play.Run("wait 300", "show");
        Assert.Contains("StartApp: ad shown", printed);
        Assert.Contains("endGameClip", printed);
        Assert.DoesNotContain("endGameClip x", printed);
        // After 300 more frames the hero is back at y 1.5 and the end panel sits at local y 0.
        Assert.Equal(1.5f, play.Hero.position.y, 3);
        Assert.Equal(0, GamePlayManager.instance.UiPanelEndGame.transform.localPosition.y);
        Assert.Equal("4", play.Text("txtScoreEndGame"));
        Assert.Equal("BESTSCORE 4", play.Text("txtBestScoreEndGame"));
        Assert.Equal(4, PlayerPrefs.GetInt("KEYBESTSCORE"));
    }

    [Fact]
    public void ABulletThrownByIronPigKillsTheHero()
    {
        using var play = new Play();
        play.Run("tap TapToPlayClick");
        // The pig stands one unit right of the hero at y 1.5; its second child holds a BulletPig.
        EnemyController ironPig = play.Spawn("IronPig", new Vector3(play.Hero.position.x + 1, 1.5f, 0));
        Assert.True(play.Until(() => PlayerController.instance.isPlayerDie, 200));
        Assert.NotNull(ironPig.transform.GetChild(1).GetComponent<BulletPig>());
    }

    [Fact]
    public void ContinueWithGoldOrARewardedAdPutsTheHeroBackAndTheRunGoesOn()
    {
        // 250 gold falls to 50 after one gold continue, so a continue costs 200.
        using var play = new Play("{\"ints\":{\"KEYGOLD\":250}}");
        Vector3 start = play.Hero.position;
        play.Run("tap TapToPlayClick", "wait 20");
        play.Die();
        Assert.Contains("buySound", play.Run("tap ContinuesCoint", "show"));
        Assert.Equal(50, PlayerPrefs.GetInt("KEYGOLD"));
        Assert.Equal(start.x, play.Hero.position.x);
        Assert.False(PlayerController.instance.isPlayerDie || GameManager.instance.isEndGame);
        Assert.True(GamePlayManager.isContinues);
        Assert.False(GamePlayManager.instance.ENDGAME.activeInHierarchy);

        // isContinues clears on its own within 300 frames, and the second death waits for that.
        Assert.True(play.Until(() => !GamePlayManager.isContinues, 300));
        play.Die();
        int gold = PlayerPrefs.GetInt("KEYGOLD");
        string printed = play.Run("tap ContinuesAds");
        Assert.Contains("AdMob: rewarded video shown", printed);
        Assert.Contains("You just got10coins!", printed);
        Assert.False(PlayerController.instance.isPlayerDie || GameManager.instance.isEndGame);
        Assert.True(GamePlayManager.isContinues);
        // The rewarded continue leaves gold unchanged, even though the reward line is printed.
        Assert.Equal(gold, PlayerPrefs.GetInt("KEYGOLD"));
    }

    [Fact]
    public void TheAdManagerShowsEachAdAndEscapeQuits()
    {
        using var play = new Play();
        Assert.Contains("StartApp: ad loaded", play.Started);
        Assert.Contains("AdMob: banner shown", Capture(play, () => AdmobManager.instance.ShowBannerAd()));
        Assert.Contains("AdMob: interstitial shown", Capture(play, () => AdmobManager.instance.ShowVideoAd()));
        Assert.Contains("AdMob: interstitial shown", Capture(play, () => AdmobManager.instance.ShowVideoAd()));
        // Before LoadRewardAd is called, the rewarded ad prints nothing.
        Assert.DoesNotContain("AdMob", Capture(play, () => AdmobManager.instance.ShowRewardAd()));
        string rewarded = Capture(play, () => { AdmobManager.instance.LoadRewardAd(); AdmobManager.instance.ShowRewardAd(); });
        Assert.Contains("AdMob: rewarded video shown", rewarded);
        Assert.Contains("You just got10coins!", rewarded);
        // Escape quits on release, not on press. This fits Input.GetKeyUp, which is true only
        // after a held key is released.
        play.Run("key Escape down", "wait 1");
        Assert.False(Engine.QuitRequested);
        Assert.Contains("Application.Quit", play.Run("key Escape up", "wait 1"));
        Assert.True(Engine.QuitRequested);
    }

    /// <summary>
    /// Runs an action outside the frame loop; the empty Run that follows returns what it printed.
    /// </summary>
    static string Capture(Play play, System.Action action)
    {
        action();
        return play.Run();
    }
}

public class DeathRuleTests
{
    [Fact]
    public void EveryThirdDeathShowsTheVideoAndTheOthersTheImage()
    {
        // The interstitial comes on the third death and the image ad on the first two. Restarts
        // between deaths do not reset the count.
        using var play = new Play();
        play.Run("tap TapToPlayClick", "wait 20");
        for (int death = 1; death <= 3; death++)
        {
            string printed = play.Die();
            Assert.Contains(death == 3 ? "AdMob: interstitial shown" : "StartApp: ad shown", printed);
            Assert.DoesNotContain(death == 3 ? "StartApp: ad shown" : "AdMob: interstitial shown", printed);
            play.Run("tap ButtonReStartClick", "wait 10");
        }
    }

    [Fact]
    public void AContinueShortOfGoldChangesNothing()
    {
        // 199 is one short of the 200 a gold continue costs. The tap plays notGoldSound, turns
        // txtGold red and changes nothing else.
        using var play = new Play("{\"ints\":{\"KEYGOLD\":199}}");
        play.Run("tap TapToPlayClick", "wait 20");
        play.Die();
        Assert.Contains("notGoldSound", play.Run("tap ContinuesCoint", "wait 6", "show"));
        Assert.Equal(Color.red, GameManager.instance.txtGold.color);
        Assert.Equal(199, PlayerPrefs.GetInt("KEYGOLD"));
        Assert.True(PlayerController.instance.isPlayerDie && GameManager.instance.isEndGame);
        Assert.False(GamePlayManager.isContinues);
    }

    [Fact]
    public void ARewardWhileTheRunGoesOnContinuesNothing()
    {
        using var play = new Play();
        play.Run("tap TapToPlayClick", "wait 20");
        play.Die();
        play.Run("tap ButtonReStartClick", "wait 20");
        // A reward line printed on pause after a restart must not set isContinues; the game only
        // pauses.
        Assert.Contains("You just got", play.Run("tap buttonPauseClick"));
        Assert.False(GamePlayManager.isContinues);
        Assert.True(GamePlayManager.isPause);
    }
}
