// One test a job of DESIGN.md ("The jobs"): the game runs on a script and its trace shows the result.
using Xunit;
using static XtremeTableSoccer.Tests.Game;

namespace XtremeTableSoccer.Tests
{
    /// <summary>
    /// Each test drives the whole game with one script of input lines and then asserts on the text
    /// trace that Run returns. The script lines are pad taps and presses, thumbstick moves, waits
    /// in seconds and "show". Frames(t) pulls out the drawn frames, so f[0] is the first frame
    /// shown, f[1] the next, and so on.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Main menu items are matched as Menu plus the item name plus a trailing space, so a name
        /// such as "op_credits_selected " cannot also match a longer asset name that starts the
        /// same way.
        /// </summary>
        const string Menu = @"sprite Content\GUI\MainMenu\";

        /// <summary>
        /// The prefix "text 590 98 " is twelve characters long, so Substring(12) keeps just the
        /// shown text, such as "00:25". Single throws unless the frame has exactly one text line at
        /// that spot.
        /// </summary>
        static string Clock(string[] frame) => frame.Single(l => l.StartsWith("text 590 98 ")).Substring(12);

        [Fact]
        public void Job01_Start_LogoThenMainMenuWithItsMusic()
        {
            // No key has been pressed yet, so the first frame shown on the menu must carry quick
            // match as the selected item.
            string[] t = Run(ToMenu, "show");
            InOrder(t, "state LogoGameState load", "notify LogoForm EXIT", "state MainMenuGameState load",
                "cue MainMenuSong play", "frame", Menu + "op_quickmatch_selected ");
        }

        [Fact]
        public void Job02_MainMenu_UpDownMoveTheSelectionWithASound_APicks()
        {
            // These tests use the menu order quick match, tournament, options, how to play,
            // credits, quit. Four downs, one up and one down therefore end on credits.
            string[] t = Run(ToMenu, "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 DPadDown",
                "tap 1 DPadUp", "tap 1 DPadDown", "show", "tap 1 A", "wait 1");
            // Each of the six moves plays the selection sound once, so six cues are expected.
            Assert.Equal(6, t.Count(l => l == "cue MenuOption play"));
            // Only the first two words of each sprite line are kept, which drops the numbers after
            // them. The sequence must then hold exactly one selected item.
            Assert.Equal(new[] { Menu + "op_credits_selected" },
                Frames(t)[0].Where(l => l.StartsWith(Menu + "op_") && l.Contains("_selected")).Select(l => l.Split(' ')[0] + " " + l.Split(' ')[1]));
            InOrder(t, "frame", "notify MainMenuForm credits", "state CreditsGameState load");
        }

        [Fact]
        public void Job03_HowToPlay_PageShowsAndBGoesBackToTheMenu()
        {
            // Three downs pick how to play. The DPadDown after B lands on credits only if the menu
            // kept how to play selected while the page was open.
            string[] t = Run(ToMenu, "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 A", "wait 2", "show",
                "tap 1 B", "wait 1.5", "show", "tap 1 DPadDown", "show");
            var f = Frames(t);
            Assert.NotNull(Sprite(f[0], @"Content\GUI\HowToPlay\howtoplay"));
            Assert.Null(Sprite(f[1], @"Content\GUI\HowToPlay\howtoplay"));
            Assert.True(Has(f[2], Menu + "op_credits_selected "));
        }

        [Fact]
        public void Job04_Options_SlidersMoveAndStartOnBackReturnsToTheMenu()
        {
            const string options = @"Content\GUI\OptionsMenu\";
            // Two downs pick options, and the six-second waits let the page slide fully in or out.
            // The later DPadDown, DPadDown and Start press Start on the back row.
            string[] t = Run(ToMenu, "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 A", "wait 6", "show",
                "tap 1 DPadRight", "tap 1 DPadRight", "show", "tap 1 DPadDown", "wait 0.1", "tap 1 DPadUp", "wait 1", "show",
                "tap 1 DPadDown", "show", "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 Start", "wait 0.5", "show", "wait 6", "tap 1 DPadDown", "show");
            var f = Frames(t);
            Assert.NotNull(Sprite(f[0], options + "op_music_volume_selected"));
            // A sprite's first two numbers are its x and y. The two DPadRight taps must shift the
            // marker in x only.
            float[] before = Sprite(f[0], options + "slider_controller_selected"), after = Sprite(f[1], options + "slider_controller_selected");
            Assert.True(after[0] > before[0] && after[1] == before[1], "music slider moves right");
            // back up before the fx decor has shown: it fades out again
            Assert.Null(Sprite(f[2], options + "op_decor_audio"));
            Assert.NotNull(Sprite(f[3], options + "op_fx_volume_selected"));
            // The slider marker follows the selected row, and it sits 50 lower on the fx row than
            // on the music row.
            Assert.Equal(before[1] + 50, Sprite(f[3], options + "slider_controller_selected")[1]);
            // the sliders fade out before the page leaves
            Assert.Equal(84, Sprite(f[4], options + "op_frame")[1]);
            Assert.InRange(Sprite(f[4], options + "slider_bg")[4], 0.3f, 0.7f);
            // The screen is 720 high, so a frame y of 720 or more puts the page off screen.
            Assert.True(Sprite(f[5], options + "op_frame")[1] >= 720, "options page gone");
            // The last DPadDown moves the returned menu from options to how to play, which shows
            // the menu kept options selected.
            Assert.True(Has(f[5], Menu + "op_howtoplay_selected "));
        }

