/*
 * Builds the level in code: Load registers Build under the scene name and runs one frame, which
 * calls it. Build places the camera, tile platforms, border walls and player, stores enemy, buff,
 * coin, bubble and ping pong templates in Resources, adds their spawners, and wires the canvas
 * hearts, score and panels into the player and Retry_script. Make, Body and Box hold the shared
 * setup for objects, rigidbodies and sized colliders.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class SampleScene
{
    public static void Load()
    {
        SceneManager.builders["SampleScene"] = Build;
        SceneManager.LoadScene("SampleScene");
        // LoadScene only records the name; this frame runs Build and then Start on the new
        // behaviours, so the scene is ready before the first state line.
        Engine.Frame();
    }

    static void Build()
    {
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();

        var grid = Make("Grid").AddComponent<Grid>();
        // With cells 0.625 square, the row at y=-4 spans world y -2.5 to -1.875, and its x range
        // -12..-6 spans -7.5 to -3.125.
        grid.cellSize = new Vector3(0.625f, 0.625f, 0);
        var platforms = Make("platforms", parent: grid.transform, layer: "Platform");
        platforms.AddComponent<TilemapCollider2D>();
        var map = platforms.AddComponent<Tilemap>();
        // Each tuple fills one row from x=from to x=to inclusive at height y, giving six platforms
        // at three heights.
        foreach (var (from, to, y) in new[] { (-12, -6, -4), (5, 11, -4), (-9, -3, 0), (3, 9, 0), (-12, -8, 4), (8, 12, 4) })
            for (int x = from; x <= to; x++)
                map.SetTile(new Vector3Int(x, y, 0), new TileBase());

        // The floor's top edge sits at -4.6875 + 0.3125 = -4.375, so the player made below, whose
        // bottom is at -3.75 - 0.4 = -4.15, starts above it and falls onto it.
        Box<BoxCollider2D>(Make("Floor", 0, -4.6875f, "Border", layer: "Border"), 19, 0.625f);
        Box<BoxCollider2D>(Make("Ceiling", 0, 5.3125f, "Border", layer: "Border"), 19, 0.625f);
        Box<BoxCollider2D>(Make("Left Wall", -9.2f, 0, "Border", layer: "Border"), 0.625f, 11);
        Box<BoxCollider2D>(Make("Right Wall", 9.2f, 0, "Border", layer: "Border"), 0.625f, 11);

        var player = Make("Player", 0, -3.75f, "Player");
        Body(player, RigidbodyType2D.Dynamic);
        Box<CapsuleCollider2D>(player, 0.5f, 0.8f);
        var movement = player.AddComponent<Player_Movement>();
        movement.speed = 4;
        movement.animator = player.AddComponent<Animator>();

        // Resources.Add removes the template from the scene, so its scripts get no frames and Find
        // cannot reach it; the spawner keeps it as its prefab.
        var patrol = Resources.Add("Patrol", Make("Patrol", tag: "Enemy"));
        Body(patrol, RigidbodyType2D.Static);
        Box<BoxCollider2D>(patrol, 0.5f, 0.5f).enabled = false;
        patrol.AddComponent<Patrol_Script>().speed = 2;
        var patrols = Make("Spawn Patrols").AddComponent<Spawn_Patrols>();
        (patrols.prefab, patrols.parent) = (patrol.transform, patrols.transform);

        var follower = Resources.Add("Follower", Make("Follower", tag: "Enemy"));
        Body(follower, RigidbodyType2D.Static);
        Box<CircleCollider2D>(follower, 0.5f, 0.5f).enabled = false;
        follower.AddComponent<Follower_Script>();
        var followers = Make("Spawn Follower").AddComponent<Spawn_Follower>();
        (followers.prefab, followers.parent) = (follower.transform, followers.transform);

        var buff = Resources.Add("Buff", Make("Buff", tag: "Buff"));
        Box<BoxCollider2D>(buff, 0.5f, 0.5f);
        buff.AddComponent<Buff_Script>();
        var buffs = Make("Spawn Buffs").AddComponent<Spawn_Buffs>();
        (buffs.prefab, buffs.parent) = (buff.transform, buffs.transform);

        var coin = Resources.Add("Coin", Make("Coin"));
        // As a trigger the coin is not solid: the player passes through it, and both sides get
        // OnTriggerEnter2D instead of a collision message.
        Box<BoxCollider2D>(coin, 0.3f, 0.3f).isTrigger = true;
        coin.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "bomb" };
        coin.AddComponent<Coin_Script>();
        var coins = Make("Spawn Collectibles").AddComponent<Spawn_Collectibles>();
        (coins.prefab, coins.parent) = (coin.transform, coins.transform);

        Make("Spawn Ping Pongs");
        var fireballs = Make("Fireballs");
        // The fireball is a live object, not a template, and its parent Fireballs is what the
        // state line counts.
        var fireball = Make("Fireball", 2, -4.125f, "Fireball", fireballs.transform);
        Box<BoxCollider2D>(fireball, 0.5f, 0.5f);
        fireball.AddComponent<Fireball_Movement>();

        Resources.Add("Bubble", Make("Bubble")).AddComponent<Bubble_Script>();
        var pingPong = Resources.Add("Ping pong", Make("Ping pong", tag: "Enemy"));
        // Gravity scale 0 and bounciness 1 keep the ping pong moving: a blocked axis flips its
        // velocity at full speed.
        Body(pingPong, RigidbodyType2D.Dynamic, 0).bounciness = 1;
        Box<BoxCollider2D>(pingPong, 0.5f, 0.5f);
        var script = pingPong.AddComponent<Ping_Pong_Script>();
        (script.torque, script.speedx, script.speedy) = (180, 3, 3);
        Resources.Add("bomb_activate", new Sprite { name = "bomb_activate" });

        var canvas = Make("Canvas");
        // The heart Images go to the player's hearts array, and their names are how Host.Lives
        // finds them.
        movement.hearts = new[] { 1, 2, 3 }.Select(i => Make("Heart " + i, parent: canvas.transform).AddComponent<Image>()).ToArray();
        var score = Make("Score", parent: canvas.transform);
        score.AddComponent<TextMeshProUGUI>();
        score.AddComponent<Score_Counter>();
        var retry = canvas.AddComponent<Retry_script>();
        retry.startPanel = Make("Start Panel", parent: canvas.transform);
        retry.retryPanel = Make("Retry Panel", parent: canvas.transform);
        retry.finishPanel = Make("Finish Panel", parent: canvas.transform);
        retry.retryPanel.SetActive(false);
        retry.finishPanel.SetActive(false);
        (retry.patrol, retry.follower, retry.fireball, retry.buffs) = (patrols.gameObject, followers.gameObject, fireballs, buffs.gameObject);
    }

    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", Transform parent = null, string layer = "Default")
    {
        var g = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        g.transform.position = new Vector3(x, y, 0);
        // The 7.8 scale does not reach the physics, which sizes boxes from collider size alone.
        g.transform.localScale = new Vector3(7.8f, 7.8f, 1);
        g.transform.parent = parent;
        return g;
    }

    static Rigidbody2D Body(GameObject g, RigidbodyType2D type, float gravityScale = 1)
    {
        var rb = g.AddComponent<Rigidbody2D>();
        (rb.bodyType, rb.gravityScale) = (type, gravityScale);
        return rb;
    }

    static T Box<T>(GameObject g, float width, float height) where T : Collider2D, new()
    {
        var c = g.AddComponent<T>();
        c.size = new Vector2(width, height);
        return c;
    }
}
