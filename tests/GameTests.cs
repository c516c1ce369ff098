/*
 * Drives the game through Player.Run as a player would, checking the scripts' public fields and
 * the printed screen lines. Each test rebuilds from the title, because the scene list is static.
 */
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
        // Clearing first keeps the previous test's behaviours from getting Start or Update during
        // Begin's first frame.
        GameObject.scene.Clear();
        Player.Begin();
        // The key shows the intro, and ten seconds (80 frames) let the title's timer load the game
        // scene.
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
        // Stops one frame short of the timer, so the title is still loaded. The next 0.125 s frame
        // then switches to scene 1.
        Player.Run("wait " + (menu.timer - Time.deltaTime));
        Assert.Equal(0, SceneManager.loaded);
        Player.Run("wait " + Time.deltaTime);
        Assert.Equal("Loading...", menu.loading.text);
        Assert.Equal(1, SceneManager.loaded);
    }

    [Fact]
    public void ClockReleasesOneMessageEveryFiveSecondsFourADay()
    {
        StartGame();
        // 4.875 s is 39 frames. The fortieth, at five seconds, releases the first message, and
        // thirty more seconds leave the count capped at four.
        Play("wait 4.875");
        Assert.Equal(0, logic.pending);
        Assert.False(logic.red_circle_pending.gameObject.activeSelf);
        Play("wait 0.125");
        Assert.Equal(1, logic.pending);
        Assert.True(logic.red_circle_pending.gameObject.activeSelf);
        Assert.Contains("pending: 4", Play("wait 30"));
    }

    [Fact]
    public void ReadingShowsMessageRepliesSenderAndUnlocksPhoto()
    {
        StartGame();
        string[] screen = Play("wait 20", "readquestion");
        Assert.Contains("pregunta: Hi! I am Sonichu. Want to be friends?", screen);
        Assert.Contains("answ1: Sure, gladly!", screen);
        Assert.Contains("answ2: Not really.", screen);
        Assert.Contains("image_avatar: sonichu avatar", screen);
        Assert.Contains("text_avatar: Sonichu", screen);
        Assert.DoesNotContain("exclamation_mark: exclamation mark", screen);
        // Replying unlocks only the first photo, shows the mark and opens Rosechu's message next.
        screen = Play("answer 0");
        Assert.Contains("text_avatar: Rosechu", screen);
        Assert.Contains("exclamation_mark: exclamation mark", screen);
        Assert.Same(menus.fotos[0], menus.botonesgaleria[0].GetComponent<Image>().sprite);
        Assert.True(menus.botonesgaleria[0].gameObject.activeSelf);
        Assert.False(menus.botonesgaleria[1].gameObject.activeSelf);
    }

    [Fact]
    public void AnswerAddsChangeToSenderAndOpensNextPending()
    {
        StartGame();
        // Answer 1 to Sonichu costs 5 points and answer 0 to Rosechu adds 5. With nothing left,
        // the panel closes.
        Play("wait 10", "readquestion", "answer 1");
        Assert.Equal(-5, logic.skarma);
        Assert.True(menus.panelmsg.activeSelf);
        Play("answer 0");
        Assert.Equal(5, logic.rkarma);
        Assert.Equal(-5, logic.skarma);
        Assert.False(menus.panelmsg.activeSelf);
    }

    [Fact]
    public void SecondReadWhileReplyPendingTakesNoOtherMessage()
    {
        StartGame();
        // A second read and a gallery trip must leave Sonichu's message open and the other three
        // untaken.
        Play("wait 20", "readquestion", "readquestion", "galeria");
        Assert.Contains("text_avatar: Sonichu", Play("readquestion"));
        Assert.Equal(3, logic.pending);
    }

    [Fact]
    public void GalleryHidesMarkAndBigImageShowsChosenPhoto()
    {
        StartGame();
        string[] screen = Play("wait 10", "readquestion", "answer 0", "galeria");
        Assert.Contains("panelgaleria", screen);
        Assert.Contains("boton 1: foto 1", screen);
        Assert.DoesNotContain("panelmsg", screen);
        Assert.DoesNotContain("exclamation_mark: exclamation mark", screen);
        // The argument is zero-based, so 2 shows the third photo.
        screen = Play("big_image 2");
        Assert.Contains("bigimage: foto 3", screen);
        Assert.DoesNotContain("panelgaleria", screen);
    }

    [Fact]
    public void AgendaHidesOtherPanels()
    {
        StartGame();
        string[] screen = Play("wait 5", "readquestion", "open_agenda");
        Assert.Contains("panel_agenda: agenda", screen);
        Assert.DoesNotContain("panelmsg", screen);
    }

    [Fact]
    public void DayChangesOnlyAfterFourthReplyIsClosed()
    {
        StartGame();
        // Day 1 holds while the fourth message is unanswered. Answering it turns the day and loads
        // day 2's text into column 1.
        Play("wait 20", "readquestion", "answer 0", "answer 0", "answer 0", "wait 5");
        Assert.Equal(1, logic.dia);
        Play("galeria", "wait 5");
        Assert.Equal(1, logic.dia);
        string[] screen = Play("readquestion", "answer 1");
        Assert.Contains("day: 2", screen);
        Assert.Equal("Good morning! Did you sleep well?", logic.matrix[0, 1]);
    }

    [Fact]
    public void EighthDayShowsChosenEnding()
    {
        StartGame();
        // Seven full days answering 0; one more frame loads scene 2 with ending 3.
        for (int day = 1; day <= 7; day++)
            Play("wait 20", "readquestion", "answer 0", "answer 0", "answer 0", "answer 0");
        string[] screen = Play("wait 0.125");
        Assert.Equal("scene 2", screen[0]);
        Assert.Contains("Image: both friends", screen);
        Assert.Contains("Text: Both of them love you.", screen);
    }

    /// <summary>
    /// Each row sets up the last day's end directly. One frame later the ending index follows the
    /// scores, e.g. 25 and 25 give the tie, 4.
    /// </summary>
    [Theory]
    [InlineData(25, 25, 4)]
    [InlineData(20, 30, 3)]
    [InlineData(-20, -25, 2)]
    [InlineData(-30, 10, 1)]
    [InlineData(30, 10, 0)]
    public void EndingFollowsScores(int skarma, int rkarma, int ending)
    {
        StartGame();
        logic.dia = 7;
        logic.skarma = skarma;
        logic.rkarma = rkarma;
        logic.totalmsg = 4;
        Play("wait 0.125");
        Assert.Equal(2, SceneManager.loaded);
        Assert.Equal(ending, StaticEnding.ending);
    }

    [Fact]
    public void MusicTurnsEpicOnDayFiveAndSadOnDaySix()
    {
        StartGame();
        // Day 4 with its messages done turns to day 5 and the epic clip in one frame. Resetting
        // the count gives day 6 and the sad one.
        logic.dia = 4;
        logic.totalmsg = 4;
        Assert.Contains("bgm: epic", Play("wait 0.125"));
        logic.totalmsg = 4;
        Assert.Contains("bgm: sad", Play("wait 0.125"));
    }
}
