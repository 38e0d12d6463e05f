/*
 * Plays the scene through whole scenarios, one per test. Each test seeds the random generator,
 * starts the level with Play.Begin or by hand, then drives input and time through Host. It then
 * checks the panel shown, Time.timeScale, lives, score and the objects under the named spawn
 * containers. Fixed seeds keep spawn positions repeatable, so the exact counts and timings below
 * are checked against those seeds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using static Play;

public class JobTests
{
    /// <summary>
    /// Looked up on each access, so it always refers to the tilemap of the scene most recently
    /// loaded.
    /// </summary>
    static Tilemap Map => GameObject.Find("platforms").GetComponent<Tilemap>();

    [Fact]
    public void StartButtonUnpausesSpawnsAndRestartsTheBuffTimer()
    {
        // Seeds and loads by hand instead of calling Begin, because the paused start panel must be
        // seen before it is clicked.
        Random.InitState(2);
        SampleScene.Load();
        Assert.Equal(("start", 0f), (Host.Panel, Time.timeScale));
        Host.Click("start");
        Assert.Equal(("none", 1f), (Host.Panel, Time.timeScale));
        // A patrol's position shifted by (-0.3125, -0.9375) must fall in a platform cell, so every
        // patrol stands on a tile, while the follower's own cell is empty.
        Assert.All(Children("Spawn Patrols"), p => Assert.True(Map.HasTile(Map.WorldToCell(p.position + new Vector3(-0.3125f, -0.9375f, 0)))));
        Assert.Equal(2, Children("Spawn Patrols").Length);
        Assert.False(Map.HasTile(Map.WorldToCell(Assert.Single(Children("Spawn Follower")).position)));

        Host.Press("wait", 10);
        Host.Press("right", 0.5f);
        // After this route a life is lost and the level returns to the start panel within 3
        // seconds.
        Assert.True(Until(() => Host.Panel == "start", 3));
        Host.Click("start");
        // A restart resets the enemies to 2 patrols and 1 follower, even though more than 10
        // seconds have passed.
        Assert.Equal((2, 1), (Children("Spawn Patrols").Length, Children("Spawn Follower").Length));
        Host.Press("wait", 10);
        Assert.Equal((2, "none"), (Host.Lives, Host.Panel));
        // Only 10 seconds pass after the restart, and the buff appears at 15 seconds, so an empty
        // container shows the buff timer started again from zero instead of continuing past 20.
        Assert.Empty(Children("Spawn Buffs"));
    }

    [Fact]
    public void PlayerRunsAtSpeedFacingTheWayItRuns()
    {
        Begin();
        Host.Press("wait", 0.5f);
        Host.Press("left", 0.5f);
        // Starting from x 0, running left for 0.5 s ends between -2 and -1.8, which is about 3.6
        // to 4 units per second.
        Assert.InRange(Player.position.x, -2f, -1.8f);
        // A scale of 7.8 means facing left and -7.8 means facing right.
        Assert.Equal(7.8f, Player.localScale.x);
        Host.Press("right", 0.1f);
        Assert.Equal(-7.8f, Player.localScale.x);
    }

    [Fact]
    public void JumpLiftsForUpToAHalfSecondThenGlidesAndDives()
    {
        Begin();
        Host.Press("wait", 0.5f);
        float fastest = 0;
        // Holds jump for 20 steps of 0.02 s, 0.4 s in all, and records the peak upward speed. The
        // flag is still set at 0.4 s and is cleared by 0.7 s, past the half-second lift.
        for (int i = 0; i < 20; i++)
        {
            Host.Press("jump", 0.02f);
            fastest = System.Math.Max(fastest, Body.velocity.y);
        }
        Assert.True(Flag("isJumped"));
        Host.Press("jump", 0.3f);
        Assert.False(Flag("isJumped"));
        Assert.InRange(fastest, 6, 7);

        Host.Press("wait", 0.5f);
        Host.Press("up", 0.1f);
        // Up caps the fall at -1 while gliding. Down then sets a fixed -6 dive and ends the glide,
        // and the player is still counted as falling.
        Assert.Equal((-1f, true), (Body.velocity.y, Flag("isGliding")));
        Host.Press("down", 0.1f);
        Assert.Equal((-6f, true, false), (Body.velocity.y, Flag("isDiving"), Flag("isGliding")));
        Assert.True(Flag("isFalling"));
    }

    [Fact]
    public void EnemiesCostLivesUntilTheRetryPanel()
    {
        Begin();
        // Starts with 3 lives. Each patrol touch costs one, knocks the player upward and off the
        // bottom below y -4.375, and brings back the start panel. A touch at 0 lives instead shows
        // retry and destroys the player.
        for (int lives = 2; lives > 0; lives--)
        {
            Host.Press("wait", 1.5f);
            Put(Children("Spawn Patrols")[0].position);
            Host.Press("wait", 0.02f);
            Assert.Equal(lives, Host.Lives);
            Assert.True(Body.velocity.y > 0);
            Assert.True(Until(() => Player.position.y < -4.375f, 3));
            Assert.True(Until(() => Host.Panel == "start", 3));
            Host.Click("start");
        }
        Host.Press("wait", 1.5f);
        Put(Children("Spawn Follower")[0].position);
        Host.Press("wait", 0.02f);
        Assert.Equal((0, "retry"), (Host.Lives, Host.Panel));
        Assert.Null(Player);
    }

    [Fact]
    public void FallingOffTheScreenResetsAndPausesOnTheStartPanel()
    {
        Begin();
        // The buff appears between 14.9 and 15.1 seconds, so exactly one is present here.
        Host.Press("wait", 15.1f);
        Assert.Single(Children("Spawn Buffs"));
        Put(Children("Spawn Patrols")[0].position);
        Assert.True(Until(() => Host.Panel == "start", 3));
        // The reset puts the player back at (0, -3.75), pauses the game and empties all four spawn
        // containers.
        Assert.Equal((new Vector3(0, -3.75f, 0), 0f), (Player.position, Time.timeScale));
        Assert.All(new[] { "Spawn Patrols", "Spawn Follower", "Fireballs", "Spawn Buffs" }, parent => Assert.Empty(Children(parent)));
    }

    [Fact]
    public void CoinsAboveEveryTileScoreAndTheLastOneFinishes()
    {
        Begin();
        string Sprite(Transform coin) => coin.GetComponent<SpriteRenderer>().sprite.name;
        var coins = Children("Spawn Collectibles");
        // Range(-20, 40) covers cells -20 to 19 on both axes, and every platform tile in that
        // square must have exactly one coin.
        var tiles = from x in Enumerable.Range(-20, 40) from y in Enumerable.Range(-20, 40) where Map.HasTile(new(x, y, 0)) select new Vector3Int(x, y, 0);
        Assert.Equal(tiles.Count(), coins.Length);
        // Each coin sits at its tile's world corner plus (0.3125, 0.9365).
        Assert.All(tiles, t => Assert.Contains(Map.CellToWorld(t) + new Vector3(0.3125f, 0.9365f, 0), coins.Select(c => c.position)));

        var activated = Assert.Single(coins, c => Sprite(c) == "bomb_activate");
        Put(coins.First(c => Sprite(c) == "bomb").position + new Vector3(0, 0.1f, 0));
        Host.Press("wait", 0.1f);
        // A plain bomb scores 100, and the one activated bomb adds 1000, taking the total to 1100.
        // Another activated bomb then takes its place, so there is still exactly one.
        Assert.Equal(100, Coin_Script.totalCoins);
        Put(activated.position + new Vector3(0, 0.1f, 0));
        Host.Press("wait", 0.1f);
        Assert.Equal(1100, Coin_Script.totalCoins);
        Assert.Single(Children("Spawn Collectibles"), c => Sprite(c) == "bomb_activate");

        // Object.Destroy takes effect only at the end of the frame, so the wait is needed before
        // the children are read again.
        foreach (var coin in Children("Spawn Collectibles").Skip(1)) Object.Destroy(coin.gameObject);
        Host.Press("wait", 0.1f);
        Put(Children("Spawn Collectibles")[0].position + new Vector3(0, 0.1f, 0));
        Host.Press("wait", 0.1f);
        // Taking the last coin opens the finish panel and pauses the game.
        Assert.Equal(("finish", 0f), (Host.Panel, Time.timeScale));
    }

    [Fact]
    public void ScoreTextShowsTheCoinTotal()
    {
        Begin();
        Assert.Equal("0", Host.Score);
        // totalCoins is static and can be set directly. The score text shows the new value once a
        // frame has run.
        Coin_Script.totalCoins = 1300;
        Host.Press("wait", 0.02f);
        Assert.Equal("1300", Host.Score);
    }

    [Fact]
    public void BuffStartsEightSecondsOfPowerMode()
    {
        Begin();
        Host.Press("wait", 14.9f);
        Assert.Empty(Children("Spawn Buffs"));
        Host.Press("wait", 0.2f);
        // The buff spawns at (0, 0). Holding jump for 0.8 s from the floor reaches it and turns on
        // power mode.
        Assert.Equal(new Vector3(0, 0, 0), Assert.Single(Children("Spawn Buffs")).position);
        Host.Press("jump", 0.8f);
        Assert.Empty(Children("Spawn Buffs"));
        Assert.True(Player_Movement.killState);

        var enemies = Children("Spawn Patrols").Concat(Children("Spawn Follower")).ToArray();
        // In power mode each enemy carries exactly one Bubble(Clone) child, and patrols stay where
        // they are.
        Assert.All(enemies, e => Assert.Equal("Bubble(Clone)", Assert.Single(e.Cast<Transform>()).gameObject.name));
        var patrol = Children("Spawn Patrols")[0];
        var at = patrol.position;
        Host.Press("wait", 1);
        Assert.Equal(at, patrol.position);
        Put(at + new Vector3(0, 0.65f, 0));
        Host.Press("wait", 0.04f);
        // Landing 0.65 above a frozen patrol removes it and scores 200 without costing a life.
        Assert.Equal(("200", 3), (Host.Score, Host.Lives));
        Assert.False(Children("Spawn Patrols").Contains(patrol));

        Host.Press("wait", 7);
        // About 8.8 s after the jump began, power mode has ended, with no panel open and every
        // bubble removed.
        Assert.Equal((false, "none"), (Player_Movement.killState, Host.Panel));
        Assert.All(Children("Spawn Patrols").Concat(Children("Spawn Follower")), e => Assert.Equal(0, e.childCount));
    }

    [Fact]
    public void PatrolsWaitThenWalkTurningAndOneMoreComesEveryTenSeconds()
    {
        Begin();
        var patrol = Children("Spawn Patrols")[0];
        var at = patrol.position;
        Host.Press("wait", 1.2f);
        Assert.Equal(at, patrol.position);
        var facing = patrol.localScale.x;
        Host.Press("wait", 0.5f);
        // A patrol stays still for at least 1.2 s, then walks and turns within 5 s. The 8.3 s wait
        // brings the total past 10 s, enough for a third patrol.
        Assert.NotEqual(at.x, patrol.position.x);
        Assert.True(Until(() => patrol.localScale.x != facing, 5));
        Host.Press("wait", 8.3f);
        Assert.Equal(3, Children("Spawn Patrols").Length);
    }

    [Fact]
    public void PingPongsFlyDiagonallyBounceAndSpin()
    {
        Begin();
        Assert.True(Until(() => Children("Spawn Ping Pongs").Length == 1, 20));
        Host.Press("wait", 0.02f);
        var pingPong = Children("Spawn Ping Pongs")[0];
        var body = pingPong.GetComponent<Rigidbody2D>();
        var (velocity, angle) = (body.velocity, pingPong.eulerAngles.z);
        // A ping-pong moves at 3 on each axis. After a bounce the direction changes but the speed
        // stays the same, and its z rotation has grown.
        Assert.Equal((3f, 3f), (System.Math.Abs(velocity.x), System.Math.Abs(velocity.y)));
        Assert.True(Until(() => body.velocity != velocity, 5));
        Assert.Equal((3f, 3f), (System.Math.Abs(body.velocity.x), System.Math.Abs(body.velocity.y)));
        Assert.True(pingPong.eulerAngles.z > angle);
    }

    [Fact]
    public void FollowersFaceThePlayerThenFallAndOneMoreComesEveryTenSeconds()
    {
        Begin();
        Host.Press("wait", 0.02f);
        var follower = Assert.Single(Children("Spawn Follower"));
        var at = follower.position;
        // A follower takes scale -7.8 when the player is to its right and 7.8 otherwise.
        Assert.Equal(at.x < Player.position.x ? -7.8f : 7.8f, follower.localScale.x);
        Host.Press("wait", 1.2f);
        Assert.Equal(at, follower.position);
        Host.Press("wait", 0.5f);
        // It holds still for 1.2 s and has dropped by 1.7 s. By about 10.1 s a second follower has
        // come.
        Assert.True(follower.position.y < at.y);
        Host.Press("wait", 8.4f);
        Assert.Equal(2, Children("Spawn Follower").Length);
    }

    [Fact]
    public void FireballGoesAfterFifteenSeconds()
    {
        Begin();
        Host.Press("wait", 14.9f);
        // A fireball exists at 14.9 s and is gone by 15.1 s, and the untouched player keeps all 3
        // lives.
        Assert.Single(Children("Fireballs"));
        Host.Press("wait", 0.2f);
        Assert.Empty(Children("Fireballs"));
        Assert.Equal(3, Host.Lives);
    }

    [Fact]
    public void ReplayAndFinishLoadTheLevelAgain()
    {
        // Runs once for each Retry_script button. Taking a 100 coin and touching a fireball
        // changes score and lives first, so the reset to 0, 3, start panel and pause can be seen.
        foreach (var button in new System.Action<Retry_script>[] { r => r.replayLevel(), r => r.finishLevel() })
        {
            Begin();
            Put(Children("Spawn Collectibles")[1].position + new Vector3(0, 0.1f, 0));
            Host.Press("wait", 0.1f);
            Put(Children("Fireballs")[0].position);
            Host.Press("wait", 0.1f);
            Assert.Equal(("100", 2), (Host.Score, Host.Lives));
            button(Host.Panels);
            Host.Press("wait", 0.1f);
            Assert.Equal(("0", 3, "start", 0f), (Host.Score, Host.Lives, Host.Panel, Time.timeScale));
        }
    }
}
