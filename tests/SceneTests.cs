using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
    [Theory]
    [InlineData("Main_Menu")]
    [InlineData("Level1")]
    [InlineData("GameStateHandler")]
    [InlineData("GamePlayBackUp 2")]
    [InlineData("Samples")]
    public void EachSceneLoadsAndRunsWithoutError(string scene)
    {
        Load(scene);
        Wait(6);
        Assert.Equal(scene, Loop.ActiveScene);
        Assert.DoesNotContain(Loop.Log, l => l.StartsWith("ERROR"));
    }
}
