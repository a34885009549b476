/*
 * Covers the VR scene: killing enemies by trigger on Android or by gaze dwell elsewhere, the
 * reticle, the VR menu after death, and the ways back into a round or to the main menu. Enemies
 * are placed with Play.place so that only the one at (0, 8) lies in the gaze, and Engine.sceneName
 * confirms each scene change.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Jobs 5, 6 and VR's part of 7.</summary>
public class VrTests
{
    [Fact]
    public void TriggerOnAndroidKillsTheEnemyInTheGazeOnly()
    {
        open("VR");
        EnemyScript[] wave = place(far, (0, 8), (3, 8));
        Program.Run("trigger");
        Assert.Equal("deadenemy", wave[0].tag);
        // The enemy at (3, 8) is off the gaze and stays alive.
        Assert.Equal("enemy", wave[1].tag);
        Assert.Equal(1, PlayerPrefs.GetInt("score"));
    }

    [Fact]
    public void GazeOffAndroidKillsAfterADwellAndTheReticleFollows()
    {
        open("VR", RuntimePlatform.WindowsEditor);
        EnemyScript[] wave = place(far, (0, 8));
        Transform target = GameObject.Find("CardboardMain/Head/Target").transform;
        Program.Run("wait 0.2");
        Assert.Equal("enemy", wave[0].tag);
        // At 0.2 s the dwell is not yet done and the reticle is enlarged to 0.23.
        Assert.Equal(0.23f, target.localScale.x);
        Program.Run("wait 0.2");
        Assert.Equal("deadenemy", wave[0].tag);
        Assert.Equal(1, PlayerPrefs.GetInt("score"));
        Program.Run("keys 1 0 0.5");
        // Turning away returns the reticle to 0.2.
        Assert.Equal(0.2f, target.localScale.x);
    }

    [Fact]
    public void DeathShowsTheVrMenuAndTriggerOnNextStartsANewRound()
    {
        PlayerPrefs.SetInt("PScore", 4);
        open("VR");
        place(reach);
        Program.Run("wait 8.5");
        Transform head = GameObject.Find("CardboardMain/Head").transform;
        Assert.True(head.Find("PlayerDeadParticle").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(head.Find("PlayerModel").gameObject.activeSelf);
        Assert.Equal("Current Score : 0", GameObject.Find("VRMenu/txtScoreCV").GetComponent<TextMesh>().text);
        // Dying with score 0 leaves the earlier best of 4 in place.
        Assert.Equal("Previous Best : 4", GameObject.Find("VRMenu/txtScorePV").GetComponent<TextMesh>().text);
        TextMesh next = GameObject.Find("VRMenu/btnNextV").GetComponent<TextMesh>();
        Assert.Equal(Color.red, next.color);
        Program.Run("keys 1 0 0.5");
        // Turning right puts the gaze on the button, which turns it green.
        Assert.Equal(Color.green, next.color);
        Program.Run("keys -1 0 0.5");
        Program.Run("trigger");
        // The old head no longer exists once the round restarts.
        Assert.False(head);
        Assert.Equal("GameScene", Engine.sceneName);
    }

    [Fact]
    public void LeftAloneAfterDeathItCountsDownAndStartsANewRound()
    {
        open("VR");
        place(reach);
        Program.Run("wait 8.5");
        GameObject player = GameObject.FindGameObjectWithTag("PlayerDead");
        for (int n = 4; n >= 1; n--)
        {
            Program.Run("wait 1");
            // The label counts 4 down to 1 at one step per second before the new round starts.
            Assert.Equal($"Play Again({n})", GameObject.Find("VRMenu/btnNextV").GetComponent<TextMesh>().text);
        }
        Program.Run("wait 1");
        Assert.False(player);
        Assert.Equal("GameScene", Engine.sceneName);
    }

    [Fact]
    public void TiltLoadsTheMainMenu()
    {
        open("VR");
        Program.Run("tilt");
        Assert.Equal("MainMenu", Engine.sceneName);
    }
}
