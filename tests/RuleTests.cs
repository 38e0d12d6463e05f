/*
 * Checks game rules at their edges. These are power mode scoring and spawn holds, the follower
 * limit, how many turns a patrol makes, and when a jump can start or must end. Tests share the
 * Play helpers and seeded scene of JobTests.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests
{
    [Fact]
    public void InPowerModeEnemiesCostNoLifeButFireballsDo()
    {
        Begin();
        var spawner = GameObject.Find("Spawn Buffs").GetComponent<Spawn_Buffs>();
        // Spawns the buff at (0, 0) from the spawner's own prefab, without waiting the 15 seconds.
        Object.Instantiate(spawner.prefab, new Vector2(0, 0), Quaternion.identity, spawner.parent);
        Host.Press("jump", 0.8f);
        Host.Press("wait", 1);
        Put(Children("Spawn Patrols")[0].position + new Vector3(0, 0.65f, 0));
        Host.Press("wait", 0.04f);
        Assert.Equal(("200", 3), (Host.Score, Host.Lives));
        Put(Children("Fireballs")[0].position);
        Host.Press("wait", 0.1f);
        // A fireball still costs a life in power mode, taking lives from 3 to 2.
        Assert.Equal(2, Host.Lives);
    }

    [Fact]
    public void PowerModeHoldsBackPatrolsAndBuffs()
    {
        Begin();
        Host.Press("wait", 15.1f);
        Host.Press("jump", 0.8f);
        Assert.True(Player_Movement.killState);
        int patrols = Children("Spawn Patrols").Length;
        Host.Press("wait", 7);
        // 15.1 + 0.8 + 7 s crosses the 20-second patrol spawn, yet the count stays the same while
        // power mode lasts.
        Assert.Equal(patrols, Children("Spawn Patrols").Length);
        Assert.True(Until(() => !Player_Movement.killState, 1));
        Host.Press("wait", 7);
        Assert.Equal("none", Host.Panel);
        // After power mode ends, 7 more seconds bring no panel and no new buff.
        Assert.Empty(Children("Spawn Buffs"));
    }

    [Fact]
    public void NoFifthFollower()
    {
        // With seed 11 there are four followers by 30.1 s: the first plus one at 10, 20 and 30 s.
        // Ten more seconds add none.
        Begin(11);
        Host.Press("wait", 30.1f);
        Assert.Equal(4, Children("Spawn Follower").Length);
        Host.Press("wait", 10);
        Assert.Equal(4, Children("Spawn Follower").Length);
    }

    [Fact]
    public void PatrolTurnsFourToSixTimesThenWalksOff()
    {
        Begin();
        var patrol = Children("Spawn Patrols")[0];
        var (facing, turns) = (patrol.localScale.x, 0);
        Assert.True(Until(() =>
        {
            // Counts each change of facing until the patrol leaves the container, allowing up to
            // 40 s.
            if (patrol.localScale.x != facing) (facing, turns) = (patrol.localScale.x, turns + 1);
            return !Children("Spawn Patrols").Contains(patrol);
        }, 40));
        Assert.InRange(turns, 4, 6);
    }

    [Fact]
    public void NoJumpInMidAirAndAPlatformOverheadEndsTheJump()
    {
        Begin();
        Host.Press("wait", 0.5f);
        Host.Press("jump", 0.8f);
        // While the player is in the air, jump presses neither raise the upward speed nor set
        // isJumped.
        for (int i = 0; i < 10; i++)
        {
            var rising = Body.velocity.y;
            Host.Press("jump", 0.02f);
            Assert.True(Body.velocity.y < rising);
            Assert.False(Flag("isJumped"));
        }
        Host.Press("wait", 2);
        Host.Press("left", 1.4f);
        // After landing and walking left under a platform, the jump is already cleared and the
        // player is no longer rising, below y -2.9.
        Host.Press("jump", 0.4f);
        Assert.False(Flag("isJumped"));
        Assert.True(Body.velocity.y <= 0 && Player.position.y < -2.9f);
    }
}
