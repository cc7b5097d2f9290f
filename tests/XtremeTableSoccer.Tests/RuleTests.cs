// The rules the jobs rest on: in-process on the game's objects, or through the screens by script.
using System.Globalization;
using System.Reflection;
using Alrotec.XEngine;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.GUI.Controls;
using Alrotec.XtremeTableSoccer.Logic;
using Alrotec.XtremeTableSoccer.Logic.Mods;
using Alrotec.XtremeTableSoccer.Logic.Players;
using Microsoft.Xna.Framework;
using Xunit;
using static XtremeTableSoccer.Tests.Game;

namespace XtremeTableSoccer.Tests
{
    /// <summary>
    /// xUnit makes a new instance per test and disposes it afterwards. That resets the engine, so
    /// no test sees what an earlier one left behind.
    /// </summary>
    public class RuleTests : IDisposable
    {
        /// <summary>
        /// Each visitors' stick sits at the negated z of the matching home stick: goalkeeper
        /// 33/-33, 2-man 23.6/-23.6, 5-man 4.7/-4.7, 3-man -14.2/14.2.
        /// </summary>
        static readonly float[] Home = { 33f, 23.6f, 4.7f, -14.2f }, Visitors = { -33f, -23.6f, -4.7f, 14.2f };

        public void Dispose() => FreshEngine();

        /// <summary>The z of the sticks that have moved aside (x not 0) among those given.</summary>
        static float[] Moved(string[] frame, float[] among) => among.Where(z => Sticks(frame)[z] != 0).ToArray();

        /// <summary>Shows every frame for a while from 4.5 s after the match loads, returns the first where a stick moved.</summary>
        static string[] FirstMove(string[] script)
        {
            // Each added string holds two script lines split by the newline: about 1/60 s of play,
            // then a frame. Sixty of them search about one second. First throws if no stick moves
            // in that time.
            var lines = script.Concat(new[] { "wait 4.5" }).Concat(Enumerable.Repeat("wait 0.0167\nshow", 60)).ToArray();
            return Frames(Run(lines)).First(f => Moved(f, Home.Concat(Visitors).ToArray()).Length > 0);
        }

        [Theory]
        [InlineData("Local", 1, 5, "Right", 2)]
        [InlineData("Local", 2, 5, "Right", 0)]   // wraps within its row
        [InlineData("Visitor", 3, 0, "Left", 5)]  // wraps within its row
        [InlineData("Local", 0, 1, "Right", 2)]   // jumps over the other side's team
        [InlineData("Visitor", 1, 2, "Left", 0)]
        [InlineData("Local", 7, 1, "Down", 4)]    // wraps to the top row, then over the other's team
        [InlineData("Visitor", 1, 7, "Up", 4)]
        public void TeamSelectorMovesWrapAndNeverLandOnTheOtherSidesTeam(string side, int mine, int other, string move, int expected)
        {
            // Nine teams lie in a 3×3 grid. Row moves wrap within the row (2 Right gives 0, 3 Left
            // gives 5). Column moves wrap between bottom and top. A move onto the other side's
            // team goes one step further (local 7 Down reaches 1, which is taken, so it lands on
            // 4).
            var selector = new TeamSelector();
            selector.LocalSelectedIndex = side == "Local" ? mine : other;
            selector.VisitorSelectedIndex = side == "Local" ? other : mine;
            // This calls LocalMoveRight, VisitorMoveUp and the like by name. A wrong name gives a
            // null method, and the test fails.
            typeof(TeamSelector).GetMethod(side + "Move" + move).Invoke(selector, null);
            Assert.Equal(expected, side == "Local" ? selector.LocalSelectedIndex : selector.VisitorSelectedIndex);
            Assert.Equal(other, side == "Local" ? selector.VisitorSelectedIndex : selector.LocalSelectedIndex);
        }

