/*
 * Drives the game one job per test through Play's text commands. Each test boots the program with
 * nothing saved except what it sets first, then feeds waits, clicks on a component's method with
 * an optional argument, held keys and swipes. It then checks the active scene, saved PlayerPrefs,
 * transforms, velocities and the console text the commands printed. Each Then call continues the
 * same run, so the state left by earlier commands in a test is what later asserts see.
 */
using System;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// One test for each of the game's jobs, from the main menu to the decor.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void MainMenuSetsMaxLevelAndPlayContinuesTheSavedLevel()
    {
        // Saved before Run so the menu reads it at boot; Play must then continue from Level4
        // rather than start at Level0.
        PlayerPrefs.SetInt("CurrentLevel", 4);
        Run(false, "wait 1");
        // A single frame in the menu is enough for MaxLevel to be stored as 9, the bound the
        // levels menu and the wrap rule in RuleTests rely on.
        Assert.Equal(9, PlayerPrefs.GetInt("MaxLevel"));

        Then("click GameState MainMenuPlayAction");
        Assert.Equal("Level4", Scene);
    }

    [Fact]
    public void LevelsMenuShowsSavedStarsHidesTheEleventhEntryAndChoosesALevel()
    {
        // With two stars saved for Level2, child 1 of its entry must show StarCircle and child 2
        // must stay empty; Level1, with nothing saved, has no sprite even at child 0.
        PlayerPrefs.SetInt("Level2Stars", 2);
        Run(false, "wait 1", "click GameState MainMenuLevelsAction");
        GameObject menu = Find("LevelsMenu");
        // The levels menu opens by scaling to one and closes by scaling back to zero, not by
        // deactivation.
        Assert.Equal(Vector3.one, menu.transform.localScale);
        Transform level2 = Find("Level2").transform;
        Assert.Equal("StarCircle", level2.GetChild(1).GetComponent<Image>().sprite.name);
        Assert.Null(level2.GetChild(2).GetComponent<Image>().sprite);
        Assert.Null(Find("Level1").transform.GetChild(0).GetComponent<Image>().sprite);
        Assert.NotNull(Find("Level9"));
        // GameObject.Find skips inactive objects, so a hidden Level10 entry reads as null here
        // just as a missing one would; Level0 to Level9 make the ten shown.
        Assert.Null(Find("Level10"));

        Then("click GameState CloseAction");
        Assert.Equal(Vector3.zero, menu.transform.localScale);
        // The argument is the level number, so 2 loads Level2.
        Then("click GameState ChooseLevelAction 2");
        Assert.Equal("Level2", Scene);
    }

    [Fact]
    public void HeldKeysPushTheBallOnBothAxesAndTheCameraFollows()
    {
        PressPlay(false);
        Transform camera = Camera.main.transform;
        Vector3 offset = camera.position - Ball.transform.position;

        // Holding w and d together pushes equally on both axes, so x must equal z to four
        // decimals, and the camera keeps its exact starting offset, so it follows the ball by
        // translation only.
        Then("hold w+d 20");
        Assert.True(Ball.transform.position.z > 0.5f);
        Assert.Equal(Ball.transform.position.z, Ball.transform.position.x, 4);
        Assert.Equal(offset, camera.position - Ball.transform.position);
    }

    [Fact]
    public void SpaceBrakesTheBallAndEveryRivalByATenthAStep()
    {
        PressPlay(false, "hold w 20");
        Rigidbody rival = Find("Hater").GetComponent<Rigidbody>();
        float ball = Ball.velocity.z;
        float rivalSpeed = rival.velocity.z;

        // One step of space scales forward speed by 0.9 for the ball and the Hater alike, e.g. 2.0
        // becomes 1.8.
        Then("hold space 1");
        Assert.Equal(ball * 0.9f, Ball.velocity.z, 4);
        Assert.Equal(rivalSpeed * 0.9f, rival.velocity.z, 4);

        ball = Ball.velocity.z;
        // Called as a click with no key held, BrakeBoll must leave the velocity exactly as it was.
        Then("click GameState BrakeBoll");
        Assert.Equal(ball, Ball.velocity.z);
    }

    [Fact]
    public void MobileButtonsLightAndMoveTheBallOnOneAxisAtATime()
    {
        // The Android boot shows the mobile buttons at full alpha and sets the canvas scale factor
        // to 2.
        PressPlay(true);
        Assert.Equal(2f, Find("Canvas").GetComponent<Canvas>().scaleFactor);
        Image top = Find("Top").GetComponent<Image>();
        Assert.Equal(1f, top.color.a);

        // With Up and Right both pressed, the ball moves on z only: x stays exactly 0 and the
        // constraint freezes it.
        Then("click Bowl MobileAxisUp", "click Bowl MobileAxisRight", "wait 10");
        Assert.True(Ball.transform.position.z > 0);
        Assert.Equal(0f, Ball.transform.position.x);
        Assert.Equal(RigidbodyConstraints.FreezePositionX, Ball.constraints);

        // Lifting Up dims its button to 0.25 alpha and clears the vertical mobile axis.
        Then("click Bowl MobileAxisUpLifted");
        Assert.Equal(0.25f, top.color.a);
        Assert.Equal(0f, Find("Boll").GetComponent<Bowl>().MobileVerticalAxis);

        // After a level load, Right shows dimmed although it was never lifted.
        Then("click GameState ChooseLevelAction 1", "wait 1");
        Assert.Equal(0.25f, Find("Right").GetComponent<Image>().color.a);
    }

    [Fact]
    public void RivalsCopyTheBallsMovesAndAnOnTriggerRivalWaits()
    {
        // The Hater ends exactly 3 units behind the ball on z, while TriggerHater still holds z -5
        // because the ball has not entered its trigger.
        PressPlay(false, "hold w 20");
        Assert.Equal(Ball.transform.position.z, Find("Hater").transform.position.z + 3, 4);
        Assert.Equal(-5f, Find("TriggerHater").transform.position.z);
    }

    [Fact]
    public void AStarSpinsBobsAndIsPickedUp()
    {
        PressPlay(false);
        Transform star = Find("Pickup").transform;
        Quaternion turn = star.rotation;
        float height = star.position.y;

        // Forty steps forward give the star time to turn and rise before the ball reaches it;
        // pickup hides its mesh, plays the Sparkle particles and scales the first star icon up to
        // one.
        Then("hold w 40");
        Assert.NotEqual(turn.z, star.rotation.z);
        Assert.True(star.position.y > height);
        Assert.False(star.GetComponent<MeshRenderer>().enabled);
        Assert.True(Find("Sparkle").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(Vector3.one, Find("Star1").transform.localScale);
    }

    [Fact]
    public void WinningRaisesThePlatformThenLoadsTheNextLevelAndSaves()
    {
        // Seventy forward steps reach the win platform, which rises above 0.3 and lifts the ball
        // above 1.3.
        PressPlay(false, "hold w 70");
        Assert.Equal("Won", State.CurrentState);
        Assert.True(Find("WinPlatform").transform.position.y > 0.3f);
        Assert.True(Ball.transform.position.y > 1.3f);

        // Time keeps running for the next 30 steps and has stopped after 60, with the flash image
        // then partway faded.
        Then("wait 30");
        Assert.Equal(1f, Time.timeScale);
        Then("wait 30");
        Assert.Equal(0f, Time.timeScale);
        Assert.InRange(State.FlashImage.color.a, 0.1f, 0.95f);

        // Level1 follows; one star was collected on the way, so Level0Stars is 1 and CurrentLevel
        // advances to 1.
        Then("wait 20");
        Assert.Equal("Level1", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level0Stars"));
    }

    [Fact]
    public void TheGutterStopsTimeFlashesAndReloadsTheLevelWithoutItsStars()
    {
        // The forward then sideways holds roll the ball into the gutter after it has taken Star1,
        // so the icon shows at the moment of loss.
        PressPlay(false, "hold w 40", "hold d 47");
        Assert.Equal("Lost", State.CurrentState);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Vector3.one, Find("Star1").transform.localScale);

        // The reload comes on the 19th waited step, not before, and the state only returns to
        // Playing a step later; the star icon is reset and the ball is back at z 0.
        Then("wait 18");
        Assert.Equal("Lost", State.CurrentState);
        Then("wait 1");
        Assert.Equal("Level0", Scene);
        Then("wait 1");
        Assert.Equal("Playing", State.CurrentState);
        Assert.Equal(Vector3.zero, Find("Star1").transform.localScale);
        Assert.Equal(0f, Ball.transform.position.z);
    }

    [Fact]
    public void PauseMenuButtonsStopResumeRestartAndLeaveTellingTheHost()
    {
        string said = PressPlay(false, "hold w 10", "click GameState PauseAction");
        Assert.Contains("MainActivity.ShowMsg(pause)", said);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(State.PauseMenu.activeSelf);

        Then("click GameState PlayAction");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(State.PauseMenu.activeSelf);

        // Restart tells the host and reloads Level0 with the ball back at its start.
        Assert.Contains("MainActivity.ShowMsg(restart)", Then("click GameState RestartAction"));
        Assert.Equal("Level0", Scene);
        Assert.Equal(0f, Ball.transform.position.z);

        Assert.Contains("MainActivity.ShowMsg(mainmenu)", Then("click GameState BackAction"));
        Assert.Equal("MainMenu", Scene);
        Assert.Contains("MainActivity.ShowMsg(exit)", Then("click GameState MainMenuLoveAction"));
    }

    [Fact]
    public void LeftShiftAndASwipeMirrorTheCameraAroundTheBall()
    {
        PressPlay(false);
        Transform camera = Camera.main.transform;
        Vector3 before = camera.position;
        // The camera starts at yaw 30; left shift mirrors it to 330, that is -30, and negates its
        // x position.
        Assert.Equal(30f, camera.rotation.eulerAngles.y, 3);

        Then("hold left shift 3");
        Assert.Equal(330f, camera.rotation.eulerAngles.y, 3);
        Assert.Equal(new Vector3(-before.x, before.y, before.z), camera.position);

        // A 500-pixel vertical swipe mirrors the camera back to 30; RuleTests checks that shorter
        // swipes do not.
        Then("swipe 100 100 100 600");
        Assert.Equal(30f, camera.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void TheTvShowsTheLevelsTip()
    {
        PressPlay(false);
        Assert.Equal("( Use WASD to \nReach the Blue Block \nand Rise )", Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text);

        PlayerPrefs.SetInt("CurrentLevel", 5);
        // With CurrentLevel 5 saved, Play continues at Level5 on this second boot, and its TV
        // shows that level's own tip.
        PressPlay(true);
        Assert.Equal("前进,后退", Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text);
    }

    [Fact]
    public void AHintStopsTimeAndPlaysItsVideoIntoTheImage()
    {
        PressPlay(false, "click GameState HintAction 3");
        GameObject video = Find("HintVideo");
        VideoClip hint = new VideoClip();
        // The clip is set directly on VideoManager before PlayHint, so the VideoPlayer must take
        // that same instance as its clip source.
        video.GetComponent<VideoManager>().videoToPlay = hint;
        string said = Then("click VideoManager PlayHint");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Vector3.one, Find("HintMenu").transform.localScale);
        Assert.Equal(VideoSource.VideoClip, video.GetComponent<VideoPlayer>().source);
        Assert.Same(hint, video.GetComponent<VideoPlayer>().clip);
        Assert.Equal(new Vector3(1, 1, 0), video.transform.localScale);
        Assert.NotNull(video.GetComponent<RawImage>().texture);
        Assert.Same(video.GetComponent<VideoPlayer>().texture, video.GetComponent<RawImage>().texture);
        Assert.True(video.GetComponent<AudioSource>().isPlaying);
        Assert.Contains("Playing Video", said);
        // The end of the video is logged on the step after it starts.
        Assert.Contains("Done Playing Video", Then("wait 1"));

        // The SDK raises this when a rewarded video ends; GameState listens to it.
        FieldInfo completed = typeof(Chartboost).GetField("didCompleteRewardedVideo", BindingFlags.NonPublic | BindingFlags.Static);
        ((Action<CBLocation, int>)completed.GetValue(null))(CBLocation.HomeScreen, 1);
        // GetValue gives null if nothing subscribed, and invoking null throws, so this also proves
        // GameState subscribed; the handler then sets the waiting text.
        Assert.Equal("Just a second, Opening Hint Video...", Find("HintInfoText").GetComponent<Text>().text);

        // Closing the hint scales its menu to zero and restores the time scale to 1.
        Then("click GameState CloseAction");
        Assert.Equal(Vector3.zero, Find("HintMenu").transform.localScale);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheFirstMusicManagerPlaysASongAcrossScenes()
    {
        // Single throws unless exactly one MusicManager is active, both after boot and after
        // loading a level, and the same instance must survive the load.
        Run(false, "wait 1");
        UnityEngine.Object music = UnityEngine.Object.FindObjectsOfType(typeof(MusicManager)).Single();
        AudioSource source = ((MusicManager)music).GetComponent<AudioSource>();
        Assert.Contains(source.clip.name, new[] { "Piano", "Snowfall" });
        Assert.True(source.isPlaying);

        Then("click GameState MainMenuPlayAction");
        Assert.Same(music, UnityEngine.Object.FindObjectsOfType(typeof(MusicManager)).Single());
    }

    [Fact]
    public void ARotatorTurnsByItsAnglesEachFrame()
    {
        PressPlay(false);
        Transform fan = Find("Fan").transform;
        float yaw = fan.rotation.eulerAngles.y;

        Then("wait 3");
        // Three steps add 15 degrees of yaw, 5 per step; the modulo handles the wrap, e.g. 350
        // becomes 5.
        Assert.Equal((yaw + 15) % 360, fan.rotation.eulerAngles.y, 2);
    }
}
