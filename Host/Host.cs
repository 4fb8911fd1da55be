// The start: does the engine's part for the game's scripts and no more. It registers the scenes in
// build order, steps the loop in fixed steps of 0.02 s, plays the animation assets' part and passes
// typed commands on as the Input System and the UI would.
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class Host
{
    const float DeathClip = 1, PanelFade = .5f;
    readonly NotifyGameOver deathState = new NotifyGameOver();
    Player mourned;
    float deathTime;

    public Host()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.Register(("TitleScreen", Scenes.TitleScreen), ("Main", Scenes.MainScene));
        SceneManager.LoadScene(0);
        Step(null);
    }

    /// <summary>Passes one command on in the next step of the loop (after the seconds of a wait) and tells the state.</summary>
    public string Run(string command)
    {
        string[] words = command.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        Action input;
        switch (words[0])
        {
            case "move":
                float[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
                input = () => Send("OnMove", new Vector2(xy[0], xy[1]));
                break;
            case "interact":
            case "release":
                input = () => Send("OnInteract", words[0] == "interact" ? 1f : 0f);
                break;
            case "menu":
                input = () => Send("OnMenu");
                break;
            case "other":
                input = () => Send("OnOther");
                break;
            case "key":
                input = () => Input.SetButtonDown(arg);
                break;
            case "click":
                // The buttons' handlers sit with a titleScreenHandler: the title's menu, Main's game-over panel.
                input = () => Object.FindObjectOfType<titleScreenHandler>().gameObject.SendMessage(arg);
                break;
            case "gamepad":
                input = () => Scheme("Gamepad", new Gamepad());
                break;
            case "keyboard":
                input = () => Scheme("Keyboard&Mouse", new InputDevice());
                break;
            case "wait":
                for (int i = Mathf.RoundToInt(float.Parse(arg) / Time.fixedDeltaTime); i > 1; i--) Step(null);
                input = null;
                break;
            default:
                return "unknown command: " + command;
        }
        Step(input);
        return Status();
    }

    /// <summary>An action's message to the PlayerInput's object, as the Send Messages behaviour sends it.</summary>
    static void Send(string message, object value = null) =>
        Object.FindObjectOfType<PlayerInput>().gameObject.SendMessage(message, new InputValue(value));

    static void Scheme(string scheme, InputDevice device)
    {
        var input = Object.FindObjectOfType<PlayerInput>();
        input.currentControlScheme = scheme;
        input.devices = new[] { device };
    }

    /// <summary>One step of the loop, then the animation assets' part.</summary>
    void Step(Action input)
    {
        Engine.Step(input);
        // When the player's death clip ends, its state's NotifyGameOver runs.
        var player = Object.FindObjectOfType<Player>();
        deathTime = player && player.animator.GetBool("dead") ? deathTime + Time.deltaTime : 0;
        if (deathTime >= DeathClip && player != mourned)
        {
            mourned = player;
            deathState.OnStateExit(player.animator, default, 0);
        }
        // Once "gameOver" is set, the panel fades in to alpha 1.
        var panel = Object.FindObjectOfType<UIGameOver>();
        if (panel && panel.animator.GetBool("gameOver"))
        {
            var group = panel.GetComponent<CanvasGroup>();
            group.alpha = Mathf.Min(1, group.alpha + Time.deltaTime / PanelFade);
        }
    }

    /// <summary>
    /// Scene, game time, score, oxygen, rooms (broken ones marked), player, camera size; then what
    /// is on: the alarm, head light, repair bar, prompts, glow, pointers, popups, rumble, game over.
    /// </summary>
    public string Status()
    {
        string status = $"{SceneManager.GetActiveScene().name} {Time.timeSinceLevelLoad:0.00}s";
        var house = Object.FindObjectOfType<House>();
        var player = Object.FindObjectOfType<Player>();
        if (!house || !player) return status;
        var score = Object.FindObjectOfType<ScoreManager>();
        var fix = Object.FindObjectOfType<UIFix>().progress;
        var panel = Object.FindObjectOfType<UIGameOver>();
        var pad = player.input.devices[0] as Gamepad;
        var block = new MaterialPropertyBlock();
        return status + $" | score {score.score} | oxygen {house.oxygen:0.0}/{house.maxOxygen:0}"
            + " | rooms " + string.Join(" ", house.rooms.Select(r => r.gameObject.name + (r.broken ? "(broken)" : "")))
            + $" | player ({player.transform.position.x:0.00}, {player.transform.position.y:0.00}) facing {(player.spRend.transform.localScale.x < 0 ? "right" : "left")}"
            + $" in {(player.currRoom ? player.currRoom.gameObject.name : "none")} | {(player.dead ? "dead" : "alive")}"
            + $" | camera {Camera.main.orthographicSize:0.0}{(Camera.main.transform.localPosition != Scenes.CameraRest ? " shaking" : "")}"
            + On(house.alarmSource.isPlaying, "alarm") + On(player.headLight.intensity > 0, "head light")
            + On(fix.enabled, $"repair {fix.fillAmount * 100:0}%")
            + On(house.GetComponentsInChildren<TutorialButton>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.gameObject.name + " prompt" + (t.animator.GetBool("gamepad") ? " (gamepad)" : "")))
            + On(house.GetComponentsInChildren<GlowReactor>().Where(g => { g.spRend.GetPropertyBlock(block); return block.GetFloat("_OutlineSize") > 0; }).Select(g => "glow"))
            + On(Object.FindObjectOfType<UIIndicatorManager>().GetComponentsInChildren<UIIndicator>().Select(i => i.pointingTo.gameObject.name + " " + i.text.text))
            + On(score.target.GetComponentsInChildren<PointGainBoxBehavior>().Select(b => "+" + b.text.text))
            + On(pad != null && pad.highFrequency > 0, $"rumble {pad?.lowFrequency:0.0}/{pad?.highFrequency:0.0}")
            + On(panel.animator.GetBool("gameOver"), $"game over, score {panel.scoreText.text}{(panel.GetComponent<CanvasGroup>().alpha == 1 ? "" : " (fading in)")}");
    }

    static string On(bool on, string text) => on ? " | " + text : "";

    static string On(IEnumerable<string> texts) => On(texts.Any(), string.Join(", ", texts));
}
