/*
 * Drives the game from text commands and reports on it: Click presses a menu button only while its
 * panel is shown, Press holds keys for a number of 0.02 s frames, and State builds one line of
 * values. Every value is read fresh through GameObject.Find, so it reflects the scene after the
 * last frame run.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    static readonly string[] keyNames = { "left", "right", "up", "down", "jump" };

    public static Retry_script Panels => GameObject.Find("Canvas").GetComponent<Retry_script>();

    public static void Click(string button)
    {
        var panels = Panels;
        if (button == "start" && panels.startPanel.activeSelf) panels.startLevel();
        if (button == "replay" && panels.retryPanel.activeSelf) panels.replayLevel();
        if (button == "finish" && panels.finishPanel.activeSelf) panels.finishLevel();
        Engine.Frame();
    }

    public static bool Press(string keys, float seconds)
    {
        var held = keys.Split('+');
        // Any unknown key name fails the whole command before any input is set; "wait" skips the
        // check and, naming no key, holds nothing.
        if (keys != "wait" && held.Except(keyNames).Any()) return false;
        Input.state["Horizontal"] = (held.Contains("right") ? 1 : 0) - (held.Contains("left") ? 1 : 0);
        Input.state["Vertical"] = (held.Contains("up") ? 1 : 0) - (held.Contains("down") ? 1 : 0);
        Input.state["Jump"] = held.Contains("jump") ? 1 : 0;
        // The frame count is rounded: 1 s gives 50 frames, while 0.01 s gives 0.5, which
        // Math.Round takes to 0, so no frame runs.
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Engine.Frame();
        Input.state.Clear();
        return true;
    }

    public static int Count(string parent) => GameObject.Find(parent).transform.childCount;

    /// <summary>
    /// Lives is the number of heart Images still enabled, from 0 to 3.
    /// </summary>
    public static int Lives => Enumerable.Range(1, 3).Count(i => GameObject.Find("Heart " + i).GetComponent<Image>().enabled);

    public static string Panel =>
        Panels.startPanel.activeSelf ? "start" : Panels.retryPanel.activeSelf ? "retry" : Panels.finishPanel.activeSelf ? "finish" : "none";

    public static string Score => GameObject.Find("Score").GetComponent<TextMeshProUGUI>().text;

    public static string State()
    {
        var player = GameObject.Find("Player")?.transform.position;
        return $"t={Time.time:0.00} player={(player is { } p ? $"({p.x:0.00}, {p.y:0.00})" : "gone")} lives={Lives} " +
            $"score={Score} coins={Count("Spawn Collectibles")} patrols={Count("Spawn Patrols")} " +
            $"followers={Count("Spawn Follower")} pingpongs={Count("Spawn Ping Pongs")} buffs={Count("Spawn Buffs")} fireballs={Count("Fireballs")} " +
            $"power={(Player_Movement.killState ? "on" : "off")} panel={Panel}";
    }
}
