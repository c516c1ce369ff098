using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the scenes as the start builds them, through the stand-in's frames. The engine's state is
/// static, so the tests share one class and run one at a time.
/// </summary>
public class GameTests
{
    static GameLogic logic => GameObject.Find("GameLogic").GetComponent<GameLogic>();
    static CambiarMenuses menus => GameObject.Find("GameLogic").GetComponent<CambiarMenuses>();

    /// <summary>Runs the commands and answers with the last screen's lines.</summary>
    static string[] Play(params string[] commands) => commands.Aggregate("", (screen, command) => Player.Run(command)).Split('\n');

    static void StartGame()
    {
        GameObject.scene.Clear();
        Player.Begin();
        Play("key", "wait 10");
    }

    [Fact]
    public void KeyPressShowsIntroThenTimerLoadsGame()
    {
        GameObject.scene.Clear();
        Player.Begin();
        MainMenu menu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
        Player.Run("key");
        Assert.False(menu.panel.activeSelf);
        Assert.True(menu.panel_intro.activeSelf);
        Player.Run("wait " + (menu.timer - Time.deltaTime));
        Assert.Equal(0, SceneManager.loaded);
        Player.Run("wait " + Time.deltaTime);
        Assert.Equal("Loading...", menu.loading.text);
        Assert.Equal(1, SceneManager.loaded);
    }
}
