using UnityEngine;
using Xunit;

public class LoadingSceneTest : SceneTest
{
    [Fact]
    public void SplashLoadsTheStartSceneFiveSecondsAfterStart()
    {
        Engine.Scenes["0_startScene"] = () => new GameObject("Title");
        Time.timeScale = 0f;
        new GameObject("Splash", typeof(LoadingScene));
        Engine.Run(4.9f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Equal("0_startScene", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Title"));
        Assert.Null(GameObject.Find("Splash"));
    }
}
