using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using static Play;

public class JobTests
{
    static Tilemap Map => GameObject.Find("platforms").GetComponent<Tilemap>();

    [Fact]
    public void StartButtonUnpausesSpawnsAndRestartsTheBuffTimer()
    {
        Random.InitState(1);
        SampleScene.Load();
        Assert.Equal(("start", 0f), (Host.Panel, Time.timeScale));
        Host.Click("start");
        Assert.Equal(("none", 1f), (Host.Panel, Time.timeScale));
        Assert.All(Children("Spawn Patrols"), p => Assert.True(Map.HasTile(Map.WorldToCell(p.position + new Vector3(-0.3125f, -0.9375f, 0)))));
        Assert.Equal(2, Children("Spawn Patrols").Length);
        Assert.False(Map.HasTile(Map.WorldToCell(Assert.Single(Children("Spawn Follower")).position)));

        Host.Press("wait", 10);
        Host.Press("right", 0.5f);
        Assert.True(Until(() => Host.Panel == "start", 3));
        Host.Click("start");
        Assert.Equal((2, 1), (Children("Spawn Patrols").Length, Children("Spawn Follower").Length));
        Host.Press("wait", 10);
        Assert.Empty(Children("Spawn Buffs"));
    }

    [Fact]
    public void PlayerRunsAtSpeedFacingTheWayItRuns()
    {
        Begin();
        Host.Press("wait", 0.5f);
        Host.Press("left", 0.5f);
        Assert.InRange(Player.position.x, -2f, -1.8f);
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
        Assert.Equal((-1f, true), (Body.velocity.y, Flag("isGliding")));
        Host.Press("down", 0.1f);
        Assert.Equal((-6f, true, false), (Body.velocity.y, Flag("isDiving"), Flag("isGliding")));
        Assert.True(Flag("isFalling"));
    }
}
