// The example host's part: runs the frames, feeds the typed input and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class Host
{
    /// <summary>
    /// Holds the names the commands look up (Buttons) and the roots Show walks (AllEnemy, Missions,
    /// ShopItems).
    /// </summary>
    public readonly MainScene Scene;

    public Host(bool isLoadLocal = true)
    {
        Scene = MainScene.Load(isLoadLocal);
        // Steps one frame after the scene is built, so the scene has already run once before the
        // first command.
        Wait(1);
    }

    public void Wait(int frames)
    {
        // Stops early once the game asks to quit, so a long wait after a quit steps no further
        // frames.
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
    }

    /// <summary>Runs one command line; returns what it prints, or null when the run ends.</summary>
    public string Run(string line)
    {
        // Empty entries are dropped, so runs of spaces between words are harmless.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line or a line starting with # gives "" rather than null, so the caller goes on
        // to the next line.
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "tap":
            case "down":
            case "up":
                // The name is the GameObject name that MainScene.Button registered.
                if (!Scene.Buttons.TryGetValue(arg, out tk2dUIItem item)) return "no button " + arg + "\n";
                if (!item.enabled || !item.gameObject.activeInHierarchy) return arg + " is not shown\n";
                // The press happens inside one frame step. With tap, down, release and click all
                // run in that order. With down, only the press runs and the mouse stays held. With
                // up, only release runs.
                Engine.Step(() =>
                {
                    if (words[0] != "up") { Input.SetMouseButton(true); item.Down(); }
                    if (words[0] != "down") { item.Release(); Input.SetMouseButton(false); }
                    if (words[0] == "tap") item.Click();
                });
                // Null tells the caller that the game quit during that step, which ends the input
                // loop.
                return Engine.QuitRequested ? null : "";
            case "key":
                // Any third word other than "down" releases the key.
                if (!Enum.TryParse(arg, true, out KeyCode key) || words.Length < 3) return "usage: key A|D|Escape down|up\n";
                Input.SetKey(key, words[2] == "down");
                return "";
            case "point":
                // A missing Y gives 0, and so does text that does not parse, through Number.
                Input.mousePosition = new Vector3(Number(arg), Number(words.Length > 2 ? words[2] : "0"), 0);
                return "";
            case "wait":
                // With no argument this waits one frame. Text that does not parse becomes 0 and
                // waits none.
                Wait(arg == "" ? 1 : (int)Number(arg));
                return Engine.QuitRequested ? null : "";
            case "show":
                return Show();
            case "quit":
                return null;
            default:
                return "commands: tap NAME, down NAME, up NAME, key A|D|Escape down|up, point X Y, wait N, show, quit\n";
        }
    }

    /// <summary>
    /// Parses with the invariant culture, so "1.5" reads the same on every machine. Bad text gives
    /// 0.
    /// </summary>
    static float Number(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;

    /// <summary>
    /// Prefixes only the direct parent's name, so two texts with the same name under different
    /// parents can be told apart.
    /// </summary>
    static string Name(Component c) => c.transform.parent == null ? c.name : c.transform.parent.name + "/" + c.name;

    /// <summary>
    /// Walks depth first. The object's own components come before its children's, and an inactive
    /// object hides its whole subtree.
    /// </summary>
    static IEnumerable<T> Shown<T>(GameObject root) where T : Component
    {
        if (!root.activeInHierarchy) yield break;
        foreach (T c in root.GetComponents<T>()) yield return c;
        foreach (Transform child in root.transform)
            foreach (T c in Shown<T>(child.gameObject)) yield return c;
    }

    public string Show()
    {
        var s = new StringBuilder();
        s.AppendLine("frame " + Time.frameCount);
        List<GameObject> roots = Engine.Roots().ToList();
        foreach (tk2dTextMesh t in roots.SelectMany(Shown<tk2dTextMesh>))
            s.AppendLine($"text {Name(t)}: {t.text}");
        PlayerController hero = PlayerController.instance;
        if (hero != null && hero.gameObject.activeInHierarchy)
            s.AppendLine($"hero at {hero.transform.position} {(hero.isPlayerDie ? "dead" : hero.isJumpUp ? "rising" : "falling")}"
                + $"{(hero.isMoveLeft ? " moving left" : hero.isMoveRight ? " moving right" : "")}, head {hero.HEAD.GetComponent<tk2dSpriteAnimator>().CurrentClip.name}, wears {hero.HEAD.GetComponent<tk2dSprite>().CurrentSprite}");
        foreach (EnemyController e in Shown<EnemyController>(Scene.AllEnemy))
            s.AppendLine($"enemy {e.gameObject.name} id {e.id} hp {e.hp} at {e.transform.position} {e.GetComponent<tk2dSpriteAnimator>().CurrentClip.name}{(e.isEDie ? " dead" : "")}");
        // A negative idSkill means no power is held.
        s.AppendLine("power " + (SkillController.idSkill < 0 ? "none" : SkillController.idSkill.ToString()));
        Transform pickup = SkillController.instance.transform;
        // MainScene parks the pickup at x 99, so any x of 50 or more counts as off the field and
        // is not reported.
        if (pickup.position.x < 50) s.AppendLine($"power pickup {pickup.GetComponent<tk2dSprite>().CurrentSprite} at {pickup.position}");
        GameObject falling = SkillController.instance.SKILL4;
        if (falling.activeInHierarchy) s.AppendLine("SKILL4 at " + string.Join(", ", falling.transform.Cast<Transform>().Select(t => t.position)));
        s.AppendLine("gold " + PlayerPrefs.GetInt("KEYGOLD"));
        foreach (tk2dUIItem b in roots.SelectMany(Shown<tk2dUIItem>))
            if (b.enabled && b.GetComponent<tk2dSprite>() is tk2dSprite sprite && sprite.CurrentSprite != "") s.AppendLine($"button {b.name}: {sprite.CurrentSprite}");
        foreach (Transform m in Shown<Transform>(Scene.Missions).Where(t => t.GetComponent<tk2dUIItem>() != null))
            s.AppendLine($"{m.name} {(m.GetComponent<tk2dUIItem>().enabled ? "open" : "locked")}, stars {m.Find("Stars").Cast<Transform>().Count(t => t.GetComponent<tk2dSprite>().color.g > 0.5f)}");
        foreach (infoSkill row in Shown<infoSkill>(UpgradeManager.instance.gameObject))
            s.AppendLine($"upgrade row {row.name} " + (row.Unlock.activeSelf ? "unlocked, levels "
                + string.Concat(row.LevelSkill.transform.Cast<Transform>().Select(t => t.GetComponent<tk2dSprite>().CurrentSprite.Last())) : "locked"));
        // Only direct children of the list are items; their nested Sprite objects are skipped. The
        // point is the offset from the shop camera in hundredths of a unit: an item at x 2.6 with
        // the camera at 0 gives 260.
        foreach (Transform item in Shown<Transform>(Scene.ShopItems).Where(t => t.parent == Scene.ShopItems.transform))
            s.AppendLine($"shop item {item.name} {(item.GetChild(0).GetComponent<tk2dSprite>().color.r > 0.9f ? "focused" : "grey")} at point {Math.Round((item.position.x - ShopManager.instance.Cam.transform.position.x) * 100)} {Math.Round(item.position.y * 100)}");
        var sounds = new List<string>();
        // Collapses runs of the same sound: ["jump","jump","hit"] becomes "jump x2, hit". Only
        // neighbouring repeats are merged.
        for (int i = 0, n; i < AudioSource.Heard.Count; i += n)
        {
            for (n = 1; i + n < AudioSource.Heard.Count && AudioSource.Heard[i + n] == AudioSource.Heard[i]; n++) { }
            sounds.Add(AudioSource.Heard[i] + (n > 1 ? " x" + n : ""));
        }
        s.AppendLine("sounds " + string.Join(", ", sounds));
        // Cleared so that each show reports only the sounds since the previous show, or since
        // Load, which also clears the list.
        AudioSource.Heard.Clear();
        return s.ToString();
    }
}
