/*
 * Drives a built Scene from typed commands. Frames advances the engine loop in fixed 1/30 s steps
 * and, after each step, plays the attack animation's part: a new trigger on the player's animator
 * opens the hit box, and when it closes the attack state's exit runs. Press, Release and Axis
 * build pointer events whose only data is an x position. Send delivers SendMessage calls,
 * converting the argument to the receiving method's parameter type. Status and Look print
 * readouts. Execute parses one line and dispatches to these. The trigger count and the hit-box
 * countdown carry over between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's host part: runs frames of 1/30 s, delivers pointer events and messages, and does
/// what the animations would (the attack's hit window and the attack state's end).
/// </summary>
public class Host
{
    /// <summary>
    /// Every iteration of Frames advances the engine by this step, so "frames 30" covers one second
    /// of game time.
    /// </summary>
    public const float FrameTime = 1f / 30f;
    // frames the attack's hit box stays open before the attack state ends
    const int HitFrames = 6;

    public readonly Scene scene;
    /// <summary>
    /// seenTriggers is the animator trigger count already acted on. hitFrames is the number of
    /// frames left in the open hit window, and 0 means the window is closed.
    /// </summary>
    int seenTriggers, hitFrames;

    public Host(Scene scene)
    {
        this.scene = scene;
    }

    /// <summary>
    /// A count of zero or less runs no steps. The attack check follows each step, so a trigger
    /// raised during a step is seen in that same frame.
    /// </summary>
    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            EngineLoop.Step(FrameTime);
            AttackAnimation();
        }
    }

    // An attack trigger opens the hit box; when it closes, the attack state exits.
    void AttackAnimation()
    {
        Animator anim = scene.game._player.anim;
        // With no animator the counters stay as they are, so a trigger is still handled once an
        // animator is present.
        if (anim == null) return;
        // A newer trigger takes this branch even while a window is open. That restarts the count
        // at 6, so the earlier window never reaches its own close and exit.
        if (anim.triggers.Count > seenTriggers)
        {
            seenTriggers = anim.triggers.Count;
            hitFrames = HitFrames;
            scene.attack.SetActive(true);
        }
        else if (hitFrames > 0 && --hitFrames == 0)
        {
            scene.attack.SetActive(false);
            // Calls the exit on a new attack_endevent, passing a default state info and layer 0,
            // where the animator would call it when the attack state ends.
            new attack_endevent().OnStateExit(anim, new AnimatorStateInfo(), 0);
        }
    }

    public void Press(string name)
    {
        // Find sees only active objects, so a hidden button makes this throw before any handler
        // runs.
        GameObject go = Find(name);
        // Each handler gets its own event at the object's world x and y 0.
        foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(Pointer(go.transform.position.x));
    }

    public void Release(string name)
    {
        GameObject go = Find(name);
        foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(Pointer(go.transform.position.x));
    }

    // Holds the joystick at x (-1..1) of its radius; 0 lets go.
    public void Axis(float x)
    {
        chr_joystick j = scene.game._player.joystick;
        // Worked example: a joystick at world x 200 with radius 100 and x 0.5 puts the pointer at
        // 250. An x of -1 puts it at 100.
        var ped = Pointer(j.transform.position.x + x * j.radius);
        // Only an exact 0 releases the joystick. Any other value, however small, presses it at the
        // computed position.
        if (x == 0) j.OnPointerUp(ped);
        else j.OnPointerDown(ped);
    }

    static PointerEventData Pointer(float x)
    {
        // Only the position is set, at height 0; every other field keeps its default.
        return new PointerEventData { position = new Vector2(x, 0) };
    }

    // A button click, an animation event or the phone's answer: SendMessage with the argument
    // typed as the receiving method's parameter.
    public void Send(string name, string method, string arg)
    {
        GameObject go = Find(name);
        // With no argument, the method is called with no parameter.
        if (arg == null)
        {
            go.SendMessage(method);
            return;
        }
        // String is the fallback type when no component has a one-parameter method of that name.
        Type type = typeof(string);
        // Every component is scanned and each match overwrites the type, so the last component
        // with a matching method decides the conversion. Within one component, the first
        // one-parameter overload found is used.
        foreach (var mb in go.GetComponents<MonoBehaviour>())
        {
            var m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1);
            if (m != null) type = m.GetParameters()[0].ParameterType;
        }
        // The invariant culture means "1.5" converts to a float with a dot decimal whatever the
        // machine's locale. A value that cannot convert to the type throws here, before anything
        // is sent.
        go.SendMessage(method, Convert.ChangeType(arg, type, CultureInfo.InvariantCulture));
    }

    // An animation state that ends: battle_start, dice_result or attack_endevent.
    public void StateExit(string name)
    {
        // An unknown name throws before any exit is called.
        StateMachineBehaviour b = name switch
        {
            "battle_start" => new battle_start(),
            "dice_result" => new dice_result(),
            "attack_endevent" => new attack_endevent(),
            _ => throw new ArgumentException("unknown animation state " + name),
        };
        b.OnStateExit(scene.game._player.anim, new AnimatorStateInfo(), 0);
    }

    static GameObject Find(string name)
    {
        // GameObject.Find skips inactive objects, so hidden objects are reported missing here.
        // Look searches hidden ones too.
        return GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);
    }

    public string Status()
    {
        GameScript g = scene.game;
        world_stats w = g._world;
        var lines = new List<string>
        {
            $"gold {w.gold}  dia {w.dia}  drug {w.drug}  generator {w.generator}",
            $"level {g._player_stats.player_level}  exp {g._player_stats.player_exp}  level points {g._player_stats.level_point}  HP {w.player_HP}  weight {w.player_weight}",
            "inventory " + string.Join(" ", g._inven_stats.inven_arr.Select((s, i) => s.stats == 1 ? $"[{i}: source {s.item} x{s.item_num}]" : $"[{i}: -]")),
            "pockets " + string.Join(" ", g._inven_stats.pocket_arr.Select((s, i) => s.stats == 1 ? $"[{i}: item {s.item}]" : $"[{i}: -]")),
            "quests " + string.Join(" ", g._quest.quest_arr.Select((q, i) => (q, i)).Where(x => x.q.achievement_ing > 0 || x.q.stats > 0)
                .Select(x => $"{x.i}:{x.q.achievement_ing}/{x.q.achievement}{(x.q.stats == 1 ? " complete" : x.q.stats == 2 ? " rewarded" : "")}")),
            "sub-quests " + string.Join(" ", g._quest.quest_sub_arr.Select((q, i) => $"{i}:{q.now}/{q.max} level {q.level}")),
            $"tutorial stage {singletone.Instance.On_tutorial}",
            "open screens " + string.Join(" ", w.ui_arr.Concat(w.ui_sub_arr).Where(o => o.activeSelf).Select(o => o.name)),
            $"player x {scene.playerObject.transform.position.x:0.##}  system text \"{(w.systemtext.gameObject.activeSelf ? w.systemtext.text : "")}\"",
            $"language {LocalizationManager.CurrentLanguage}",
        };
        return string.Join(Environment.NewLine, lines);
    }

    // One line on the named object, shown or hidden: its text and colour, sprite and fill, button.
    public string Look(string name)
    {
        // Includes inactive objects and returns the first name match in hierarchy order under the
        // scene root. Objects outside the root, such as the registered popout windows, are not
        // found.
        GameObject go = scene.root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name)?.gameObject
            ?? throw new ArgumentException("no object named " + name);
        // activeInHierarchy is used here, so an object switched on under a hidden parent reads
        // "hidden".
        var parts = new List<string> { go.name, go.activeInHierarchy ? "shown" : "hidden" };
        Text text = go.GetComponent<Text>();
        // The colour is shown as red, green and blue to two decimals, without alpha.
        if (text != null) parts.Add($"text \"{text.text}\" colour ({text.color.r:0.##},{text.color.g:0.##},{text.color.b:0.##})");
        Image image = go.GetComponent<Image>();
        if (image != null) parts.Add($"sprite {SpriteName(image.sprite)} fill {image.fillAmount:0.##}");
        SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
        if (renderer != null) parts.Add($"sprite {SpriteName(renderer.sprite)}");
        Button button = go.GetComponent<Button>();
        if (button != null) parts.Add(button.interactable ? "interactable" : "not interactable");
        return string.Join("  ", parts);
    }

    static string SpriteName(Sprite sprite)
    {
        return sprite == null ? "none" : sprite.name;
    }

    /// <summary>Runs one typed command; false once the game has quit.</summary>
    public bool Execute(string line, TextWriter output)
    {
        // With a limit of 4, the last part keeps the rest of the line, spaces included, so "send
        // NAME METHOD two words" passes "two words" as the argument. Repeated spaces between the
        // first words are dropped.
        string[] p = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and keeps the loop going.
        if (p.Length == 0) return true;
        switch (p[0])
        {
            // A missing or malformed argument throws from the index or the parse, and the
            // exception goes to the caller.
            case "frames": Frames(int.Parse(p[1])); break;
            case "axis": Axis(float.Parse(p[1], CultureInfo.InvariantCulture)); break;
            case "press": Press(p[1]); break;
            case "release": Release(p[1]); break;
            case "send": Send(p[1], p[2], p.Length > 3 ? p[3] : null); break;
            case "state": StateExit(p[1]); break;
            case "status": output.WriteLine(Status()); break;
            case "look": output.WriteLine(Look(p[1])); break;
            // This is the only command that returns false.
            case "quit": Application.Quit(); return false;
            default: output.WriteLine("commands: frames N | axis X | press NAME | release NAME | send NAME METHOD [ARG] | state NAME | status | look NAME | quit"); break;
        }
        return true;
    }
}
