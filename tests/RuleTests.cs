/*
 * The rules and branches the jobs rest on, grouped: the shuffle, the slides, the ignored taps, the
 * records, the saved settings, the replay's pause and stop, and the selectors' refusals.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts its own game through Game.Start, so none of them relies on state that another
/// test leaves behind.
/// </summary>
public class RuleTests
{
    [Fact]
    public void TheShuffleKeepsEachNumberOnceAndTheBoardSolvable()
    {
        Game.Start();
        // The loop covers layouts 0 to 5 and sizes 3 to 8, which gives 36 boards.
        for (int layout = 0; layout <= 5; layout++)
        {
            for (int n = 3; n <= 8; n++)
            {
                PanelLayoutSelector.panelLayoutId = layout;
                PanelManager.PanelSize = n;
                PanelLayout.CreatePanelInfo();
                var solved = (int[,])PanelManager.ArrPanelinfo.Clone();
                // StepCount is set to a non-zero value first, so the check below can show that
                // ShuffleGame resets it to 0.
                GameManager.StepCount = 5;
                PanelManager.ShuffleGame();
                int[,] board = PanelManager.ArrPanelinfo;

                // The gap is counted as the value n*n, so a valid board holds exactly 1 to n*n.
                Assert.Equal(Enumerable.Range(1, n * n), board.Cast<int>().OrderBy(i => i));
                Assert.NotEqual(solved, board);
                Assert.Equal(0, GameManager.StepCount);

                // A slide keeps the parity of the tiles' order equal to that of the gap's distance from home.
                var home = new int[n * n + 1];
                // home[v] is the index i at which the solved board holds v, with i = x + y*n to
                // match board[i % n, i / n].
                for (int i = 0; i < n * n; i++) home[solved[i % n, i / n]] = i;
                var seen = new bool[n * n];
                int swaps = 0;
                for (int i = 0; i < n * n; i++)
                {
                    // The loop follows each cycle from a position to the home of the tile that
                    // sits there. A cycle of k positions adds k-1 swaps, so swaps counts the
                    // permutation's transpositions. For example, one slide from solved forms one
                    // 2-cycle, giving swaps 1 and distance 1.
                    for (int j = i; !seen[j]; j = home[board[j % n, j / n]])
                    {
                        seen[j] = true;
                        if (j != i) swaps++;
                    }
                }
                Vector2Int gap = PanelManager.GetPanelinfoPos(n * n);
                int distance = Math.Abs(gap.x - home[n * n] % n) + Math.Abs(gap.y - home[n * n] / n);
                Assert.True(swaps % 2 == distance % 2, $"layout {layout}, size {n}");
            }
        }
    }

    /// <summary>
    /// Runs of spaces are collapsed, so the padding in the displayed rows doesn't affect the
    /// comparison.
    /// </summary>
    static string Screen() => string.Join("/", Game.Rows().Select(r => string.Join(" ", r.Split(' ', StringSplitOptions.RemoveEmptyEntries))));

    /// <summary>
    /// The grid is fixed at 4x4 and read as b[x, y] with y as the row; a cell holding 0 prints as
    /// ".".
    /// </summary>
    static string Held()
    {
        int[,] b = Game.Board();
        return string.Join("/", Enumerable.Range(0, 4).Select(y => string.Join(" ", Enumerable.Range(0, 4).Select(x => b[x, y] == 0 ? "." : b[x, y].ToString()))));
    }

    [Fact]
    public void ATapSlidesEveryTileBetweenItAndTheGapOneStep()
    {
        Game.Start();
        PanelLayout.CreatePanelInfo();
        // The solved 4x4 board is loaded, so the gap starts at the bottom right.
        Game.SetBoard(PanelManager.ArrPanelinfo);
        (string tap, string board)[] moves =
        {
            ("13", "1 2 3 4/5 6 7 8/9 10 11 12/. 13 14 15"),    // left of the gap
            ("1", ". 2 3 4/1 6 7 8/5 10 11 12/9 13 14 15"),     // above
            ("4", "2 3 4 ./1 6 7 8/5 10 11 12/9 13 14 15"),     // right
            ("15", "2 3 4 8/1 6 7 12/5 10 11 15/9 13 14 ."),    // below
            ("1", "2 3 4 8/1 6 7 12/5 10 11 15/9 13 14 ."),     // out of line: nothing
        };
        foreach (var (tap, board) in moves)
        {
            // The wait lets each slide finish before the next tap, since taps made during a slide
            // are ignored.
            Game.Run("click " + tap, "wait 0.3");
            Assert.Equal(board, Held());
            Assert.Equal(board, Screen());
        }
        // The first tap moved three tiles but counts as one step, and the out-of-line tap adds
        // neither a step nor a log entry.
        Assert.Equal(4, GameManager.StepCount);
        Assert.Equal(4, CommonData.PanelStepLog.Count);
    }

    [Fact]
    public void TapsAreIgnoredWhileATileSlidesAndWhilePaused()
    {
        Game.Start();
        string tile = Game.Beside();
        // The second tap lands while the first slide is still running, so it is dropped.
        Game.Run("click " + tile, "click " + tile);
        Assert.Equal(1, GameManager.StepCount);

        // Tapping the same tile again is still a legal move, because after its slide it sits next
        // to the gap. Only the pause stops it here.
        Game.Run("wait 0.3", "click ButtonPause", "click " + tile, "wait 0.3");
        Assert.Equal(1, GameManager.StepCount);
        Game.Run("click ButtonPause", "click " + tile, "wait 0.3");
        Assert.Equal(2, GameManager.StepCount);
    }

    [Fact]
    public void RecordsRankByTimeThenStepsKeepFiveAndBadgeOnlyTheNewest()
    {
        Game.Start();
        CompleteLog log = GameObject.Find("GameManager").GetComponent<CompleteLog>();
        // Sorted by time and then by steps, the order is 10/99, 50/20, 50/30, 65/40, 120/10,
        // 180/5. The sixth result drops out even though it has the fewest steps.
        foreach (var (seconds, steps) in new[] { (65f, 40), (50f, 30), (50f, 20), (120f, 10), (10f, 99), (180f, 5) })
        {
            CompleteLog.LoggingComplete(4, 0, seconds, steps);
        }
        // This record is kept under size 5, so it must not appear in the size-4 list below.
        CompleteLog.LoggingComplete(5, 0, 1f, 1);
        CompleteLog.DispLogData(4, 0);
        string date = DateTime.Today.ToString("yyyy.MM.dd");
        // Each row reads rank, then mm:ss, then steps, then the date of the day the record was
        // saved.
        Assert.Equal(new[] { "00:10    99", "00:50    20", "00:50    30", "01:05    40", "02:00    10" }.Select((r, i) => $"{i + 1}  {r}  {date}"),
            log.RecordText.text.TrimEnd('\n').Split('\n'));

        // A time of 180 s is slower than the fifth record at 120 s, so no rank is given and the
        // badge stays transparent.
        CompleteLog.LoggingComplete(4, 0, 180f, 6);
        CompleteLog.DispRankin(true);
        Assert.Equal("", log.RankinText.text);
        Assert.Equal(0, ((Color32)log.ImageBest.color).a);

        // A time of 30 s falls between 10 s and 50 s, so it takes second place.
        CompleteLog.LoggingComplete(4, 0, 30f, 7);
        CompleteLog.DispRankin(true);
        Assert.Equal("Best 2 !!", log.RankinText.text);
        Assert.Equal(255, ((Color32)log.ImageBest.color).a);
        CompleteLog.DispRankin(false);
        Assert.Equal("", log.RankinText.text);
    }

    [Fact]
    public void ElapsedTimeShowsWholeMinutesAndSeconds()
    {
        // Fractions of a second are dropped rather than rounded, so 59.99 gives 00:59.
        Assert.Equal("02:05", CompleteLog.GetStringElapsedTime(125.7f));
        Assert.Equal("00:59", CompleteLog.GetStringElapsedTime(59.99f));
        Assert.Equal("10:00", CompleteLog.GetStringElapsedTime(600f));
    }

    [Fact]
    public void SavedSettingsOutOfRangeFallBackToTheDefaults()
    {
        // Size 9 lies outside the 3 to 8 range checked above, and it falls back to 4x4.
        Game.Start(null, ("UserEnvData", "{\"PanelSize\":9,\"PanelLayout\":6,\"PanelColor\":6,\"IsDarkMode\":false,\"SoundLevel\":3}\n"));
        string show = Game.Show();
        Assert.Contains("music: BGM", show);
        Assert.Contains("board 4x4, tiles #D99F6E", show);
        Assert.Equal("BtnParalle colour #FFFFFF", Game.Line(show, "BtnParalle"));

        // Size 2 also falls back to 4x4, while colour 5 gives different tiles from the first file
        // and sound level 0 turns the music off.
        Game.Start(null, ("UserEnvData", "{\"PanelSize\":2,\"PanelLayout\":5,\"PanelColor\":5,\"IsDarkMode\":false,\"SoundLevel\":0}\n"));
        show = Game.Show();
        Assert.Contains("music: off", show);
        Assert.Contains("board 4x4, tiles #B3A3D6", show);
        Assert.Equal("BtnSpiral2 colour #FFFFFF", Game.Line(show, "BtnSpiral2"));
    }

    [Fact]
    public void SettingsAndRecordsSurviveARestart()
    {
        string file = Game.NewSaveFile();
        Game.Start(file);
        // The wait lets the board animation end, because the selectors refuse clicks until it
        // does.
        Game.Run("click Btn6x6", "wait 0.6", "click BtnParalle2", "click ButtonColor", "click ButtonColor", "click ButtonDark", "click ButtonSound");
        // One tap completes the puzzle, which stores a record, and quitting then writes the
        // settings to the file.
        Game.Run("click " + Game.NearlySolved(), "quit");

        Game.Start(file);
        string show = Game.Show();
        Assert.Contains("background #3C3C3C, music: off", show);
        Assert.Contains("board 6x6, tiles #A6B171", show);
        Assert.Equal("Btn6x6 colour #808080", Game.Line(show, "Btn6x6"));
        Assert.Equal("BtnParalle2 colour #FFFFFF", Game.Line(show, "BtnParalle2"));
        Assert.Equal("ButtonSound sprite IconSound0 colour #FFFFFF", Game.Line(show, "ButtonSound"));
        Game.Run("click ButtonRanking", "wait 0.5");
        // The record shows one step in under a second, matching the single tap made before
        // quitting.
        Assert.StartsWith("RecordText \"1  00:00     1", Game.Line(Game.Show(), "RecordText"));
    }

    [Fact]
    public void ReplayPauseHoldsItAndStopShowsTheSolvedBoardKeepingTheStart()
    {
        Game.Start();
        int[,] start = Game.CompleteInThreeTaps();
        Game.Run("click ButtonReplay", "wait 0.6");
        Assert.Equal(1, GameManager.StepCount);
        // The step count stays at 1 across a full second of pause, which shows the replay is held.
        Game.Run("click ButtonReplayPause", "wait 1");
        Assert.Equal(1, GameManager.StepCount);
        Game.Run("click ButtonReplayPause", "wait 0.2");
        Assert.Equal(2, GameManager.StepCount);

        // Stopping finishes the replay at once, so the board ends solved after all 3 logged steps.
        Game.Run("click ButtonReplayStop", "wait 0.5");
        Assert.Equal(GameManager.GameStatus.Complete, GameManager.gameStatus);
        Assert.Equal(3, GameManager.StepCount);
        Assert.True(CompleteCheck.Complete());

        // A new replay puts back the starting board it kept, not the solved one.
        Game.Run("click ButtonReplay", "wait 0.1");
        Assert.Equal(start, Game.Board());

        // A replay stopped while paused and started again runs the whole log from the start.
        Game.Run("click ButtonReplayPause", "click ButtonReplayStop", "click ButtonReplay", "click ButtonReplayPause", "wait 2");
        Assert.Equal(GameManager.GameStatus.Complete, GameManager.gameStatus);
        Assert.True(CompleteCheck.Complete());
    }

    [Fact]
    public void SelectorsRefuseDuringTheBoardAnimationPauseAndReplay()
    {
        Game.Start();
        // The layout and second size clicks come while the 5x5 board is still animating, so only
        // the size change is applied.
        Game.Run("click Btn5x5", "click BtnSnake", "click Btn6x6");
        Assert.Equal((5, 0), (PanelManager.PanelSize, PanelManager.PanelLayoutIndex));

        Game.Run("wait 0.6");
        // These clicks are refused while the game is paused, and the status stays at Pause.
        Game.Run("click " + Game.Beside(), "wait 0.2", "click ButtonPause", "click Btn3x3", "click BtnSpiral");
        Assert.Equal((5, 0), (PanelManager.PanelSize, PanelManager.PanelLayoutIndex));
        Assert.Equal(GameManager.GameStatus.Pause, GameManager.gameStatus);

        Game.Run("click ButtonPause");
        Game.CompleteInThreeTaps();
        // These clicks are refused during replay, and the replay keeps running.
        Game.Run("click ButtonReplay", "wait 0.1", "click Btn3x3", "click BtnSpiral");
        Assert.Equal((5, 0), (PanelManager.PanelSize, PanelManager.PanelLayoutIndex));
        Assert.Equal(GameManager.GameStatus.RePlay, GameManager.gameStatus);
    }
}
