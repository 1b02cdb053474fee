/*
 * Xunit tests that start a race or load a scene through the shared Play base, drive it with
 * scripted Run commands, then check object transforms, time scale and lines written to the shared
 * log. Scene reloads are detected by counting "Scene loaded" lines in that log.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : Play
{
    [Fact]
    public void ReleasingRReloadsTheScene()
    {
        Race(0, 0);
        Assert.False(Shown("StartPanel"));
        Run("key R", "wait 0.02");
        Assert.True(Shown("StartPanel") && Time.timeScale == 0);
        // Exactly two GP loads are expected: the one before the key press and the one it triggers.
        Assert.Equal(2, log.ToString().Split('\n').Count(l => l.StartsWith("Scene loaded: GP")));
    }

    [Fact]
    public void SceneEffectsSpinEmitFollowAndPoint()
    {
        Race(0, 0);
        float spin = Find("Env0Coin0").transform.eulerAngles.y;
        Run("wait 0.2");
        // After 0.2 s the coin's yaw must have grown by 10 degrees; the modulo keeps wrap-around
        // comparable, so 355 becomes 5.
        Assert.Equal((spin + 10) % 360, Find("Env0Coin0").transform.eulerAngles.y, 2);
        Assert.Equal(new[] { 3001, 3002 }, Find("Water").GetComponent<Renderer>().sharedMaterials.Select(m => m.renderQueue));
        Find("Car0").transform.position = new Vector3(3, 4, 5);
        Run("wait 0.02");
        Assert.Equal(new Vector3(3, 4, 5), Find("Camera").transform.position);
        Run("enter Car0 L0C0", "wait 0.04");
        Vector3 to = Find("L0C1").transform.position - Find("Arrow").transform.position;
        // Atan2(x, z) gives the yaw from +z toward +x that aims the arrow at L0C1, converted here
        // from radians to degrees.
        Assert.Equal(Math.Atan2(to.x, to.z) * 180 / Math.PI, Find("Arrow").transform.eulerAngles.y, 2);
        var emitter = Find("Env0Emitter").GetComponent<ParticleSystem>();
        bool stopped = false, restarted = false;
        // 1250 steps of 0.02 s allow 25 seconds of game time, and the loop ends early once a
        // restart is seen.
        for (int frame = 0; frame < 1250 && !restarted; frame++)
        {
            Run("wait 0.02");
            // The stopped flag latches, so a restart counts only after the emitter has been seen
            // stopped.
            stopped |= !emitter.isPlaying;
            restarted = stopped && emitter.isPlaying;
        }
        Assert.True(restarted);
    }

    [Fact]
    public void BrakeZonesDrawTranslucentRedCubesOfTheirColliderSize()
    {
        Load(2);
        Run("gizmos");
        var cubes = log.ToString().Split('\n').Where(l => l.StartsWith("Gizmos.DrawCube")).ToArray();
        Assert.Equal(2, cubes.Length);
        Assert.StartsWith("Gizmos.DrawCube at (0, 0, 50) size (10, 4, 20)", cubes[0]);
        Assert.StartsWith("Gizmos.DrawCube at (100, 0, 50) size (10, 4, 20)", cubes[1]);
        // TrimEnd drops trailing whitespace or a carriage return that would break EndsWith.
        Assert.All(cubes, c => Assert.EndsWith("color RGBA(1, 0, 0, 0.25)", c.TrimEnd()));
    }
}
