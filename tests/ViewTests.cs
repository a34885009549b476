/*
 * Checks scene changes from the back and tilt commands, camera turning by keys, stick and
 * gyroscope, and the planet view's material and sound. Platform and gyroscope support are set
 * through Play.open before each scene opens, and Engine.sceneName shows which scene is loaded.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Play;

/// <summary>Jobs 7 to 9: leaving, camera look and the planet view.</summary>
public class ViewTests
{
    [Fact]
    public void BackLeavesTheGameOnAndroidOnly()
    {
        open("3D", RuntimePlatform.WindowsEditor);
        Program.Run("back");
        Assert.Equal("GameScene", Engine.sceneName);
        // The platform is changed after the scene opens, and back still obeys it, so the platform
        // check happens when back is handled.
        Application.platform = RuntimePlatform.Android;
        Program.Run("back");
        Assert.Equal("MainMenu", Engine.sceneName);
    }

    [Theory]
    [InlineData("back")]
    [InlineData("tilt")]
    public void ThePlanetViewGoesBackToPlanets(string command)
    {
        open("Planet 1");
        Program.Run(command);
        Assert.Equal("Planets", Engine.sceneName);
    }

    [Fact]
    public void ArrowsAndStickTurnTheCameraTogetherAndUpLooksUp()
    {
        open("3D");
        Transform camera = GameObject.Find("Environment/Camera").transform;
        CrossPlatformInputManager.axes["Horizontal"] = 1;
        Program.Run("keys 1 0 0.5");
        CrossPlatformInputManager.axes.Clear();
        // In the AR test keys alone turn 50 degrees in 0.5 s, so 100 fits keys plus the stick
        // axis.
        Assert.Equal(100, camera.rotation.eulerAngles.y, 0.1);
        Program.Run("stick 0 1 0.3");
        Assert.Equal(330, camera.rotation.eulerAngles.x, 0.1);
        // Pitch 330 is 30 degrees up, giving forward.y of sin 30 = 0.5.
        Assert.True(camera.forward.y > 0.4f);
    }

    [Fact]
    public void InArTheGyroscopeTurnsTheCameraAndHidesTheStick()
    {
        open("AR");
        Assert.Null(GameObject.Find("MobileSingleStickControl"));
        Program.Run("gyro 1 0.5");
        // 310 is a 50 degree turn to the left for gyro rate 1 over 0.5 s.
        Assert.Equal(310, GameObject.Find("Camera").transform.rotation.eulerAngles.y, 0.1);

        open("AR", gyro: false);
        Assert.NotNull(GameObject.Find("MobileSingleStickControl"));
        Program.Run("keys 1 0 0.5");
        Assert.Equal(50, GameObject.Find("Camera").transform.rotation.eulerAngles.y, 0.1);
    }

    [Fact]
    public void APlanetShowsItsMaterialAndPlaysOnlyItsSound()
    {
        open("Planet 3");
        GameObject planet = GameObject.Find("Planet");
        Assert.Equal("Planet3", planet.GetComponent<Renderer>().material.name);
        // Of the eight sources, only the fourth one, index 3, may be playing.
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 8).Where(i => planet.GetComponents<AudioSource>()[i].isPlaying));
    }
}
