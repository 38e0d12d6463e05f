/*
 * Gives every test the same helpers: find the player, start the seeded level, list spawned
 * children, move the player and step frames until a condition holds.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static Transform Player => GameObject.Find("Player")?.transform;
    /// <summary>
    /// Needs a live player, because Player is null once it is destroyed.
    /// </summary>
    public static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    public static bool Flag(string name) => Player.GetComponent<Animator>().GetBool(name);

    public static void Begin(int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        SampleScene.Load();
        Host.Click("start");
    }

    /// <summary>
    /// Copies only the direct children into an array, so later destruction does not change the
    /// snapshot.
    /// </summary>
    public static Transform[] Children(string parent) => GameObject.Find(parent).transform.Cast<Transform>().ToArray();

    public static void Put(Vector3 position) => Player.position = position;

    public static bool Until(Func<bool> done, float seconds)
    {
        // Allows seconds / 0.02 frames, so 3 seconds gives at most 150 Engine.Frame calls. It
        // stops early once done() is true and returns the final check.
        for (int i = 0; i < seconds / 0.02f && !done(); i++) Engine.Frame();
        return done();
    }
}