        [Theory]
        [InlineData("tap 1 B")]
        [InlineData("wait 98")]
        public void Job05_Credits_RollWithMusicUntilAOrBAfterASecondOrTheirEnd(string end)
        {
            // Four downs pick credits. The A after half a second is too early to end them, as the
            // credits02 sprite in the frame shown at two seconds confirms.
            string[] t = Run(ToMenu, "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 A",
                "wait 0.5", "tap 1 A", "wait 1.5", "show", end, "wait 1");
            InOrder(t, "state CreditsGameState load", "cue Credits play", "frame", @"sprite Content\GUI\Credits\credits02",
                "notify CreditsForm EXIT", "state MainMenuGameState load");
            // Exactly one exit is allowed, whether it comes from B or from the 98-second wait.
            Assert.Single(t, "notify CreditsForm EXIT");
        }

        [Fact]
        public void Job06_ChooseSides_PadsMoveLeftOrRight_AGoesOnOnceOneHasASide_BGoesBack()
        {
            const string pads = @"sprite Content\GUI\GamePads\gamepad";
            // The first A picks quick match. The second A comes while no pad has a side, so it
            // must not go on, and pad 1 still sits in the middle.
            string[] t = Run(ToMenu, "tap 1 A", "wait 3.5", "tap 1 A", "wait 0.5", "show",
                "tap 1 DPadLeft", "tap 2 DPadRight", "wait 1", "show", "tap 1 A", "wait 1", "tap 1 B", "wait 1", "tap 1 B", "wait 1");
            var f = Frames(t);
            // A pad line reads the pad number, then x and y. Pad 1 starts at 530 and moves left to
            // 350, while pad 2 moves right to 700 on its own row at y 300.
            Assert.StartsWith(pads + "1 530 200 ", f[0].Single(l => l.StartsWith(pads + "1")));
            Assert.StartsWith(pads + "1 350 200 ", f[1].Single(l => l.StartsWith(pads + "1")));
            Assert.StartsWith(pads + "2 700 300 ", f[1].Single(l => l.StartsWith(pads + "2")));
            // Only the A pressed after both pads had sides plays the team cue. The first B goes
            // back to the sides and the second to the menu.
            Assert.Single(t, "cue selectteam play");
            InOrder(t, "cue selectside play", "frame", "frame", "cue selectteam play", "cue selectside play",
                "notify QuickMatchGameState endquickmatch", "state MainMenuGameState load");
        }

