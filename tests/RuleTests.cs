/*
 * Checks the edge rules behind the jobs with the same command runs: which level follows a replayed
 * level or the last one, a star counted once, no braking off the ground, how long a swipe must be,
 * a rival that waits for its trigger, and the all-axis platform.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void NextLevelAdvancesFromAReplayedLevelAndWrapsPastMaxLevel()
    {
        PlayerPrefs.SetInt("CurrentLevel", 5);
        // CurrentLevel was 5 but Level2 was chosen and won, so the next level follows the one
        // played (2 to 3) and CurrentLevel drops to 3.
        Run(false, "wait 1", "click GameState ChooseLevelAction 2", "hold w 70", "wait 80");
        Assert.Equal("Level3", Scene);
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level2Stars"));

        PlayerPrefs.SetInt("CurrentLevel", 9);
        // Winning Level9, the last under MaxLevel 9, wraps to Level0 and saves 0.
        Run(false, "wait 1", "click GameState MainMenuPlayAction", "hold w 70", "wait 80");
        Assert.Equal("Level0", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level9Stars"));
    }

    [Fact]
    public void AStarEnteredTwiceCountsOnce()
    {
        // Star1 is entered, left backwards and passed again, yet Star2's icon stays at zero scale.
        PressPlay(false, "hold w 40", "hold s 100", "hold w 150");
        Assert.True(Ball.transform.position.z > 5);
        Assert.Equal(Vector3.one, Find("Star1").transform.localScale);
        Assert.Equal(Vector3.zero, Find("Star2").transform.localScale);
    }

    [Fact]
    public void TheBrakeDoesNothingOffTheGround()
    {
        PressPlay(false, "hold a 100");
        Vector3 speed = Ball.velocity;
        // Once the ball is off the ground, space leaves every velocity component unchanged.
        Then("hold space 1");
        Assert.Equal(speed, Ball.velocity);
    }

    [Fact]
    public void AShortSwipeOrATapLeavesTheCamera()
    {
        // A tap and 200-pixel swipes leave the yaw at 30.
        PressPlay(false, "swipe 100 100 100 100", "swipe 100 100 100 300", "swipe 100 300 100 500");
        Assert.Equal(30f, Camera.main.transform.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void AnOnTriggerRivalMovesOnceTheBallEntersIt()
    {
        PressPlay(false, "hold s 50");
        // Backing into TriggerHater starts it, so its z passes below the -5 it waits at.
        Assert.True(Find("TriggerHater").transform.position.z < -5);
    }

    [Fact]
    public void TheAllAxisPlatformSwitchesRivalsAndLeavingItBrakesAndResetsThem()
    {
        PressPlay(false, "hold a 50");
        Hater hater = Find("Hater").GetComponent<Hater>();
        Assert.Equal(Vector3.right, hater.HorizontalCopy);
        // Range(4, 4) covers children 4 to 7, whose particles all play on the platform.
        Assert.All(Enumerable.Range(4, 4), i => Assert.True(hater.transform.GetChild(i).GetComponent<ParticleSystem>().isPlaying));

        // Vertical wins: with both keys held only the vertical copy pushes.
        Rigidbody rival = hater.GetComponent<Rigidbody>();
        float sideways = rival.velocity.x;
        Then("hold w+d 5");
        Assert.Equal(sideways, rival.velocity.x, 4);
        Assert.True(rival.velocity.z > 0);

        float speed = Ball.velocity.x;
        // Leaving the platform past x -9.5 brakes the ball once by 0.9 and clears HorizontalCopy
        // to zero.
        Then("wait 40");
        Assert.True(Ball.transform.position.x < -9.5f);
        Assert.Equal(speed * 0.9f, Ball.velocity.x, 4);
        Assert.Equal(Vector3.zero, hater.HorizontalCopy);
    }
}
