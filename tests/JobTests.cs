/*
 * One test a job (../shared/DESIGN.md, "The jobs"), each driven the way a player drives the game:
 * typed taps and waits through the engine stand-in, then the screen and the game's state are read.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class JobTests
{
    /// <summary>
    /// One saved record for a 4x4 board on layout 0: 42 steps in 01:05. The trailing newline lets
    /// several records be joined into one PlayerData string, as the delete test does.
    /// </summary>
    const string Record = "{\"PanelSize\":4,\"PanelLayout\":0,\"CompDate\":\"2026.01.02\",\"CompStep\":42,\"ElapsedTime\":\"01:05\"}\n";

    [Fact]
    public void StartShowsAShuffledBoardOfTheSavedSettings()
    {
        // Saves a 5x5 board on layout 2 with colour 3, dark mode and sound level 1. The record is
        // edited to match these settings so the record panel lists it. ":4," matches only
        // PanelSize, because CompStep is ":42,".
        Game.Start(null, ("UserEnvData", "{\"PanelSize\":5,\"PanelLayout\":2,\"PanelColor\":3,\"IsDarkMode\":true,\"SoundLevel\":1}\n"),
            ("PlayerData", Record.Replace("\"PanelLayout\":0", "\"PanelLayout\":2").Replace(":4,", ":5,")));
        string show = Game.Show();

        // Dark mode gives the #3C3C3C background. Sound level 1 keeps music off, as the
        // sound-button test also shows for that level.
        Assert.Contains("background #3C3C3C, music: off", show);
        Assert.Contains("board 5x5, tiles #78B7A7, numbers #D2D2D2", show);
        // Every cell of the printed rows, tiles and the "." gap, is compared as a sorted list with
        // 1 to 24 plus ".". This proves that each of the 25 cells appears exactly once.
        string[] cells = Game.Rows().SelectMany(r => r.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)).ToArray();
        Assert.Equal(Enumerable.Range(1, 24).Select(n => n.ToString()).Append(".").OrderBy(c => c), cells.OrderBy(c => c));
        Assert.False(CompleteCheck.Complete());
        // A chosen size button is grey #808080 and the others are fully transparent. The alpha of
        // 0 is why #00000000 has eight hex digits.
        Assert.Equal("Btn5x5 colour #808080", Game.Line(show, "Btn5x5"));
        Assert.Equal("Btn4x4 colour #00000000", Game.Line(show, "Btn4x4"));
        // Layout 2 is BtnSpiral, drawn white when chosen. An unchosen layout button such as
        // BtnParalle is #C7C7C7.
        Assert.Equal("BtnSpiral colour #FFFFFF", Game.Line(show, "BtnSpiral"));
        Assert.Equal("BtnParalle colour #C7C7C7", Game.Line(show, "BtnParalle"));
        Assert.Equal("StepText \"0\"", Game.Line(show, "StepText"));
        Assert.Equal("TimeText \"00:00\"", Game.Line(show, "TimeText"));

        // The record panel needs the wait to open. RecordText shows the rank, then the time, the
        // steps and the date of each record.
        Game.Run("click ButtonRanking", "wait 0.5");
        Assert.Equal("RecordText \"1  01:05    42  2026.01.02\"", Game.Line(Game.Show(), "RecordText"));
    }

    [Fact]
    public void ATapSlidesTheTileIntoTheGapAndStartsTheClock()
    {
        Game.Start();
        Vector2Int gap = Game.Gap();
        string tile = Game.Beside();
        // Waiting 1.5 s lets the slide finish and the clock pass one whole second. The clock
        // starts with this first tap.
        string output = Game.Run("click " + tile, "wait 1.5");

        Assert.Contains("sound: Clock", output);
        Assert.Contains("sound: Move", output);
        // Rows are indexed by y, and each row is split into cells indexed by x, so the tapped tile
        // must now stand in the old gap cell.
        Assert.Equal(tile, Game.Rows()[gap.y].Split(' ', System.StringSplitOptions.RemoveEmptyEntries)[gap.x]);
        Assert.Equal(GameManager.GameStatus.Start, GameManager.gameStatus);
        string show = Game.Show();
        Assert.Equal("StepText \"1\"", Game.Line(show, "StepText"));
        // After 1.5 s the clock reads "00:01", so only whole seconds are shown.
        Assert.Equal("TimeText \"00:01\"", Game.Line(show, "TimeText"));
    }

    [Fact]
    public void TheSolvingTapLogsTheRecordAndShowsTheCompletePanel()
    {
        Game.Start();
        // NearlySolved rebuilds the board one tap from solved, so this single tap completes it
        // with a step count of 1.
        string output = Game.Run("click " + Game.NearlySolved(), "wait 0.5");
        string show = Game.Show();

        Assert.Equal(GameManager.GameStatus.Complete, GameManager.gameStatus);
        Assert.Contains("sound: Complete", output);
        Assert.NotNull(Game.Line(show, "CompletePanel"));
        Assert.True(GameObject.Find("CompletePanel").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CompletePanel"));
        // StartsWith is used because the text blinks. The save file is new, so this record is the
        // first and best one.
        Assert.StartsWith("RankinText \"Best 1 !!\"", Game.Line(show, "RankinText"));
        Assert.Equal("ImageBest sprite BadgeBest colour #FFFFFF", Game.Line(show, "ImageBest"));
        Assert.NotNull(Game.Line(show, "ButtonReplay"));
        Assert.NotNull(Game.Line(show, "ButtonNewGame"));
        // The finished game is saved to PlayerData with its single step.
        Assert.Contains("\"CompStep\":1,", PlayerPrefs.GetString("PlayerData"));
    }

    [Fact]
    public void NewGameAfterCompletionShufflesAndZeroesTheCounters()
    {
        Game.Start();
        // The board is rebuilt after one real move, and the step counter survives the rebuild, so
        // the solving tap makes the count 2.
        Game.Run("click " + Game.Beside(), "wait 1.5");
        Game.Run("click " + Game.NearlySolved(), "wait 0.5");
        Assert.Equal("StepText \"2\"", Game.Line(Game.Show(), "StepText"));

        string output = Game.Run("click ButtonNewGame", "wait 1");
        string show = Game.Show();

        Assert.Contains("sound: PanelChange", output);
        // New Game puts the game back into Wait with a fresh shuffle and both counters at zero.
        Assert.Equal(GameManager.GameStatus.Wait, GameManager.gameStatus);
        Assert.False(CompleteCheck.Complete());
        Assert.Null(Game.Line(show, "CompletePanel"));
        Assert.Equal("StepText \"0\"", Game.Line(show, "StepText"));
        Assert.Equal("TimeText \"00:00\"", Game.Line(show, "TimeText"));
    }

    [Fact]
    public void SizeButtonsRebuildTheBoardOnceTheBoardAnimationEnds()
    {
        Game.Start();
        // No wait is needed: the 6x6 board is built at once, and the board animation starts.
        string output = Game.Run("click Btn6x6");
        Assert.Contains("sound: PanelChange", output);
        Assert.Equal(6, Game.Rows().Length);
        Assert.Equal("Btn6x6 colour #808080", Game.Line(Game.Show(), "Btn6x6"));

        // A second size tap made while the board animation still runs is ignored, so the size
        // stays 6.
        Game.Run("click Btn3x3");
        Assert.Equal(6, PanelManager.PanelSize);

        // After 0.5 s the animation is over, and the same tap now rebuilds the board at 3x3.
        Game.Run("wait 0.5", "click Btn3x3");
        Assert.Equal(3, Game.Rows().Length);
        Assert.Equal("Btn6x6 colour #00000000", Game.Line(Game.Show(), "Btn6x6"));
    }

    [Fact]
    public void LayoutButtonsChooseTheOrderThatSolvesTheBoard()
    {
        Game.Start();
        Game.Run("click BtnSnake2", "wait 0.6");
        string show = Game.Show();

        Assert.Equal("BtnSnake2 colour #FFFFFF", Game.Line(show, "BtnSnake2"));
        Assert.Equal("BtnParalle colour #C7C7C7", Game.Line(show, "BtnParalle"));
        // Layout 4 is stored in both PanelManager and the selector, and the completion check uses
        // this layout.
        Assert.Equal(4, PanelManager.PanelLayoutIndex);
        Assert.Equal(4, PanelLayoutSelector.panelLayoutId);

        Game.Run("click " + Game.NearlySolved(), "wait 0.5");
        Assert.Equal(GameManager.GameStatus.Complete, GameManager.gameStatus);
        // In the solved order of layout 4, tile 1 sits at the right end of the fourth row, index
        // 3, so the solving tap leaves it there.
        Assert.EndsWith(" 1", Game.Rows()[3]);
        // The saved record carries the layout it was solved on.
        Assert.Contains("\"PanelLayout\":4,", PlayerPrefs.GetString("PlayerData"));
    }

    [Fact]
    public void TheColourButtonCyclesTheSixColours()
    {
        Game.Start();
        // The six tile colours in the order successive taps bring them. Each tap must set both the
        // tiles and the button to the same colour.
        string[] colours = { "#DB99AC", "#A6B171", "#78B7A7", "#85B0D1", "#B3A3D6", "#D99F6E" };
        foreach (string colour in colours)
        {
            Game.Run("click ButtonColor");
            string show = Game.Show();
            Assert.Contains("tiles " + colour + ",", show);
            Assert.Equal("ButtonColor colour " + colour, Game.Line(show, "ButtonColor"));
        }
        // After the full cycle, DispPanel still has a colour that is not one of the six.
        Assert.Equal("DispPanel colour #F6E7DB", Game.Line(Game.Show(), "DispPanel"));
    }

    [Fact]
    public void DarkModeFadesTheBackgroundAndRecoloursIconAndNumbers()
    {
        Game.Start();
        // Half a second into the switch the background is still fading, so it matches neither the
        // light nor the dark value.
        Game.Run("click ButtonDark", "wait 0.5");
        Assert.DoesNotContain("background #FAFAFA", Game.Show());
        Assert.DoesNotContain("background #3C3C3C", Game.Show());

        // By 1.1 s in total the fade has finished on the dark colour.
        Game.Run("wait 0.6");
        string show = Game.Show();
        Assert.Contains("background #3C3C3C", show);
        Assert.Contains("numbers #D2D2D2", show);
        // The button shows the dark-mode icon, tinted with the background colour.
        Assert.Equal("ButtonDark sprite IconDarkMode colour #3C3C3C", Game.Line(show, "ButtonDark"));

        Game.Run("click ButtonDark", "wait 1.1");
        show = Game.Show();
        Assert.Contains("background #FAFAFA", show);
        Assert.Contains("numbers #FAFAFA", show);
        Assert.Equal("ButtonDark sprite IconLightMode colour #FAFAFA", Game.Line(show, "ButtonDark"));
    }

    [Fact]
    public void TheSoundButtonStepsThroughOffEffectsAndMusic()
    {
        Game.Start();
        // With no saved settings, the music plays from the start.
        Assert.Contains("music: BGM", Game.Show());

        // Tapping StepText plays the Step sound, which makes it a probe for effects. The first
        // press moves from the starting level to level 0, which has no effects and no music.
        string output = Game.Run("click ButtonSound", "click StepText", "show");
        Assert.DoesNotContain("sound:", output);
        Assert.Contains("music: off", output);
        Assert.Equal("ButtonSound sprite IconSound0 colour #FFFFFF", Game.Line(output, "ButtonSound"));

        output = Game.Run("click ButtonSound", "click StepText", "show");
        Assert.Contains("sound: Step", output);
        Assert.Contains("music: off", output);
        Assert.Equal("ButtonSound sprite IconSound1 colour #FFFFFF", Game.Line(output, "ButtonSound"));

        output = Game.Run("click ButtonSound", "click StepText", "show");
        Assert.Contains("sound: Step", output);
        // Newlines are replaced with commas so "music: BGM," matches only when the line ends right
        // after BGM, with no "(muted)".
        Assert.Contains("music: BGM,", output.Replace("\n", ","));
        Assert.Equal("ButtonSound sprite IconSound2 colour #FFFFFF", Game.Line(output, "ButtonSound"));
    }

    [Fact]
    public void PauseFreezesTheClockShowsThePausePanelAndMutesTheMusic()
    {
        Game.Start();
        Game.Run("click " + Game.Beside(), "wait 0.5");
        string output = Game.Run("click ButtonPause", "wait 0.1");
        // The clock is read just after pausing. Two more seconds must leave it unchanged.
        float frozen = GameManager.elapsedTime;
        Game.Run("wait 2");
        string show = Game.Show();

        Assert.Contains("sound: Pause", output);
        Assert.Equal(frozen, GameManager.elapsedTime);
        Assert.NotNull(Game.Line(show, "PausePanel"));
        Assert.True(GameObject.Find("PausePanel").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PauseAnimation"));
        // Pausing mutes the music but does not stop it. The button changes to the play icon.
        Assert.Contains("music: BGM (muted)", show);
        Assert.Equal("ButtonPause sprite IconPlay colour #FFFFFF", Game.Line(show, "ButtonPause"));

        Game.Run("click ButtonPause", "wait 0.5");
        show = Game.Show();
        Assert.Equal(GameManager.GameStatus.Start, GameManager.gameStatus);
        // Resuming restarts the clock from the frozen value.
        Assert.True(GameManager.elapsedTime > frozen);
        Assert.Null(Game.Line(show, "PausePanel"));
        // The newline right after BGM proves the "(muted)" mark is gone.
        Assert.Contains("music: BGM\n", show);
        Assert.Equal("ButtonPause sprite IconPause colour #FFFFFF", Game.Line(show, "ButtonPause"));
    }

    [Fact]
    public void ReplayRunsTheLastGameFromItsStartAndEndsComplete()
    {
        Game.Start();
        // Three taps end a game whose starting board is kept, so the replay can be compared with
        // it.
        int[,] start = Game.CompleteInThreeTaps();
        Game.Run("click ButtonReplay", "wait 0.1");

        Assert.Equal(GameManager.GameStatus.RePlay, GameManager.gameStatus);
        // Replay puts back the board the last game started from and resets the step counter. It
        // also swaps the replay button for a stop button.
        Assert.Equal(start, Game.Board());
        Assert.Equal(0, GameManager.StepCount);
        string show = Game.Show();
        Assert.NotNull(Game.Line(show, "ButtonReplayStop"));
        Assert.Null(Game.Line(show, "ButtonReplay"));

        // New Game is refused while the replay runs.
        Game.Run("click ButtonNewGame", "wait 2");
        // Within 2 s the three logged steps are played again. The replay ends solved, in Complete,
        // with a step count of 3.
        Assert.Equal(GameManager.GameStatus.Complete, GameManager.gameStatus);
        Assert.Equal(3, GameManager.StepCount);
        Assert.True(CompleteCheck.Complete());
    }

    [Fact]
    public void TheRecordButtonOpensAndClosesTheRecordPanel()
    {
        // With no saved settings, the record still shows, so the defaults are a 4x4 board on
        // layout 0.
        Game.Start(null, ("PlayerData", Record));
        Assert.Null(Game.Line(Game.Show(), "RecordPanel"));

        Game.Run("click ButtonRanking", "wait 0.5");
        string show = Game.Show();
        Assert.NotNull(Game.Line(show, "RecordPanel"));
        Assert.Equal("RecordText \"1  01:05    42  2026.01.02\"", Game.Line(show, "RecordText"));
        // The ranking button's icon switches between close and open with the panel.
        Assert.Equal("ButtonRanking sprite IconRecordClose colour #FFFFFF", Game.Line(show, "ButtonRanking"));

        Game.Run("click ButtonRanking", "wait 0.5");
        show = Game.Show();
        Assert.Null(Game.Line(show, "RecordPanel"));
        Assert.Equal("ButtonRanking sprite IconRecordOpen colour #FFFFFF", Game.Line(show, "ButtonRanking"));
    }

    [Fact]
    public void TheEleventhDeletePressDeletesTheRecordsOfThisSizeAndLayout()
    {
        string other = Record.Replace("\"PanelLayout\":0", "\"PanelLayout\":1");
        // Three records: two for a 4x4 board on layout 0, with 42 and 43 steps, and one for layout
        // 1 that must survive the deletion.
        Game.Start(null, ("PlayerData", Record + Record.Replace("42", "43") + other));
        Game.Run("click ButtonRanking", "wait 0.5");
        for (int i = 0; i < 10; i++) Game.Run("click ButtonDelete");
        // Ten presses delete nothing. The 43-step record still ranks second.
        Assert.Contains("| 2  01:05    43  2026.01.02", Game.Show());

        Game.Run("click ButtonDelete");
        Assert.DoesNotContain("01:05", Game.Show());
        // The eleventh press removes both matching records, so only the layout-1 record is left in
        // PlayerData.
        Assert.Equal(other, PlayerPrefs.GetString("PlayerData"));
    }

    [Fact]
    public void TheQuitDialogCancelsBackToPlayOrQuitsAfterTheEndSound()
    {
        // The save file is named here so it can be read after the game quits.
        string file = Game.NewSaveFile();
        Game.Start(file);
        // A first move starts play. Opening the quit dialog then pauses the game.
        Game.Run("click " + Game.Beside(), "click ButtonLogOut", "wait 0.5");
        Assert.NotNull(Game.Line(Game.Show(), "LogOutPanel"));
        Assert.Equal(GameManager.GameStatus.Pause, GameManager.gameStatus);

        Game.Run("click LogOutCancel", "wait 0.5");
        Assert.Null(Game.Line(Game.Show(), "LogOutPanel"));
        Assert.Equal(GameManager.GameStatus.Start, GameManager.gameStatus);

        // The size changes to 6 before quitting, which shows that quitting saves the settings.
        string output = Game.Run("click Btn6x6", "click ButtonLogOut", "click LogOutOK", "wait 0.5");
        Assert.Contains("sound: EndApp", output);
        // Half a second after OK the game is still running while the end sound plays. It is gone
        // after one more second.
        Assert.NotNull(GameObject.Find("GameManager"));
        Game.Run("wait 1");
        Assert.Null(GameObject.Find("GameManager"));
        Assert.Contains("PanelSize\\u0022:6", File.ReadAllText(file));
    }

    [Fact]
    public void TheRefreshDialogStartsANewPuzzleOrCancelsBackToPlay()
    {
        Game.Start();
        int[,] board = Game.Board();
        Game.Run("click ButtonRefresh", "wait 0.5");
        Assert.NotNull(Game.Line(Game.Show(), "RefreshPanel"));
        Game.Run("click RefreshOK", "wait 0.5");
        string show = Game.Show();
        Assert.Null(Game.Line(show, "RefreshPanel"));
        // OK reshuffles the board, returns the game to Wait and zeroes both counters.
        Assert.NotEqual(board, Game.Board());
        Assert.Equal(GameManager.GameStatus.Wait, GameManager.gameStatus);
        Assert.Equal("StepText \"0\"", Game.Line(show, "StepText"));
        Assert.Equal("TimeText \"00:00\"", Game.Line(show, "TimeText"));

        Game.Run("click " + Game.Beside(), "wait 0.5");
        board = Game.Board();
        Game.Run("click ButtonRefresh", "wait 0.5", "click RefreshCancel", "wait 0.5");
        Assert.Null(Game.Line(Game.Show(), "RefreshPanel"));
        // Cancel keeps the board and the Start status. The next move counts on from 1 to 2.
        Assert.Equal(board, Game.Board());
        Assert.Equal(GameManager.GameStatus.Start, GameManager.gameStatus);
        Game.Run("click " + Game.Beside(), "wait 0.5");
        Assert.Equal(2, GameManager.StepCount);

        // OK is refused while a replay started behind the open dialog runs.
        Game.Start();
        Game.CompleteInThreeTaps();
        // The replay starts behind the still-open refresh dialog, and the OK tap is then refused.
        // After 2 s the replay has finished on a solved board.
        Game.Run("click ButtonRefresh", "wait 0.5", "click ButtonReplay", "click RefreshOK", "wait 2");
        Assert.True(CompleteCheck.Complete());
    }

    [Fact]
    public void TurningTheScreenMovesTheSixPanelsAndSetsTheBaseSize()
    {
        Game.Start();
        // The names of a panel's direct children, in transform order.
        string[] Children(string name) => GameObject.Find(name).transform.Cast<Transform>().Select(t => t.gameObject.name).ToArray();

        // In landscape all six panels move under PanelHorizontal, and the base size becomes 12.
        Game.Run("screen 1280 720");
        Assert.Equal(new[] { "PanelCounter", "PanelSize", "PanelLayout", "PanelPlay", "PanelRecords", "PanelMenu" }, Children("PanelHorizontal"));
        Assert.Empty(Children("PanelVertical"));
        Assert.Equal(12f, PanelManager.BaseSize);

        Game.Run("screen 720 1280");
        // In portrait they move under PanelVertical, with PanelMenu ahead of PanelPlay, and the
        // base size becomes 6.
        Assert.Equal(new[] { "PanelCounter", "PanelSize", "PanelLayout", "PanelMenu", "PanelPlay", "PanelRecords" }, Children("PanelVertical"));
        Assert.Equal(6f, PanelManager.BaseSize);
    }

    [Fact]
    public void CountersSoundBlockerBlinkAndPanelAnimationWork()
    {
        Game.Start();
        // Tapping the step and time counters plays their own sounds.
        Assert.Contains("sound: Step", Game.Run("click StepText"));
        Assert.Contains("sound: Clock", Game.Run("click TimeText"));

        // The record panel opens gradually.
        Game.Run("click ButtonRanking");
        // One tap later the record panel is only partly open, with a vertical scale strictly
        // between 0 and 1. It is fully open after 0.5 s.
        float opening = GameObject.Find("RecordPanel").transform.localScale.y;
        Assert.InRange(opening, 0.01f, 0.99f);
        Game.Run("wait 0.5");
        Assert.Equal(1f, GameObject.Find("RecordPanel").transform.localScale.y);

        // While the pointer rests on a UI panel, a tap on the board does nothing.
        UnityEngine.EventSystems.EventSystem.pointerOver = GameObject.Find("RecordPanel");
        Game.Run("wait 0.02");
        Assert.True(CommonData.IsDispUI);
        // The panel's private tap handler is called directly. The status stays Wait, which shows
        // that no move began.
        typeof(Panel).GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(GameObject.Find(Game.Beside()).GetComponent<Panel>(), null);
        Assert.Equal(GameManager.GameStatus.Wait, GameManager.gameStatus);
        // The pointer is cleared so the taps that follow reach the board.
        UnityEngine.EventSystems.EventSystem.pointerOver = null;

        // The best-record text blinks.
        Game.Run("click " + Game.NearlySolved(), "wait 0.3");
        string first = Game.Line(Game.Show(), "RankinText");
        // 0.7 s apart, the best-rank line differs, so it blinks.
        Game.Run("wait 0.7");
        Assert.NotEqual(first, Game.Line(Game.Show(), "RankinText"));
        // The alpha was set during the previous frame, so it equals |sin| of the game time one
        // step back, to three decimals.
        Assert.Equal(Mathf.Abs(Mathf.Sin(Time.time - Time.deltaTime)), GameObject.Find("RankinText").GetComponent<CanvasRenderer>().GetAlpha(), 3);
    }
}
