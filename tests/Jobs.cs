using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of ../shared/JOBS.md, driven through the player's scene and commands.</summary>
public class Jobs
{
    public Jobs() => PlayerPrefs.DeleteAll();

    static Controller Controller => GameObject.Find("Controller").GetComponent<Controller>();

    [Fact]
    public void StartRestoresProgressAndShowsTheMenuAlone()
    {
        Assert.Contains("shown: Menu\n", Player.Start());
        Assert.Equal((1, 5), (Controller.levelLevels, Controller.score));
        PlayerPrefs.SetInt("levelLevels", 7);
        PlayerPrefs.SetInt("Score", 12);
        Player.Start();
        Assert.Equal((7, 12), (Controller.levelLevels, Controller.score));
    }
}