        // ChooseSideControl.SaveOptions: each side's first pad (by pad number) is its first player (goalkeeper),
        // the second its second (5-man); each pad in turn pushes its defending thumbstick (home right, visitors left).
        [Theory]
        [InlineData("1L 2V", "1:33 2:-33")]
        [InlineData("1L 2L 3V 4V", "1:33 2:4.7 3:-33 4:-4.7")]
        [InlineData("4L 3V 2L 1V", "2:33 4:4.7 1:-33 3:-4.7")]
        public void ChosenSidesMakeEachPadAPlayerOfItsSide(string sides, string padSticks)
        {
            // Each entry is "pad:z": the z of the stick that pad's defending thumbstick should
            // move.
            var pads = padSticks.Split(' ').Select(p => p.Split(':')).ToArray();
            var script = new List<string> { QuickMatch(sides), "wait 6" };
            foreach (var pad in pads)
            {
                string thumb = sides.Contains(pad[0] + "L") ? "right" : "left";
                // Every side has a pad, so no computer stick may move. Sticks stay aside after
                // release, so frame i shows the sticks of the first i + 1 pads.
                script.AddRange(new[] { $"stick {pad[0]} {thumb} 0 1", "wait 0.1", $"stick {pad[0]} {thumb} 0 0", "show" });
            }
            var frames = Frames(Run(script.ToArray()));
            for (int i = 0; i < pads.Length; i++)
                Assert.Equal(pads.Take(i + 1).Select(p => float.Parse(p[1], CultureInfo.InvariantCulture)).OrderBy(z => z),
                    Moved(frames[i], Home.Concat(Visitors).ToArray()).OrderBy(z => z));
        }

