/*
 * Runs two small components on their own. One spinner turns about its y axis at a set rate. One
 * loader switches the active scene by name and keeps the current scene when the name is not
 * registered.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Files that stand alone.
public class RotateAndLoadSceneTests
{
    [Fact]
    public void RotateContinuouslySpinsAtItsRotationsPerMinute()
    {
        Host.Boot.Start();
        var spinner = new GameObject("Spinner").AddComponent<RotateContinuosly>();
        spinner.rotationsPerMinute = 10f;
        EngineLoop.Run(0.5f, Host.Program.FrameStep);
        // 10 rotations per minute is 60 degrees a second, so half a second of frames gives 30
        // degrees, compared to one decimal place.
        Assert.Equal(30f, spinner.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void LoadSceneLoadsTheNamedSceneAndReportsAnUnknownOne()
    {
        Host.Boot.Start();
        SceneManager.RegisterScene("Menu", () => new GameObject("MenuCanvas"));
        var loader = new GameObject("Loader").AddComponent<TellaDor.LoadScene>();
        loader.sceneName = "Missing";
        loader.Load();
        // The unregistered name leaves the boot scene active.
        Assert.Equal(Host.Boot.SceneName, SceneManager.GetActiveScene().name);
        loader.sceneName = "Menu";
        loader.Load();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("MenuCanvas"));
        // The loader's object does not outlive the switch: Unity's equality operator reports the
        // destroyed component as null.
        Assert.True(loader == null);
    }
}
