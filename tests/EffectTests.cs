/*
 * Checks the visual and audio effects, the world recentering and the iTween samples by driving the
 * host's scenes. Each test starts with either Load or StartLevel and then moves the clock with
 * Wait or single Loop.Step frames. It then checks objects found by name, component values, and the
 * lines printed to the host log, such as audio "[audio] play" entries. Spawn copies a prefab that
 * already sits in the scene, so objects it creates carry the "(Clone)" suffix, which Debris
 * matches.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The effects and the iTween samples through the host's scenes, then the rules they rest on.</summary>
public class EffectTests : GameTest
{
    /// <summary>A copy of one of the scene's prefabs, placed as the game would spawn it.</summary>
    static GameObject Spawn(string prefab, Vector3 at) => Object.Instantiate(Find(prefab), at, Quaternion.identity);

    /// <summary>
    /// Matches only the "(Clone)" name, so the Debris prefab object in the scene is never counted,
    /// only the pieces the wreck spawns.
    /// </summary>
    static GameObject[] Debris => Loop.Objects.Where(o => o.name == "Debris(Clone)").ToArray();

    [Fact]
    public void ShotDownPlaneExplodesWithASoundAndTheBlastClearsAway()
    {
        StartLevel(1);
        Find("Jet").transform.position = new Vector3(0, 50, 130);
        // The jet is first placed at height 50 and 130 ahead on z, then the rocket is fired. The
        // explosion must be active 1.5 s later and gone 3 s after that, so its lifetime falls
        // between those checks.
        Click("JetRocketButton", "RocketButton", "false");
        Wait(1.5f);
        Assert.True(Active("Explosion(Clone)"));
        // Either explosion clip passes, so which of the two gets picked does not matter.
        Assert.True(Printed("[audio] play explosion1") || Printed("[audio] play explosion2"));
        Wait(3);
        Assert.False(Active("Explosion(Clone)"));
    }

    [Fact]
    public void ExplosionPushesOnlyTheRigidbodiesWithinItsRadius()
    {
        Load("Level1");
        Rigidbody near = Spawn("Debris", new Vector3(0, 0, 10)).GetComponent<Rigidbody>();
        Rigidbody far = Spawn("Debris", new Vector3(0, 0, 40)).GetComponent<Rigidbody>();
        // Gravity is off, so any velocity can only come from the blast. The piece at 10 units must
        // move away and upward (positive z and y), and the piece at 40 must stay exactly at rest.
        near.useGravity = far.useGravity = false;
        Spawn("Explosion", Vector3.zero);
        Loop.Step(2);
        Assert.True(near.velocity.z > 0 && near.velocity.y > 0);
        Assert.Equal(Vector3.zero, far.velocity);
    }

    [Fact]
    public void WreckSpawnsScaledPushedDebrisAndEachPartGoesAfterItsLifetime()
    {
        Load("Level1");
        GameObject wreck = Spawn("JetWreck", new Vector3(0, 100, 0));
        Loop.Step(2);
        Assert.True(Printed("[audio] play jet_crash"));
        // Six pieces, each scaled to 2. Each stays within about 1.1 of the wreck on x and z, and
        // between 1.1 below and 2 above it.
        Assert.Equal(6, Debris.Length);
        foreach (GameObject part in Debris)
        {
            Assert.Equal(new Vector3(2, 2, 2), part.transform.localScale);
            Vector3 offset = part.transform.position - wreck.transform.position;
            Assert.True(System.Math.Abs(offset.x) <= 1.1f && offset.y >= -1.1f && offset.y <= 2 && System.Math.Abs(offset.z) <= 1.1f);
        }
        Assert.Contains(Debris, p => p.GetComponent<Rigidbody>().velocity.x != 0);
        // The debris is gone 2 s later while the wreck still exists, and the wreck is gone one
        // second after that. Destroyed objects convert to false.
        Wait(2);
        Assert.Empty(Debris);
        Assert.True(wreck);
        Wait(1);
        Assert.False(wreck);
    }

    [Fact]
    public void TrailTimeHoversAroundATenthOfASecond()
    {
        StartLevel(1);
        TrailRenderer trail = Get<TrailRenderer>("Trail");
        Wait(0.5f);
        // The 0.5 s wait comes first, then 100 frames are sampled one at a time. Every value must
        // stay within about 0.05 to 0.1, and both ends must be reached, so the trail time really
        // swings rather than sitting still.
        var times = Enumerable.Range(0, 100).Select(_ => { Loop.Step(); return trail.time; }).ToList();
        Assert.All(times, t => Assert.InRange(t, 0.049f, 0.101f));
        Assert.Contains(times, t => t < 0.051f);
        Assert.Contains(times, t => t > 0.099f);
    }

    [Theory]
    [InlineData(600, false)]
    [InlineData(800, true)]
    public void WorldRecentersWhenThePlayerPassesTheThreshold(float x, bool recentered)
    {
        // At x 600 nothing moves. At 800 the jet drops back below 10 and the building shifts by
        // the jet's x, from 200 to 200 - 800 = -600, with its height of 50 unchanged. The
        // threshold therefore lies between 600 and 800.
        StartLevel(1);
        Find("Jet").transform.position = new Vector3(x, 50, 0);
        Loop.Step();
        Assert.Equal(recentered, Find("Jet").transform.position.x < 10);
        Assert.Equal(recentered ? 200 - x : 200, Find("Building").transform.position.x);
        Assert.Equal(50, Find("Building").transform.position.y);
    }

    [Fact]
    public void LoadingLayerFadesOut()
    {
        Load("Level1");
        Image layer = Get<Image>("LoadingLayer");
        Wait(0.5f);
        // Alpha is between 0.4 and 0.7 after half a second and fully faded by 1.5 s.
        Assert.InRange(layer.color.a, 0.4f, 0.7f);
        Wait(1);
        Assert.True(layer.color.a <= 0);
    }

    [Fact]
    public void MainMenuIntroRunsRobotThenConverterThenJet()
    {
        Load("Level1");
        Assert.True(Active("IntroRobot") && !Active("IntroConverter"));
        // The robot clip runs for about 5 s. The converter follows until about 8 s, and then the
        // jet comes in with its own camera while the robot camera is off.
        Wait(5.1f);
        Assert.True(Active("IntroConverter") && !Active("IntroRobot"));
        Wait(3);
        Assert.True(Active("IntroJet") && Active("IntroJetCamera"));
        Assert.False(Active("IntroConverter") || Active("IntroRobotCamera"));
    }

    [Fact]
    public void SamplesMoveAndSwingBackAndForthAndShowTheirInfo()
    {
        Load("Samples");
        Transform move = Find("MoveSample").transform, rotate = Find("RotateSample").transform;
        Wait(1.1f);
        // The times add up to 1.1, 1.4, 2.1, 2.4 and 9.1 s. The move sample is at x 2, back at 0,
        // and at 2 again. The rotate sample points straight down at 1.4 s and forward along z at
        // 2.4 s.
        Assert.InRange(move.position.x, 1.95f, 2.05f);
        Wait(0.3f);
        Assert.InRange(rotate.forward.y, -1.01f, -0.99f);
        Wait(0.7f);
        Assert.InRange(move.position.x, -0.05f, 0.05f);
        Wait(0.3f);
        Assert.InRange(rotate.forward.z, 0.99f, 1.01f);
        Wait(6.7f);
        Assert.InRange(move.position.x, 1.95f, 2.05f);

        string gui = string.Join("\n", Loop.GuiLines);
        Assert.Contains("label \"iTween can spin", gui);
        Assert.Contains("label \"iTween works with C#", gui);
        // Clicks the on-screen link button. Application.OpenURL logs it with the "[url] " prefix
        // once the next frame runs.
        Loop.ClickGui("http://itween.pixelplacement.com");
        Loop.Step();
        Assert.True(Printed("[url] http://itween.pixelplacement.com"));
    }
}