        // PadControl: a pad pushed to a side slides its tile there, to the position the side was given.
        [Theory]
        [InlineData("DPadLeft", 200)]
        [InlineData("DPadRight", 900)]
        public void APadSlidesToThePositionGivenToItsSide(string push, int position)
        {
            var pad = new PadControl(@"Content\GUI\GamePads\gamepad1", Engine.Instance.InputManger.Pads.PlayerOne);
            pad.LocalXPosition = 200;
            pad.VisitorXPosition = 900;
            FreshEngine("press 1 " + push, "wait 0.05");
            // Thirty updates of 1/60 s give the tile half a second to slide.
            for (int i = 0; i < 30; i++)
                pad.Update(1f / 60);
            // padTile is private, so it is read by reflection. Only its X is checked.
            Assert.Equal(position, ((ScreenControl)typeof(PadControl).GetField("padTile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pad)).X);
        }

        // ChooseMatchOptionsControl.SaveOptions: a side with no pad gets as many computer players as the other side has pads.
        // Their first move (before any dice) shows them: one player moves the goalkeeper and its nearest stick, two all four.
        [Theory]
        [InlineData("1L", false, 2)]
        [InlineData("1L 2L", false, 4)]
        [InlineData("2V", true, 2)]
        public void TheComputerPlaysTheSideWithNoPad(string sides, bool computerAtHome, int sticksMoved)
        {
            // The first frame with any stick aside shows only the computer's opening move.
            string[] first = FirstMove(new[] { QuickMatch(sides) });
            Assert.Equal(sticksMoved, Moved(first, computerAtHome ? Home : Visitors).Length);
            Assert.Empty(Moved(first, computerAtHome ? Visitors : Home));
        }

        // ChooseMatchOptionsControl.SaveOptions: the difficulty row (normal, rookie, xtreme) picks the computer's level:
        // its goalkeeper's first move is faster the higher the level's goalkeeperdisplacementspeed.
        [Fact]
        public void TheDifficultyPicksTheComputersLevel()
        {
            // Keeper measures how far the visitors' goalkeeper (z -33) is aside in the first frame
            // where a stick moves. DPadUp goes from the goals row to the difficulty row. One Right
            // picks rookie, two pick xtreme.
            float Keeper(params string[] keys) => Math.Abs(Sticks(FirstMove(new[] { QuickMatch("1L", keys) }))[-33f]);
            float normal = Keeper(), rookie = Keeper("DPadUp", "DPadRight"), xtreme = Keeper("DPadUp", "DPadRight", "DPadRight");
            // These two lines pin the file speeds that the order of the measured moves relies on.
            Assert.True(Data(@"Logic\AI\Rookie", "ai", "goalkeeperdisplacementspeed") < Data(@"Logic\AI\Normal", "ai", "goalkeeperdisplacementspeed"));
            Assert.True(Data(@"Logic\AI\Normal", "ai", "goalkeeperdisplacementspeed") < Data(@"Logic\AI\Extreme", "ai", "goalkeeperdisplacementspeed"));
            Assert.True(rookie > 0 && rookie < normal && normal < xtreme, $"rookie {rookie}, normal {normal}, xtreme {xtreme}");
        }

        // MatchGameState: a goal that reaches the goal limit ends the match for the scorer; otherwise the match goes on
        // until the time limit (5 min), when the leader wins or it is a draw.
        [Theory]
        [InlineData("visitor", "DPadLeft DPadLeft", false, "Rgba")]
        [InlineData("visitor", "DPadLeft", true, "Rgba")]
        [InlineData("local", "", true, "Bixo")]
        [InlineData("none", "", true, null)]
        public void TheMatchEndsAtTheGoalLimitOrTheTime(string scorer, string goalKeys, bool toTheTime, string winner)
        {
            string goal = scorer == "local" ? LocalGoal : scorer == "visitor" ? VisitorGoal : "";
            // 12 + 8 + 290 = 310 s, past the 5 min limit, so the last frame comes after the match
            // has ended on time. Without the time wait, f[0] is also the last frame.
            string[] t = Run(QuickMatch("1L 2V", goalKeys.Split(' ', StringSplitOptions.RemoveEmptyEntries)), "wait 12", goal,
                "wait 8", "show", toTheTime ? "wait 290\nshow" : "");
            var f = Frames(t);
            Assert.Equal(scorer == "none" ? 0 : 1, t.Count(l => l.StartsWith("notify InGameGoalForm ")));
            string[] end = f[^1];
            if (toTheTime)
            {
                Assert.False(Has(f[0], @"sprite Content\GUI\InGame\end\"), "the match goes on");
                Assert.Single(Entities(f[0], "BallMesh"));
            }
            // The trailing space keeps "bg " from matching "bg_draw ". A draw shows both teams'
            // large crests, a win only the winner's.
            Assert.Equal(winner == null, Has(end, @"sprite Content\GUI\InGame\end\bg_draw "));
            Assert.Equal(winner != null, Has(end, @"sprite Content\GUI\InGame\end\bg "));
            foreach (string team in new[] { "Bixo", "Rgba" })
                Assert.Equal(winner == null || winner == team, Has(end, $@"sprite Content\Teams\{team}\large "));
        }

        /// <summary>
        /// A ball at z 39 is in home's goal and one at z -39 is in the visitors'. The mouth still
        /// holds x -9 but not x 12. A ball at y 59 is on the table, at 56 under it, and at 66 over
        /// the mouth.
        /// </summary>
        [Theory]
        [InlineData(0, 59, 0, false, false, true)]
        [InlineData(0, 59, -39, true, false, true)]   // in the visitors' goal: home scores
        [InlineData(-9, 59, 39, false, true, true)]   // in the home goal: the visitors score
        [InlineData(12, 59, -39, false, false, true)] // beside the goal mouth
        [InlineData(0, 66, 39, false, false, true)]   // over the goal mouth
        [InlineData(0, 56, 0, false, false, false)]   // under the table
        [InlineData(45, 59, 0, false, false, false)]  // off its side
        [InlineData(15, 59, 51, false, false, false)] // off its end
        public void TablePhysicsTellsGoalsAndBallsOutOfTheField(float x, float y, float z, bool localGoal, bool visitorGoal, bool inField)
        {
            var physics = new TablePhysics();
            Engine.Instance.LogicManager.RegisterLogicObject(physics, @"Content\Logic\TablePhysics");
            var ball = new Ball();
            Engine.Instance.LogicManager.RegisterLogicObject(ball, @"Content\Logic\Ball\Ball");
            ball.Position = new Vector3(x, y, z);
            Assert.Equal(new[] { localGoal, visitorGoal, inField },
                new[] { physics.IsLocalGoal(ball), physics.IsVisitorGoal(ball), physics.IsBallInField(ball) });
        }

        // TablePhysics: the crossbar over a goal mouth sends a high ball back onto the table.
        [Fact]
        public void TheCrossbarKeepsAHighBallInTheField()
        {
            // The physics world is created first. Then one private OnUpdate of 1/60 s runs by
            // reflection, before the ball exists.
            Engine.Instance.PhysicsManager.CreatePhysicsWorld();
            var physics = new TablePhysics();
            Engine.Instance.LogicManager.RegisterLogicObject(physics, @"Content\Logic\TablePhysics");
            typeof(TablePhysics).GetMethod("OnUpdate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(physics, new object[] { 1f / 60 });
            var ball = new Ball();
            Engine.Instance.LogicManager.RegisterLogicObject(ball, @"Content\Logic\Ball\Ball");
            // The ball starts at y 71.4, above the mouth's height, 9 short of home's goal at z 39,
            // and is pushed toward it. Within 10 steps (1/6 s) it must be in the field below z
            // 37.8.
            ball.Position = new Vector3(0, 71.4f, 30);
            ball.CreatePhysics();
            ball.RigidBody.ApplyCentralImpulse(new Vector3(0, 0, 1000));
            for (int i = 0; i < 10; i++)
                Engine.Instance.PhysicsManager.Update(1f / 60);
            Assert.True(physics.IsBallInField(ball) && ball.Position.Z < 37.8f, $"the ball is at z {ball.Position.Z}");
        }

        [Theory]
        [InlineData(1, "0 2")]
        [InlineData(2, "0 1 2 3")]
        public void SideGivesEachPlayerItsDefendingAndAttackingSticks(int players, string sticks)
        {
            // A side registered as SideLocals has its sticks registered as SideLocalsStick1 to
            // SideLocalsStick4, which are read back below.
            var table = new Table(MatchOptions.Tables.american, Mod.Teams.TBL, Mod.Teams.ASD);
            var side = new Side(table, @"Content\Teams\TBL\shirt", new Vector4(1, 1, 1, 1), MatchOptions.Tables.american);
            Engine.Instance.LogicManager.RegisterLogicObject(side, @"Content\Logic\SideLocals");
            var list = new List<Player>();
            for (int i = 0; i < players; i++)
            {
                var player = new HumanPlayer((PlayerIndex)i);
                Engine.Instance.LogicManager.RegisterLogicObject(player, @"Content\Logic\Players\HumanPlayer", null, "p" + i);
                side.AddPlayer(player);
                list.Add(player);
            }
            // One player holds sticks 0 (defence) and 2 (attack). Two players split them, 0 and 1
            // for the first and 2 and 3 for the second. The selected sticks must be exactly the
            // held ones.
            Assert.Equal(sticks, string.Join(" ", list.SelectMany(p => new[] { p.DefenseHand.Stick.StickIndex, p.AttackHand.Stick.StickIndex })));
            var selected = Enumerable.Range(1, 4).Select(i => (Stick)Engine.Instance.LogicManager.GetLogicObject("SideLocalsStick" + i))
                .Where(s => s.Selected).Select(s => s.StickIndex);
            Assert.Equal(sticks, string.Join(" ", selected));
        }

        // With one player a side, its attacking stick is the one nearest the ball (the visitors' 3-man at z 14.2 here);
        // while the other side charges a kick (home's 5-man), it is the stick facing the charger (the visitors' 5-man).
        [Theory]
        [InlineData(false, 14.2f)]
        [InlineData(true, -4.7f)]
        public void SideAttacksWithTheNearestStickOrDefendsAgainstTheCharger(bool homeCharges, float visitorStick)
        {
            // Visitors defend with the left thumbstick, so pad 2's right one moves their attacking
            // stick. At 19 s in, the home pad may hold RightShoulder to charge.
            string[] t = Run(QuickMatch("1L 2V"), "wait 19", homeCharges ? "press 1 RightShoulder" : "", "wait 0.2",
                "stick 2 right 0 1", "wait 0.1", "stick 2 right 0 0", "show");
            Assert.Equal(new[] { visitorStick }, Moved(Frames(t)[0], Visitors));
        }

        [Theory]
        [InlineData("small", 0.85)]
        [InlineData("big", 0.35)]
        public void KickAnimationsSpinTheStickForTheirTimeThenPutItBack(string kick, double seconds)
        {
            // Turning 10 is the value the animation must return to. The 600-frame cap (10 s) makes
            // an endless animation fail instead of hang.
            var stick = new Stick(null, 2);
            stick.Turning = 10;
            if (kick == "small") stick.doSmallKickAnimation(); else stick.doBigKickAnimation();
            int frames = 0;
            float spun = 0;
            while (stick.AnimationPool.CurrentAnimation != null && frames < 600)
            {
                stick.AnimationPool.CurrentAnimation.Update(1.0 / 60);
                frames++;
                spun = Math.Max(spun, Math.Abs(stick.Turning - 10));
            }
            // At 60 steps a second, 0.85 s is 51 steps and 0.35 s is 21. One extra step is
            // allowed.
            Assert.InRange(frames, Math.Round(seconds * 60), Math.Round(seconds * 60) + 1);
            Assert.True(spun > 90, "the stick spins");
            Assert.Equal(10, stick.Turning);
        }

        [Theory]
        [InlineData(0.25f, 0.25f)]
        [InlineData(1.5f, 1f)]
        [InlineData(-7f, -1f)]
        public void StickDisplacementStaysWithinItsRange(float set, float expected)
        {
            var stick = new Stick(null, 0);
            stick.Displacement = set;
            // Displacement is held to -1..1: 1.5 reads back as 1, and -7 as -1.
            Assert.Equal(expected, stick.Displacement);
        }

        [Fact]
        public void ModMapsEachOfTheNineTeamsBothWaysToItsNameFolderAndColour()
        {
            // Indices 0 to HowManyTeams - 1 must cover every enum value once, and each must map
            // back to its index. The nine colours must all differ.
            var teams = Enumerable.Range(0, Mod.HowManyTeams).Select(Mod.IndexToTeam).ToList();
            Assert.Equal(Enum.GetValues<Mod.Teams>().OrderBy(x => x), teams.OrderBy(x => x));
            for (int i = 0; i < teams.Count; i++)
            {
                Assert.Equal(i, Mod.TeamToIndex(teams[i]));
                Assert.Equal(teams[i].ToString(), Mod.TeamName(teams[i]));
                Assert.Equal(@"Content\Teams\" + teams[i], Mod.AssetFolder(i));
            }
            Assert.Equal(9, teams.Select(Mod.TeamColor).Distinct().Count());
        }

        // Every table's stick files and every computer level's file load into a match: home (pads 1 and 2) shows each
        // stick's men as its file spaces them, and pushed fully aside by its file's displacement; the computer plays.
        [Theory]
        [InlineData(0, "american", 0)]
        [InlineData(1, "spanish", 1)]
        [InlineData(2, "french", 2)]
        [InlineData(3, "xtreme1", 0)]
        [InlineData(4, "xtreme2", 1)]
        public void EveryTableAndComputerLevelLoadsItsData(int table, string name, int level)
        {
            // From the goals row, two Downs reach the table row. Rights pick the table: american,
            // spanish, french, xtreme1, xtreme2. One Down reaches the difficulty row, and Rights
            // pick the level: 0 normal, 1 rookie, 2 xtreme.
            var keys = new List<string> { "DPadDown", "DPadDown" };
            keys.AddRange(Enumerable.Repeat("DPadRight", table));
            keys.Add("DPadDown");
            keys.AddRange(Enumerable.Repeat("DPadRight", level));
            // f[0] is before any push. f[1] has all four home thumbsticks held fully aside. f[2]
            // comes five seconds later, by when the computer must have moved a visitors' stick.
            string[] t = Run(QuickMatch("1L 2L", keys.ToArray()), "wait 6", "show",
                "stick 1 left 0 1\nstick 1 right 0 1\nstick 2 left 0 1\nstick 2 right 0 1", "wait 0.3", "show", "wait 5", "show");
            var f = Frames(t);
            for (int k = 1; k <= 4; k++)
            {
                string file = $@"Logic\Tables\{name}\Stick{k}";
                float z = Data(file, "stick", "position"), amplitude = Data(file, "stick", "amplitude");
                int men = (int)Data(file, "stick", "men");
                Assert.Equal(new[] { 1, 2, 5, 3 }[k - 1], men);
                for (int pushed = 0; pushed < 2; pushed++)
                {
                    float aside = pushed * Data(file, "stick", "displacement");
                    // Men spread evenly over the amplitude, centred on the displacement. For
                    // example, 3 men over 20 sit at -10, 0 and 10 plus the displacement. A one-man
                    // stick sits at the displacement itself.
                    var expected = Enumerable.Range(0, men).Select(i => aside + (men > 1 ? amplitude / (men - 1) * i - amplitude / 2 : 0));
                    var shown = Entities(f[pushed], "ManMesh").Where(m => m[2] == z).Select(m => m[0]).OrderBy(x => x).ToArray();
                    // Both sides are rounded to two places, so float error cannot fail the
                    // compare.
                    Assert.Equal(expected.Select(x => Math.Round(x, 2)), shown.Select(x => Math.Round((double)x, 2)));
                }
            }
            Assert.Contains(Visitors, z => Sticks(f[2])[z] != 0);
        }
    }
}
