/*
 * Plays the game end to end through Play and checks what the player sees and what is saved. It
 * covers launch data and pools, starting a run, moving, hitting and killing enemies, gold, each
 * enemy kind, menus, sound, missions and a few rules. Each test opens its own Play, sometimes
 * seeding PlayerPrefs from a JSON object of ints and strings, and steps it with Run commands such
 * as tap, key, down, up, point, wait and show. Time.Advance moves the clock 0.02 s per frame times
 * timeScale, so at normal speed 50 frames make one second. Until returns whether a condition came
 * true within a limit, which suits events whose frame depends on random speeds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Launch, play, the field, the menu, music, rate and missions, and the rules they rest on.
public class GameTests
{
    [Fact]
    public void LaunchLoadsTheDataFillsThePoolsAndShowsTheMenu()
    {
        // Seeds 7 gold and a best of 12 so that the menu texts can be checked against known
        // values.
        using var play = new Play("{\"ints\":{\"KEYGOLD\":7,\"KEYBESTSCORE\":12}}");
        Assert.Equal(11, DataEnemys.listEnemys.Count);
        Assert.Single(DataMap1.listInfoStages);
        // The pool holds one child per kind, filled with copies: 10 gems, 30 gold, 20 pigs and 2
        // iron pigs.
        Transform pool = play.Host.Scene.Pool.transform;
        Assert.Equal(10, pool.Find("Gem").childCount);
        Assert.Equal(30, pool.Find("Gold").childCount);
        Assert.Equal(20, pool.Find("Pig").childCount);
        Assert.Equal(2, pool.Find("IronPig").childCount);
        Assert.False(Engine.Roots().Single(go => go.name == "GetDataFromDropbox").activeSelf);
        // A first launch writes default item, upgrade and mission strings, each made of two-digit
        // codes joined by dashes.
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
        // The first enemy is a Pig at (1, 4) with 10 hp. Its speed is checked only as a range,
        // 1.29 to 1.71.
        Assert.True(play.Until(() => play.Enemies.Length > 0, 60));
        EnemyController first = play.Enemies[0];
        Assert.Equal("Pig", first.name);
        Assert.Equal(new Vector3(1, 4, first.transform.position.z), first.transform.position);
        Assert.Equal(10, first.hp);
        Assert.InRange(first.speed, 1.29f, 1.71f);
        // After 60 more frames the run has started, the mission panel is hidden, the control panel
        // has slid up to y 0 or above, and the music has swapped from menu to game.
        play.Run("wait 60");
        Assert.True(GameManager.instance.isStartGame);
        Assert.False(play.Host.Scene.Missions.activeInHierarchy);
        Assert.True(play.Host.Scene.Buttons["MoveLeft"].transform.parent.localPosition.y >= 0);
        Assert.False(AudioManager.instance.audioMenu.GetComponent<AudioSource>().isPlaying);
        Assert.True(AudioManager.instance.audioOnGame.GetComponent<AudioSource>().isPlaying);
        // An Alpaca shows up within 200 frames as the stage goes on.
        Assert.True(play.Until(() => play.Enemies.Any(e => e.name == "Alpaca"), 200));
    }

    [Fact]
    public void KeysButtonsAndJoystickMoveAndTiltTheHeroAndTheCameraFollows()
    {
        using var play = new Play();
        play.Run("tap TapToPlayClick", "wait 10");
        Transform body = PlayerController.instance.Body.transform;
        Transform camera = CameraManager.instance.transform, wall = CameraManager.instance.Wall;
        // Hero and wall starting positions are recorded, so that moves are measured against them.
        float x = play.Hero.position.x, wallX = wall.position.x;
        play.Run("key D down", "wait 20");
        Assert.True(play.Hero.position.x > x + 0.5f);
        // eulerAngles runs from 0 to 360, so 345 is a tilt of -15. Holding A tilts the body to
        // +15, and releasing every key brings it back to 0.
        Assert.Equal(345, body.eulerAngles.z, 0);
        play.Run("key D up", "key A down", "wait 60");
        Assert.True(play.Hero.position.x < x - 1);
        Assert.Equal(15, body.eulerAngles.z, 0);
        // Moving far enough left drags the camera below x -0.5. The wall must stay at least 3.6
        // right of the camera and end at least 0.05 left of where it began.
        Assert.True(camera.position.x < -0.5f);
        Assert.InRange(wall.position.x, camera.position.x + 3.6f, wallX - 0.05f);
        play.Run("key A up", "wait 1");
        Assert.Equal(0, body.eulerAngles.z, 0);
        x = play.Hero.position.x;
        // Holding the on-screen MoveRight button with down moves the hero like the D key.
        play.Run("down MoveRight", "wait 20");
        Assert.True(play.Hero.position.x > x + 0.5f);
        play.Run("up MoveRight", "wait 1");
        x = play.Hero.position.x;
        // point sets the mouse position to screen (100, 100). With the stub camera's 100 pixels a
        // unit, that is one unit right of and above the camera, and the test expects the joystick
        // to steer left from there.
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
        // The Alpaca is placed at the hero's x on the ground line, so the weapon reaches it.
        EnemyController alpaca = play.Spawn("Alpaca", new Vector3(play.Hero.position.x, 1.5f, 0));
        var anim = alpaca.GetComponent<tk2dSpriteAnimator>();
        // The first hit takes 10 of its 20 hp. It also shows the die clip, makes the hero jump up
        // and plays enemy_hit on the weapon effect.
        Assert.True(play.Until(() => alpaca.hp < 20, 200));
        Assert.Equal(10, alpaca.hp);
        Assert.Equal("die", anim.CurrentClip.name);
        Assert.True(PlayerController.instance.isJumpUp);
        Assert.Equal("enemy_hit", EffManager.instance.EffWepon.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        // Eleven frames later the Alpaca is back on its move clip, and a hit that does not kill
        // scores nothing.
        play.Run("wait 11");
        Assert.Equal("move", anim.CurrentClip.name);
        Assert.Equal(0, GameManager.instance.iScore);

        // Moving it back under the hero lets a second hit kill it. The kill scores 2 and drops 3
        // gold. Its up vector ends pointing down, and within 200 frames it returns, inactive, to
        // its Alpaca pool parent.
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
    public void AnEnemyHitAgainWithinTheHitTimeGoesBackToItsOwnAnimation()
    {
        using var play = new Play();
        play.Run("tap TapToPlayClick", "wait 2");
        EnemyController alpaca = play.Spawn("Alpaca", new Vector3(play.Hero.position.x, 1.5f, 0));
        // With 30 hp, the first hit leaves 20 and the SKILL3 clone's hit one frame later leaves
        // 10.
        alpaca.hp = 30;
        Assert.True(play.Until(() => alpaca.hp < 30, 200));
        // The clone is a second hitter inside the hit time; after 15 frames the animator must be
        // back on move.
        GameObject clone = SkillController.instance.SKILL3;
        clone.SetActive(true);
        clone.transform.position = alpaca.transform.position;
        play.Run("wait 1");
        Assert.Equal(10, alpaca.hp);
        play.Run("wait 15");
        Assert.Equal("move", alpaca.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
    }

    [Fact]
    public void TheWeaponCollectsGoldAndGemsAndGoldLeftLyingGoesBack()
    {
        using var play = new Play();
        // Gold is spawned before any run starts. This piece falls first and then bounces, its
        // vertical velocity turning positive.
        play.Run("wait 2");
        Transform shown = PoolAll.instance.ROOM_GOLD_SHOW;
        PoolAll.instance.SpawnGold(1, new Vector3(-4, 3, 0), 1);
        Transform lying = shown.GetChild(0);
        var body = lying.GetComponent<Rigidbody2D>();
        Assert.True(play.Until(() => body.velocity.y < 0, 100));
        Assert.True(play.Until(() => body.velocity.y > 0, 100));

        // Three more pieces by the hero bring ROOM_GOLD_SHOW to 4. Thrown up at 3, they are
        // collected, leaving only the lying piece and a saved total of 12.
        PoolAll.instance.SpawnGold(3, new Vector3(play.Hero.position.x, 3, 0), 11);
        Assert.Equal(4, shown.childCount);
        foreach (Transform gold in shown) if (gold != lying) gold.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 3);
        Assert.True(play.Until(() => shown.childCount == 1, 400));
        Assert.Equal(12, PlayerPrefs.GetInt("KEYGOLD"));
        Assert.Equal("12", play.Text("txtGold"));
        Assert.Contains("goldClip", play.Run("show"));

        // The uncollected piece stays shown for at least 100 more frames. Then it goes back under
        // the Gold pool parent and is deactivated.
        play.Run("wait 100");
        Assert.Equal(shown, lying.parent);
        Assert.True(play.Until(() => lying.parent.name == "Gold", 400));
        Assert.False(lying.gameObject.activeSelf);
    }
}

public class FieldTests
{
    [Fact]
    public void EachEnemyKindActsByItsOwnScript()
    {
        using var play = new Play();
        play.Run("wait 2");
        // The hero is switched off before spawning, so each kind acts on its own script. Every
        // kind is then watched for 900 frames.
        play.Host.Scene.Hero.SetActive(false);
        var pig = play.Spawn("Pig", new Vector3(10, 1.5f, 0));
        var alpaca = play.Spawn("Alpaca", new Vector3(-3, 1.5f, 0));
        var cow = play.Spawn("Cow", new Vector3(0, 1.5f, 0));
        var chick = play.Spawn("Chick", new Vector3(-4, 1.5f, 0));
        var buffalow = play.Spawn("Buffalow", new Vector3(6, 1.5f, 0));
        var bee = play.Spawn("Bee", new Vector3(-5, 9, 0));
        var bird = play.Spawn("Bird", new Vector3(3.6f, 11, 0));
        var crow = play.Spawn("Crow", new Vector3(12, 9, 0));
        var owl = play.Spawn("Owl", new Vector3(12, 10, 0));
        var vampire = play.Spawn("Vampire", new Vector3(-5, 10, 0));
        var ironPig = play.Spawn("IronPig", new Vector3(10, 1.5f, 0));
        // seen collects labels for observed behaviours; each check below adds its label when its
        // condition holds, and the asserts after the loop read them.
        var seen = new System.Collections.Generic.HashSet<string>();
        float beeLow = 99, chickHigh = 0, buffalowHigh = 0, birdY = 0;
        var beeRests = new System.Collections.Generic.List<int>();
        bool beeDown = false;
        float crowNear = Vector3.Distance(crow.transform.position, play.Hero.position);
        for (int frame = 1; frame <= 900; frame++)
        {
            play.Host.Wait(1);
            // Kind name plus clip name catches every clip these four play, such as Cow sleep or
            // Buffalow pow.
            foreach (EnemyController e in new[] { cow, chick, buffalow, ironPig })
                seen.Add(e.name + " " + e.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
            // A y rotation past 90 means the Pig faces the other way.
            if (pig.transform.eulerAngles.y > 90) seen.Add("Pig turned");
            // The Alpaca counts as turned when it faces forward again after crossing right of x 3.
            if (alpaca.transform.eulerAngles.y < 90 && alpaca.transform.position.x > 3) seen.Add("Alpaca turned");
            beeLow = System.Math.Min(beeLow, bee.transform.position.y);
            // Bee back up means that, having dropped to 8.01 or below, it climbs above 8.9 again;
            // it starts at 9.
            if (beeLow < 8.01f && bee.transform.position.y > 8.9f) seen.Add("Bee back up");
            // Each new rest at exactly y 8 opens a counter, and every frame there adds one. The
            // first two rests must last equally long.
            if (bee.transform.position.y == 8 && !beeDown) beeRests.Add(0);
            beeDown = bee.transform.position.y == 8;
            if (beeDown) beeRests[beeRests.Count - 1]++;
            chickHigh = System.Math.Max(chickHigh, chick.transform.position.y);
            buffalowHigh = System.Math.Max(buffalowHigh, buffalow.transform.position.y);
            // The Bird's height is sampled at frame 200 and must be 6 to two decimals.
            if (frame == 200) birdY = bird.transform.position.y;
            // The Vampire is hidden once alpha drops under 0.05, and back once it passes 0.9 after
            // that.
            float alpha = vampire.GetComponent<tk2dSprite>().color.a;
            if (alpha < 0.05f) seen.Add("Vampire hidden");
            if (alpha > 0.9f && seen.Contains("Vampire hidden")) seen.Add("Vampire back");
            // crowNear keeps the crow's closest approach to the hero's position, and it must come
            // within 1.5.
            crowNear = System.Math.Min(crowNear, Vector3.Distance(crow.transform.position, play.Hero.position));
            // The bullet is the iron pig's second child, and it must rise above y 5.
            if (ironPig.transform.childCount > 1 && ironPig.transform.GetChild(1).position.y > 5) seen.Add("BulletPig up");
        }
        Assert.Contains("Pig turned", seen);
        Assert.Contains("Alpaca turned", seen);
        Assert.True(seen.Contains("Cow sleep") || seen.Contains("Cow idle"));
        Assert.Equal("move", cow.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        Assert.Contains("Chick fly", seen);
        Assert.True(chickHigh > 2.5f);
        Assert.Contains("Buffalow beingpow", seen);
        Assert.Contains("Buffalow pow", seen);
        Assert.True(buffalowHigh > 2);
        Assert.Contains("Bee back up", seen);
        Assert.Equal(beeRests[1], beeRests[0]);
        Assert.Equal(6, birdY, 2);
        Assert.True(crowNear < 1.5f);
        Assert.Contains("Vampire back", seen);
        Assert.Contains("IronPig shot", seen);
        Assert.Contains("BulletPig up", seen);
        // The Owl, spawned at (12, 10), ends inactive under its Owl pool parent.
        Assert.False(owl.gameObject.activeSelf);
        Assert.Equal("Owl", owl.transform.parent.name);
    }

    [Fact]
    public void AnEnemyThatStepsPastTheFrameEdgeIsHeldInside()
    {
        using var play = new Play();
        play.Run("wait 2");
        play.Host.Scene.Hero.SetActive(false);
        var pig = play.Spawn("Pig", new Vector3(-5, 1.5f, 0));
        play.Run("wait 1");
        // One frame runs before xMin is read. The Pig is then set 0.15 inside xMin, facing forward
        // at speed 10, and must stay active within its bounds.
        pig.transform.position = new Vector3(pig.xMin + 0.15f, 1.5f, 0);
        pig.transform.rotation = Quaternion.identity;
        pig.speed = 10;
        play.Run("wait 100");
        Assert.True(pig.gameObject.activeSelf);
        Assert.InRange(pig.transform.position.x, pig.xMin, pig.xMax);
    }

    [Fact]
    public void ABossKilledAgainFlickersBeforeItGoesBack()
    {
        using var play = new Play();
        play.Run("wait 2");
        play.Host.Scene.Hero.SetActive(false);
        // A first IronPig is left alone. Each later one is killed with EnemyDie and must still be
        // active 100 frames on, then vanish within 200 more.
        play.Spawn("IronPig", new Vector3(-4, 1.5f, 0));
        for (int life = 1; life <= 2; life++)
        {
            EnemyController boss = play.Spawn("IronPig", new Vector3(0, 1.5f, 0));
            play.Run("wait 1");
            boss.EnemyDie();
            play.Run("wait 100");
            Assert.True(boss.gameObject.activeSelf);
            Assert.True(play.Until(() => !boss.gameObject.activeSelf, 200));
        }
    }
}

public class MenuTests
{
    [Fact]
    public void PauseResumesRestartStartsTheRunAgainAndHomeReturnsToTheMenu()
    {
        using var play = new Play("{\"ints\":{\"KEYBESTSCORE\":3}}");
        // While paused, timeScale is 0, so Time.Advance adds nothing and the hero holds still for
        // 20 frames.
        play.Run("tap TapToPlayClick", "wait 100", "tap buttonPauseClick");
        Vector3 paused = play.Hero.position;
        play.Run("wait 20");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(paused, play.Hero.position);
        Assert.Contains("PAUSE", play.Run("show"));
        // Restarting from pause sets timeScale back to 1, and the hero moves again.
        play.Run("tap ButtonReStartClick", "wait 2");
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(paused, play.Hero.position);
        Assert.DoesNotContain("PAUSE", play.Run("show"));

        // A score of 5 beats the seeded best of 3. After the run ends, restart clears the score
        // and enemies, and a new enemy comes within 60 frames.
        GameManager.instance.iScore = 5;
        play.MeetHeadRising();
        Assert.True(play.Until(() => GameManager.instance.isEndGame && play.Text("txtScoreEndGame") == "5", 400));
        play.Run("wait 5", "tap ButtonReStartClick");
        Assert.Equal(0, GameManager.instance.iScore);
        Assert.Empty(play.Enemies);
        Assert.False(PlayerController.instance.isPlayerDie);
        Assert.True(play.Until(() => play.Enemies.Length > 0, 60));

        // Home from pause empties the field, shows the missions, deactivates GamePlayManager,
        // returns the camera to x 0 and shows the new best of 5.
        play.Run("wait 100", "tap buttonPauseClick", "tap HomeClick", "wait 1");
        Assert.Empty(play.Enemies);
        Assert.True(play.Host.Scene.Missions.activeInHierarchy);
        Assert.False(GamePlayManager.instance.gameObject.activeSelf);
        Assert.Equal(0, CameraManager.instance.transform.position.x);
        Assert.Equal("BESTSCORE 5", play.Text("txtBestScoreMenuGame"));
    }

    [Fact]
    public void MusicAndSoundButtonsMuteAndShowTheirState()
    {
        using var play = new Play();
        AudioSource menu = AudioManager.instance.audioMenu.GetComponent<AudioSource>();
        AudioSource game = AudioManager.instance.audioOnGame.GetComponent<AudioSource>();
        AudioSource effects = AudioEffect.instance.audioSource;
        // Each tap mutes its sources and shows the X sprite. A second sound tap unmutes only the
        // effects.
        play.Run("tap ButtonMusicClick", "tap ButtonSoundClick");
        Assert.Contains("button ButtonMusicClick: btnMusicX", play.Run("show"));
        Assert.Contains("button ButtonSoundClick: btnSoundX", play.Run("show"));
        Assert.True(menu.mute && game.mute && effects.mute);
        play.Run("tap ButtonSoundClick", "tap TapToPlayClick", "wait 60", "tap buttonPauseClick");
        Assert.False(effects.mute);
        // The in-game music button shows the mute set from the menu, so the two buttons share one
        // state. One tap unmutes both menu and game music.
        Assert.Contains("button ButtonMusicClickOnGame: btnMusicX", play.Run("show"));
        play.Run("tap ButtonMusicClickOnGame");
        Assert.Contains("button ButtonMusicClickOnGame: btnMusicO", play.Run("show"));
        Assert.False(menu.mute || game.mute);
    }

    [Fact]
    public void RateOpensTheStoreAddress()
    {
        using var play = new Play();
        // The rate button prints the OpenURL line the Application stub writes, carrying
        // GameManager.urlRate.
        Assert.Contains("OpenURL " + GameManager.urlRate, play.Run("tap ButtonRate"));
    }

    [Fact]
    public void MissionsShowWhichAreOpenAndTheirRates()
    {
        // Reading the codes: in Mission On the first digit is the mission and the second is 1 when
        // it is open, so 11, 21 and 30 give open, open, locked. In Mission Rate the second digit
        // is the stars, so 13, 22 and 30 give 3, 2 and 0.
        using var play = new Play("{\"strings\":{\"Mission On\":\"11-21-30-40-50-60-70-80\",\"Mission Rate\":\"13-22-30-40-50-60-70-80\"}}");
        string shown = play.Run("show");
        Assert.Contains("Mission1 open, stars 3", shown);
        Assert.Contains("Mission2 open, stars 2", shown);
        Assert.Contains("Mission3 locked, stars 0", shown);
        Transform missions = play.Host.Scene.Missions.transform.GetChild(0);
        Assert.False(missions.GetChild(1).GetChild(0).gameObject.activeSelf);
        Assert.True(missions.GetChild(2).GetChild(0).gameObject.activeSelf);
        // Tapping a locked mission prints only that it is not shown.
        Assert.Equal("Mission3 is not shown\n", play.Run("tap Mission3"));
    }
}

public class RuleTests
{
    [Fact]
    public void TheBestScoreIsKeptOnlyWhenBeaten()
    {
        using var play = new Play("{\"ints\":{\"KEYBESTSCORE\":12}}");
        GameManager.instance.iScore = 5;
        // A score of 5 leaves the best at 12. A score of 20 replaces it, and the new best is both
        // saved and shown.
        GameManager.instance.checkBestScore();
        Assert.Equal("BESTSCORE 12", play.Text("txtBestScoreEndGame"));
        GameManager.instance.iScore = 20;
        GameManager.instance.checkBestScore();
        Assert.Equal(20, PlayerPrefs.GetInt("KEYBESTSCORE"));
        Assert.Equal("BESTSCORE 20", play.Text("txtBestScoreEndGame"));
    }

    [Fact]
    public void ThePoolDropsNoGoldWhenItHasTooFew()
    {
        using var play = new Play();
        // Asking for 31 gold, more than the pool's 30, spawns none, while 30 spawns all.
        PoolAll.instance.SpawnGold(31, new Vector3(1, 3, 0), 1);
        Assert.Equal(0, PoolAll.instance.ROOM_GOLD_SHOW.childCount);
        PoolAll.instance.SpawnGold(30, new Vector3(1, 3, 0), 1);
        Assert.Equal(30, PoolAll.instance.ROOM_GOLD_SHOW.childCount);
    }

    [Fact]
    public void TheHeroIsHeldInsideTheFrame()
    {
        using var play = new Play();
        play.Run("key A down", "wait 300");
        // No run is started, yet the keys move the hero. The left limit is -frame + 0.5 and the
        // right limit is frame + 7.2 - 0.5, and the hero may end up to 0.14 past either one.
        float xMin = -CameraManager.instance.frame + 0.5f, xMax = CameraManager.instance.frame + 7.2f - 0.5f;
        Assert.InRange(play.Hero.position.x, xMin - 0.14f, xMin);
        play.Run("key A up", "key D down", "wait 600");
        Assert.InRange(play.Hero.position.x, xMax, xMax + 0.14f);
    }

    [Fact]
    public void AfterAContinueEnemiesCannotKillTheHeroFor300Frames()
    {
        using var play = new Play();
        play.Run("tap TapToPlayClick", "wait 20");
        // setConti is called without a death. Once the hero rises above 5.6, an Owl placed 0.8
        // above it must not kill it for 5 frames.
        GamePlayManager.instance.setConti();
        Assert.True(play.Until(() => PlayerController.instance.isJumpUp && play.Hero.position.y > 5.6f));
        play.Spawn("Owl", play.Hero.position + new Vector3(0, 0.8f, 0));
        play.Run("wait 5");
        Assert.False(PlayerController.instance.isPlayerDie);
        // isContinues must clear within 300 frames; MeetHeadRising then runs with nothing asserted
        // after it.
        Assert.True(play.Until(() => !GamePlayManager.isContinues, 300));
        play.MeetHeadRising();
    }
}