        [Fact]
        public void Job07_ChooseTeams_EachSideMovesItsSelection_AnEmptySideGetsARandomTeam()
        {
            const string teams = @"sprite Content\Teams\";
            // Pad 1 goes home and pad 2 to the visitors. The home selection is drawn at x 45 and
            // the visitors' at 940.
            string[] t = Run(ToMenu, "tap 1 A", "wait 3.5", "tap 1 DPadLeft", "tap 2 DPadRight", "wait 1", "tap 1 A", "wait 2", "show",
                "tap 1 DPadRight", "wait 0.3", "tap 2 DPadLeft", "wait 0.3", "show", "tap 1 A", "wait 1", "tap 1 A", "wait 0.1", "show");
            var f = Frames(t);
            Assert.True(Has(f[0], teams + @"Bixo\large 45 "));
            Assert.True(Has(f[0], teams + @"Rgba\large 940 "));
            // home goes right to Collapse; the visitors go left over Collapse to Bixo
            Assert.True(Has(f[1], teams + @"Collapse\large 45 "));
            Assert.True(Has(f[1], teams + @"Bixo\large 940 "));
            // The first A after the moves goes to the match options, and the second starts the
            // match. The match frame shows the chosen teams' small logos at x 299 and 829.
            InOrder(t, "frame", "frame", "cue selectoptions play", "state MatchGameState load", "frame");
            Assert.True(Has(f[2], teams + @"Collapse\small 299 "));
            Assert.True(Has(f[2], teams + @"Bixo\small 829 "));

            // With pad 1 alone at home, the visitors' team is random, so the test can only check
            // that it is not Bixo, the home side's starting team.
            string[] alone = Frames(Run(ToMenu, "tap 1 A", "wait 3.5", "tap 1 DPadLeft", "wait 1", "tap 1 A", "wait 2", "show"))[0];
            string visitor = alone.Single(l => l.StartsWith(teams) && l.Contains(@"\large 940 "));
            Assert.DoesNotContain(@"\Bixo\", visitor);

            // two pads on the home side: a button held on one moves the selection once
            string[] both = Frames(Run(ToMenu, "tap 1 A", "wait 3.5", "tap 1 DPadLeft", "tap 2 DPadLeft", "wait 1", "tap 1 A", "wait 2",
                "press 1 DPadRight", "wait 0.3", "show"))[0];
            // Collapse is one step right of Bixo, so the 0.3-second hold moved the selection once
            // and not twice.
            Assert.True(Has(both, teams + @"Collapse\large 45 "));
        }

        [Fact]
        public void Job08_MatchOptions_RowsAndValuesMove_BGoesBack_AStartsWithTheComputerOnTheEmptySide()
        {
            const string options = @"sprite Content\GUI\MatchOptions\op_";
            // Pad 1 is alone at home. After B returns to the teams, A, A and a seven-second wait
            // start the match.
            string[] t = Run(ToMenu, "tap 1 A", "wait 3.5", "tap 1 DPadLeft", "wait 1", "tap 1 A", "wait 2", "tap 1 A", "wait 2", "show",
                "tap 1 DPadDown", "tap 1 DPadRight", "show", "tap 1 B", "wait 1", "tap 1 A", "wait 2", "tap 1 A", "wait 7", "show");
            var f = Frames(t);
            foreach (string value in new[] { "goals_5_selected", "timelimit_5min_normal", "table_american_normal", "dificulty_normal_normal" })
                Assert.True(Has(f[0], options + value + " "), value);
            // DPadDown moves from the goals row to the time limit row, and DPadRight turns its
            // value from 5min to 10min.
            Assert.True(Has(f[1], options + "goals_5_normal ") && Has(f[1], options + "timelimit_10min_selected "));
            InOrder(t, "cue selectoptions play", "frame", "frame", "cue selectteam play", "cue selectoptions play",
                "state MatchGameState load", "notify InGameIntroForm START", "frame");
            // Sticks is keyed by each stick's z. No pad touches home, so home's four sticks stay
            // at 0, while at least one visitor stick moves under the computer.
            var sticks = Sticks(f[2]);
            Assert.All(new[] { 33f, 23.6f, 4.7f, -14.2f }, z => Assert.Equal(0, sticks[z]));
            Assert.Contains(new[] { -33f, -23.6f, -4.7f, 14.2f }, z => sticks[z] != 0);
        }

        [Fact]
        public void Job09_Match_BallLaunched_PadsMoveSticks_AGoalIsCelebratedCountedAndTheBallRelaunched()
        {
            // The score texts at x 520 and 720 belong to home and the visitors. The taps after the
            // last show must each reach a kick sound.
            string[] t = Run(QuickMatch("1L 2V"), "wait 6", "show", "wait 6", LocalGoal, "wait 7", "show",
                "tap 1 X", "tap 1 Y", "tap 1 X");
            var f = Frames(t);
            Assert.Single(Entities(f[0], "BallMesh"));
            // The ball's height stays near 59, the height that
            // TablePhysicsTellsGoalsAndBallsOutOfTheField treats as in the field.
            Assert.InRange(Entities(f[0], "BallMesh")[0][1], 58.5f, 59.5f);
            Assert.True(Has(f[0], "text 520 28 00") && Has(f[0], "text 720 28 00"));
            InOrder(t, "notify InGameIntroForm START", "cue ingame play", "frame", "cue goal play", "notify InGameGoalForm LOCAL", "frame",
                "cue kickTable play");
            Assert.True(Has(f[1], "text 520 28 01") && Has(f[1], "text 720 28 00"));
            // Ordinal comparison works on "mm:ss" written with two digits each, so "00:06" sorts
            // after "00:05" just as the time does.
            Assert.True(string.CompareOrdinal(Clock(f[0]), "00:05") > 0 && string.CompareOrdinal(Clock(f[1]), "00:25") > 0, "the clock runs");
            Assert.Single(Entities(f[1], "BallMesh"));
            Assert.Equal(5, Sticks(f[1])[4.7f]);
        }

        [Fact]
        public void Job10_Tournament_HomePadsOneAndTwoAgainstTheComputer_QuitReturnsToTheMenu()
        {
            // One down picks tournament. Pad 2's right thumbstick is pushed fully for 0.2 s and
            // released before the frame is shown.
            string[] t = Run(ToMenu, "tap 1 DPadDown", "tap 1 A", "wait 7", "stick 2 right 0 1", "wait 0.2", "stick 2 right 0 0", "show",
                "tap 1 Start", "wait 0.5", "tap 1 DPadUp", "tap 1 A", "wait 1");
            InOrder(t, "notify MainMenuForm tournament", "state TournamentGameState load", "state MatchGameState load",
                "notify InGameIntroForm START", "frame", "notify InGameMenuForm quit", "notify TournamentGameState endtournament",
                "state MainMenuGameState load");
            string[] f = Frames(t)[0];
            Assert.True(Has(f, @"sprite Content\Teams\TBL\small 299") && Has(f, @"sprite Content\Teams\TimeScratchers\small 829"));
            var sticks = Sticks(f);
            Assert.Equal(5, sticks[4.7f]); // pad 2 is the second home player: its right stick moves the 5-man
            Assert.Contains(new[] { -33f, -23.6f, -4.7f, 14.2f }, z => sticks[z] != 0);
            // the spanish table: its 2-man stick spans 22
            Assert.Equal(new[] { -11f, 11f }, Entities(f, "ManMesh").Where(m => m[2] == 23.6f).Select(m => m[0]).OrderBy(x => x));
        }

        [Fact]
        public void Job11_Pause_StartPausesTheMatch_ResumeOrQuit()
        {
            // A on the pause menu resumes the match, while DPadUp then A picks quit.
            string[] t = Run(QuickMatch("1L 2V"), "wait 7", "tap 1 Start", "wait 0.5", "show", "wait 1", "show",
                "tap 1 A", "wait 1", "show", "tap 1 Start", "tap 1 DPadUp", "tap 1 A", "wait 1");
            var f = Frames(t);
            Assert.True(Has(f[0], @"sprite Content\GUI\InGame\pause_bg"));
            // The ball's numbers are equal across a full second of pause, so the match is frozen.
            Assert.Equal(Entities(f[0], "BallMesh")[0], Entities(f[1], "BallMesh")[0]);
            Assert.False(Has(f[2], @"sprite Content\GUI\InGame\pause_bg"));
            // After resuming, the ball must have moved between the two frames.
            Assert.NotEqual(Entities(f[1], "BallMesh")[0], Entities(f[2], "BallMesh")[0]);
            InOrder(t, "frame", "frame", "notify InGameMenuForm resume", "frame", "notify InGameMenuForm quit",
                "notify MatchGameState endplay", "state MatchGameState unload", "state MainMenuGameState load");
        }

        [Fact]
        public void Job12_End_TheGoalLimitEndsTheMatch_TheWinnerShows_AReturnsToTheMenu()
        {
            // The two DPadLeft keys match the RuleTests goal-limit case in which one goal ends the
            // match.
            string[] t = Run(QuickMatch("1L 2V", "DPadLeft", "DPadLeft"), "wait 12", LocalGoal, "wait 7.5", "show", "tap 1 A", "wait 3");
            string[] f = Frames(t)[0];
            Assert.True(Has(f, @"sprite Content\GUI\InGame\end\bg 0 0 1280 720 1"), "the end screen");
            // Bixo, pad 1's home team, shows full size at 496, 169 as the winner, and Rgba's large
            // logo is absent.
            Assert.True(Has(f, @"sprite Content\Teams\Bixo\large 496 169 288 282 1"), "the home side won");
            Assert.False(Has(f, @"sprite Content\Teams\Rgba\large "));
            Assert.True(Has(f, @"sprite Content\GUI\Common\nav_tooltip_accept "), "waiting for A");
            InOrder(t, "notify InGameGoalForm LOCAL", "frame", "notify InGameEndForm EXIT", "notify MatchGameState back",
                "state MainMenuGameState load");
        }

        [Fact]
        public void Job13_Quit_EndsTheProgram()
        {
            // Five downs pick quit.
            string[] t = Run(ToMenu, "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 DPadDown", "tap 1 DPadDown",
                "tap 1 A", "show", "wait 1", "show");
            InOrder(t, "notify MainMenuForm quit", "notify MainGameState quit", "state MainGameState unload");
            // The main state unloading must be the very last trace line.
            Assert.Equal("state MainGameState unload", t[^1]);
            // Neither show draws a frame once quit is picked.
            Assert.DoesNotContain(t, l => l.StartsWith("frame"));
        }
    }
}
