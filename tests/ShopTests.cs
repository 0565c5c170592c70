/*
 * Drives the shop, the upgrade screen and the power-ups through typed commands, and checks saved
 * prefs, printed state and scene objects. Owned items are saved as dash-separated pairs of item
 * number and a 1 or 0 flag, and upgrades as pairs of row number and level, so each purchase
 * rewrites one pair. PowerTests owns one power, kills the Crow that drops it, checks the power's
 * effect and times it until it ends.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The shop, upgrades and power-ups, and the rules they rest on.
public class ShopTests
{
    /// <summary>
    /// Turns the item's first show line into a point command; with no such line the groups are
    /// empty and the command has no numbers.
    /// </summary>
    static string Point(Play play, int item)
    {
        Match m = Regex.Match(play.Run("show"), $"shop item {item} \\w+ at point (-?\\d+) (-?\\d+)");
        return $"point {m.Groups[1].Value} {m.Groups[2].Value}";
    }

    [Fact]
    public void TheShopSellsAnItemAndTheHeroWearsIt()
    {
        using var play = new Play(Play.Saved(600));
        Assert.Contains("shop item 0 focused", play.Run("tap ButtonShopClick", "show"));
        Assert.False(play.Host.Scene.Hero.activeSelf);
        // Item 3 is unowned in the save, so focusing it shows its 500 price and the buy button,
        // and greys item 0.
        string shown = play.Run(Point(play, 3), "tap ButtonItemClick", "show");
        Assert.Contains("shop item 3 focused", shown);
        Assert.Contains("shop item 0 grey", shown);
        Assert.Contains("txtBuyItem: 500", shown);
        Assert.Contains("button BuyItem: btnBuy", shown);
        Assert.True(ShopManager.instance.iconGold.activeSelf);

        // The first tap buys: 600 - 500 leaves 100 gold, entry 30 becomes 31, and the label turns
        // to SELECTED.
        Assert.Contains("txtBuyItem: SELECTED", play.Run("tap BuyItem", "show"));
        Assert.Equal(100, PlayerPrefs.GetInt("KEYGOLD"));
        Assert.Equal("01-10-20-31-40-50-60", PlayerPrefs.GetString("KEYMYITEM"));
        Assert.False(ShopManager.instance.iconGold.activeSelf);

        // A second tap on the owned item equips it: the using key holds 3, the shop closes, and
        // the weapon sprite is 3.
        play.Run("tap BuyItem", "wait 30");
        Assert.Equal(3, PlayerPrefs.GetInt("KEYUSINGITEM"));
        Assert.False(ShopManager.instance.bgShop.activeSelf);
        Assert.Contains("wears 3", play.Run("show"));
        Assert.Equal("3", PlayerController.instance.WEAPON.GetComponent<tk2dSprite>().CurrentSprite);
    }

    [Fact]
    public void ShortOfGoldTheShopSellsNothing()
    {
        // 499 gold is one short of item 2's 500 price, so the buy tap only plays notGoldSound and
        // changes no saved value.
        using var play = new Play(Play.Saved(499));
        play.Run("tap ButtonShopClick");
        play.Run(Point(play, 2), "tap ButtonItemClick");
        Assert.Contains("notGoldSound", play.Run("tap BuyItem", "show"));
        Assert.Equal(499, PlayerPrefs.GetInt("KEYGOLD"));
        Assert.Equal("01-10-20-30-40-50-60", PlayerPrefs.GetString("KEYMYITEM"));
        Assert.Equal("500   ", ShopManager.instance.txtBuyItem.text);
        Assert.True(play.Until(() => GameManager.instance.txtGold.color.g == 0, 10));
    }

    [Fact]
    public void BuyingRewritesOnlyTheFocusedEntryOfTheOwnedItems()
    {
        // Items 1 and 4 are already owned and 500 gold exactly pays for item 5; only its entry,
        // 50, becomes 51.
        using var play = new Play(Play.Saved(500, "01-11-20-30-41-50-60"));
        play.Run("tap ButtonShopClick");
        play.Run(Point(play, 5), "tap ButtonItemClick", "tap BuyItem");
        Assert.Equal("01-11-20-30-41-51-60", PlayerPrefs.GetString("KEYMYITEM"));
    }

    [Fact]
    public void UpgradesRaiseTheLevelOfOwnedPowersForGold()
    {
        // Item 3 is owned and upgrade row 3 is at level 2, shown as two O of five, 7s and a 400
        // price; row 1 stays locked since item 1 is not owned.
        using var play = new Play(Play.Saved(1000, "01-10-20-31-40-50-60", "10-20-32-40-50-60"));
        string shown = play.Run("tap ButtonUpGradeClick", "wait 30", "show");
        Assert.Equal(0, FirtlyManager.instance.UiUpgrage.transform.localPosition.x);
        Assert.Contains("upgrade row 3 unlocked, levels OOXXX", shown);
        Assert.Contains("Duration3: Duration 7s", shown);
        Assert.Contains("Price3: 400", shown);
        Assert.Contains("upgrade row 1 locked", shown);

        // One upgrade: 1000 - 400 leaves 600, entry 32 becomes 33, and the row shows level 3 with
        // 8s and a 600 price.
        shown = play.Run("tap buttonUpgradeClick3", "show");
        Assert.Equal(600, PlayerPrefs.GetInt("KEYGOLD"));
        Assert.Equal("10-20-33-40-50-60", PlayerPrefs.GetString("KEYUPGRADE"));
        Assert.Contains("upgrade row 3 unlocked, levels OOOXX", shown);
        Assert.Contains("Duration3: Duration 8s", shown);
        Assert.Contains("Price3: 600", shown);

        // The next upgrade spends the remaining 600 to reach level 4; with 0 gold left, a further
        // tap only plays notGoldSound.
        play.Run("tap buttonUpgradeClick3");
        Assert.Equal(0, PlayerPrefs.GetInt("KEYGOLD"));
        Assert.Equal("10-20-34-40-50-60", PlayerPrefs.GetString("KEYUPGRADE"));
        Assert.Contains("notGoldSound", play.Run("tap buttonUpgradeClick3", "show"));
        Assert.Equal("10-20-34-40-50-60", PlayerPrefs.GetString("KEYUPGRADE"));

        play.Run("tap UpgraBack", "wait 30");
        Assert.False(FirtlyManager.instance.UiUpgrage.activeSelf);
        Assert.True(play.Host.Scene.Hero.activeSelf);
    }

    [Fact]
    public void PriceAndDurationFollowTheLevelAndStopAtFive()
    {
        using var play = new Play(Play.Saved(5000, "01-11-20-30-40-50-60", "15-20-30-40-50-60"));
        play.Run("tap ButtonUpGradeClick", "wait 30");
        // Row 1 is set to each level by hand; getPriceAndDura takes the price from the table below
        // and the duration as level + 5 seconds, and hides the price at level 5.
        infoSkill row = UpgradeManager.instance.allItemContent.Find("1").GetComponent<infoSkill>();
        int[] prices = { 100, 200, 400, 600, 900, 1000 };
        for (int level = 0; level <= 5; level++)
        {
            row.level = level;
            row.getPriceAndDura();
            Assert.Equal(prices[level], row.priceUpgrade);
            Assert.Equal(level + 5, row.duration);
            Assert.Equal(level < 5, row.Price.activeSelf);
        }
        Assert.Equal("btnUpSkillMax", row.BgButtonUpgrade.CurrentSprite);
        // At level 5 a tap changes nothing: the level and the 5000 gold stay, and the button's
        // collider is off.
        play.Run("tap buttonUpgradeClick1");
        Assert.Equal(5, row.level);
        Assert.Equal(5000, PlayerPrefs.GetInt("KEYGOLD"));
        Assert.False(row.buttonUpGrade.GetComponent<BoxCollider>().enabled);
    }
}

public class PowerTests
{
    /// <summary>The hero stomps the Crow (id 8) twice; it drops the power, which rises and is collected.</summary>
    static void KillCrowAndCollect(Play play)
    {
        // The Crow is held over the hero's x at height 2.5 every frame until it dies, so the
        // bouncing hero keeps meeting it.
        EnemyController crow = play.Spawn("Crow", new Vector3(play.Hero.position.x, 2.5f, 0));
        Assert.True(play.Until(() =>
        {
            if (!crow.isEDie) crow.transform.position = new Vector3(play.Hero.position.x, 2.5f, 0);
            return crow.isEDie;
        }, 400));
        // The dropped power is SkillController's own object; once its collider is enabled, the
        // hero is moved under it to collect it.
        Transform power = SkillController.instance.transform;
        Assert.True(play.Until(() => power.GetComponent<CircleCollider2D>().enabled, 100));
        play.Hero.position = new Vector3(power.position.x, play.Hero.position.y, 0);
        Assert.True(play.Until(() => SkillController.idSkill > 0, 150));
    }

    static int BounceFrames(Play play)
    {
        // Waits for a fresh rise so counting starts at a bounce boundary, then counts checks,
        // about one a frame, through one fall and the next rise.
        Assert.True(play.Until(() => !PlayerController.instance.isJumpUp));
        Assert.True(play.Until(() => PlayerController.instance.isJumpUp));
        int frames = 0;
        play.Until(() => { frames++; return !PlayerController.instance.isJumpUp; });
        play.Until(() => { frames++; return PlayerController.instance.isJumpUp; });
        return frames;
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    public void KillingTheCrowDropsAnOwnedPowerThatWorksForItsDuration(int power)
    {
        // Marks only the tested item as owned; for power 2 this gives 00-10-21-30-40-50-60.
        string owned = string.Join("-", Enumerable.Range(0, 7).Select(i => i + (i == power ? "1" : "0")));
        // Upgrade row 6 is at level 1, so power 6 should last 6 seconds and the others 5, as
        // duration is level + 5.
        using var play = new Play(Play.Saved(0, owned, "10-20-30-40-50-61"));
        play.Run("tap TapToPlayClick", "wait 2");
        Assert.Equal(new[] { power }, SkillController.instance.lstSkinnOn);
        EnemyController pig = null, owl = null;
        if (power == 6)
        {
            pig = play.Spawn("Pig", new Vector3(0, 1.5f, 0));
            owl = play.Spawn("Owl", new Vector3(-3, 10, 0));
        }
        KillCrowAndCollect(play);
        Assert.Equal(power, SkillController.idSkill);
        int start = Time.frameCount, end = 0;
        switch (power)
        {
            case 1:
                pig = play.Spawn("Pig", play.Hero.position);
                Assert.True(play.Until(() =>
                {
                    if (!pig.isEDie) pig.transform.position = new Vector3(play.Hero.position.x + 1.2f, 1.5f, 0);
                    return pig.isEDie;
                }, 100));
                Assert.Equal("blast", EffManager.instance.EffWepon.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
                break;
            case 2:
                // Bounces are timed while the power runs and again after it ends; the end frame is
                // taken before the second timing, which runs past it.
                int quick = BounceFrames(play);
                Assert.True(play.Until(() => SkillController.idSkill == -1, 300));
                end = Time.frameCount;
                Assert.True(quick < BounceFrames(play) - 10);
                break;
            case 3:
                Assert.True(SkillController.instance.SNOW.activeSelf);
                pig = play.Spawn("Pig", new Vector3(0, 1.5f, 0));
                play.Run("wait 50");
                Assert.Equal(0, pig.transform.position.x);
                break;
            case 4:
                GameObject clone = SkillController.instance.SKILL3;
                Assert.True(clone.activeSelf);
                pig = play.Spawn("Pig", new Vector3(0, 1.5f, 0));
                Assert.True(play.Until(() =>
                {
                    if (!pig.isEDie) pig.transform.position = new Vector3(clone.transform.position.x, 1.5f, 0);
                    return EnemyController.isCheckCollCharSkill;
                }, 250));
                break;
            case 5:
                int gold = PlayerPrefs.GetInt("KEYGOLD");
                // A still gold piece beside the hero must be gathered, and a SKILL4 child must
                // fall below local y 7.
                PoolAll.instance.SpawnGold(1, new Vector3(play.Hero.position.x + 0.8f, 1.2f, 0), 1);
                Transform piece = PoolAll.instance.ROOM_GOLD_SHOW.GetChild(0);
                piece.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                Assert.True(play.Until(() => PlayerPrefs.GetInt("KEYGOLD") == gold + 1, 200));
                Transform falling = SkillController.instance.SKILL4.transform;
                Assert.True(play.Until(() => falling.Cast<Transform>().Any(t => t.localPosition.y < 7), 60));
                Assert.Contains("\nSKILL4 at ", play.Run("show"));
                break;
            case 6:
                Assert.True(pig.isEDie && owl.isEDie);
                play.Run("wait 1");
                Assert.NotEqual(CameraManager.instance.lowY, CameraManager.instance.transform.position.y);
                break;
        }
        Assert.True(play.Until(() => SkillController.idSkill == -1, 400));
        // At 50 frames a second with 3 frames of slack, power 6 must last 297 to 303 frames.
        int lasted = (end > 0 ? end : Time.frameCount) - start, seconds = power == 6 ? 6 : 5;
        Assert.InRange(lasted, seconds * 50 - 3, seconds * 50 + 3);
        Assert.False(SkillController.instance.SNOW.activeSelf || SkillController.instance.SKILL3.activeSelf || SkillController.instance.SKILL4.activeSelf);
    }
}
