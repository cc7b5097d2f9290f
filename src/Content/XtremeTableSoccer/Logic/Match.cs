/*
 * Runs one table-soccer match as a logic node. On initialization it registers the table, aimer,
 * camera and two ball decorations under itself, then creates up to four players from the match
 * options and seats them on the local or visitor side. Each ball is a fresh node launched with a
 * randomized force. While the state is BallInPlay, every update checks the table physics for a
 * goal or a ball that has left the field, and counts play time toward the chosen limit. Goals,
 * pauses and timeouts are only reported through events; changeState is what pauses or resumes
 * physics and relaunches after a goal.
 */
using System;
using System.Xml;
using Microsoft.Xna.Framework;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine;
using Alrotec.XtremeTableSoccer.Logic.BallDecorations;
using Alrotec.XtremeTableSoccer.Logic.Players;
using Alrotec.XEngine.Audio;
using Microsoft.Xna.Framework.Audio;
using Alrotec.XtremeTableSoccer.GUI;

namespace Alrotec.XtremeTableSoccer.Logic
{
    public class Match : LogicNode
    {
        #region enums

        /// <summary>
        /// BallInPlay is the default value, so a new Match starts in that state with no ball; until
        /// the first launch OnUpdate only counts time.
        /// </summary>
        public enum MatchStates
        {
            BallInPlay, Pause, VisitorGoal, LocalGoal, End
        }


        #endregion

        #region delegates

        public delegate void MatchDelegate();

        #endregion

        #region fields

        private GameState gameState;
        private Table tableObject;
        private Ball ball;
        private Aimer aimer;
        private MatchStates currentMatchState;
        private IngameCamera ingameCamera;
        private MatchOptions matchOptions;
        
        /// <summary>
        /// Fixed seed: every Match gives the same sequence of launch angles and table-kick offsets
        /// for the same sequence of calls.
        /// </summary>
        Random rm = new Random(666);
        /// <summary>
        /// The player passed to the latest doPauseGame call, read by OnPause handlers through
        /// PlayerPaused.
        /// </summary>
        private Player playerPaused;

        SpeedDecoration speedDecoration;
        KickDecoration kickDecoration;

        /// <summary>
        /// Seconds counted only while the state is BallInPlay; it is pushed to the scores form and
        /// compared with the time limit on each such update.
        /// </summary>
        private float elapsedGameTime = 0;

        private ScoresForm scoresForm;

        private AudioPackage audioPackage;

        private Cue timeoutcue;

        /// <summary>
        /// Set when the alarm cue starts so it is started only once per match; it is not cleared
        /// here.
        /// </summary>
        private bool timeOutAlarm;
        #endregion

        #region constructor

        /// <summary>
        /// Only stores the state and options; all child nodes are created later in OnInitialize.
        /// </summary>
        public Match(GameState gameState, MatchOptions matchOptions)
            : base()
        {
            UpdateRequired = true;

            this.gameState = gameState;
            this.matchOptions = matchOptions;
        }

        #endregion

        #region events

        private event MatchDelegate onPause;
        /// <summary>
        /// Add and remove run under a lock on this instance; the event carries no arguments, so
        /// handlers read PlayerPaused to learn who paused.
        /// </summary>
        public event MatchDelegate OnPause
        {
            add
            {
                lock (this)
                {
                    onPause += value;
                }
            }
            remove
            {
                lock (this)
                {
                    onPause -= value;
                }
            }
        }

        private event MatchDelegate onLocalGoal;
        /// <summary>
        /// Raised after the scoring ball is destroyed; nothing here relaunches, and changeState
        /// with LocalGoal or VisitorGoal starts the next ball.
        /// </summary>
        public event MatchDelegate OnLocalGoal
        {
            add
            {
                lock (this)
                {
                    onLocalGoal += value;
                }
            }
            remove
            {
                lock (this)
                {
                    onLocalGoal -= value;
                }
            }
        }

        private event MatchDelegate onVisitorGoal;
        public event MatchDelegate OnVisitorGoal
        {
            add
            {
                lock (this)
                {
                    onVisitorGoal += value;
                }
            }
            remove
            {
                lock (this)
                {
                    onVisitorGoal -= value;
                }
            }
        }

        private event MatchDelegate onTimeOut;
        /// <summary>
        /// Raised from checkForTimeout on every BallInPlay update once elapsed time is past the
        /// limit, not just once.
        /// </summary>
        public event MatchDelegate OnTimeout
        {
            add
            {
                lock (this)
                {
                    onTimeOut += value;
                }
            }
            remove
            {
                lock (this)
                {
                    onTimeOut -= value;
                }
            }
        }

        #endregion

        #region properties

        public Player PlayerPaused
        {
            get
            {
                return playerPaused;
            }
        }

        public MatchStates CurrentState
        {
            get
            {
                return currentMatchState;
            }
        }

        /// <summary>
        /// Must be assigned before the first BallInPlay update, because OnUpdate writes the elapsed
        /// time to it without a null check.
        /// </summary>
        public ScoresForm ScoresForm
        {
            get
            {
                return scoresForm;
            }
            set
            {
                scoresForm = value;
            }
        }

        /// <summary>
        /// Must be set before a table kick or the last five seconds of a timed match, where cues
        /// are taken from it.
        /// </summary>
        public AudioPackage AudioPackage
        {
            get
            {
                return audioPackage;
            }
            set
            {
                audioPackage = value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Reads the table-kick and ball-launch force magnitudes from the match section of this
        /// node's XML.
        /// </summary>
        protected override void OnParse(XmlDocument xdoc)
        {
            base.OnParse(xdoc);

            kickForce = parseFloatParameter(xdoc, "match", "kickforce");
            launchForce = parseFloatParameter(xdoc, "match", "launchforce");
        }
        /// <summary>
        /// The table is registered before CreateMatch because players are seated on its sides;
        /// every child gets this Match as parent, which Player.OnInitialize relies on when it casts
        /// its parent to Match.
        /// </summary>
        protected override void OnInitialize()
        {
            tableObject = new Table(matchOptions.table, matchOptions.localTeam, matchOptions.visitorTeam);
            Engine.Instance.LogicManager.RegisterLogicObject(tableObject, @"Content\Logic\Table", this);
            aimer = new Aimer();
            Engine.Instance.LogicManager.RegisterLogicObject(aimer, @"Content\Logic\Decor\Aimer", this);
            ingameCamera = new IngameCamera();
            Engine.Instance.LogicManager.RegisterLogicObject(ingameCamera, @"Content\Logic\Camera", this);
            speedDecoration = new SpeedDecoration();
            Engine.Instance.LogicManager.RegisterLogicObject(speedDecoration, @"Content\Logic\Decor\Speed", this);
            kickDecoration = new KickDecoration();
            Engine.Instance.LogicManager.RegisterLogicObject(kickDecoration, @"Content\Logic\Decor\Kick", this);

          
            CreateMatch();
        }

        /// <summary>
        /// Local controllers 1 and 2 go to SideLocals and visitor controllers 1 and 2 go to
        /// SideVisitors; a controller of none yields null and leaves that seat empty.
        /// </summary>
        private void CreateMatch()
        {
            Player player1 = createAppropiatePlayer(matchOptions.localController1, "l1_");
            Player player2 = createAppropiatePlayer(matchOptions.localController2, "l2_");
            Player player3 = createAppropiatePlayer(matchOptions.visitorController1, "v1_");
            Player player4 = createAppropiatePlayer(matchOptions.visitorController2, "v2_");

            if (player1 != null) tableObject.SideLocals.AddPlayer(player1);
            if (player2 != null) tableObject.SideLocals.AddPlayer(player2);
            if (player3 != null) tableObject.SideVisitors.AddPlayer(player3);
            if (player4 != null) tableObject.SideVisitors.AddPlayer(player4);
        }

        /// <summary>
        /// Gamepad choices build a HumanPlayer bound to the matching PlayerIndex; the three AI
        /// choices all build an AIPlayer and differ only in the content path its parameters are
        /// parsed from. The suffix keeps the four players' registered names apart.
        /// </summary>
        private Player createAppropiatePlayer(MatchOptions.Controllers controller, string suffix)
        {
            Player player = null;
            switch (controller)
            {
                case MatchOptions.Controllers.pad1:
                    player = new HumanPlayer(PlayerIndex.One);
                    Engine.Instance.LogicManager.RegisterLogicObject(player, @"Content\Logic\Players\HumanPlayer", this, suffix);
                    break;
                case MatchOptions.Controllers.pad2:
                    player = new HumanPlayer(PlayerIndex.Two);
                    Engine.Instance.LogicManager.RegisterLogicObject(player, @"Content\Logic\Players\HumanPlayer", this, suffix);
                    break;
                case MatchOptions.Controllers.pad3:
                    player = new HumanPlayer(PlayerIndex.Three);
                    Engine.Instance.LogicManager.RegisterLogicObject(player, @"Content\Logic\Players\HumanPlayer", this, suffix);
                    break;
                case MatchOptions.Controllers.pad4:
                    player = new HumanPlayer(PlayerIndex.Four);
                    Engine.Instance.LogicManager.RegisterLogicObject(player, @"Content\Logic\Players\HumanPlayer", this, suffix);
                    break;
                case MatchOptions.Controllers.normalAi:
                    player = new AIPlayer();
                    Engine.Instance.LogicManager.RegisterLogicObject(player, @"Content\Logic\AI\Normal", this, suffix);
                    break;
                case MatchOptions.Controllers.rookieAi:
                    player = new AIPlayer();
                    Engine.Instance.LogicManager.RegisterLogicObject(player, @"Content\Logic\AI\Rookie", this, suffix);
                    break;
                case MatchOptions.Controllers.xtremeAi:
                    player = new AIPlayer();
                    Engine.Instance.LogicManager.RegisterLogicObject(player, @"Content\Logic\AI\Extreme", this, suffix);
                    break;
                case MatchOptions.Controllers.none:
                    break;
            }
            return player;
        }

        /// <summary>
        /// A ball that leaves the field is replaced at once from the local side, whichever side
        /// lost it.
        /// </summary>
        private void doBallFall()
        {
            destroyBall();
            doLocalBallLaunch();
        }
        private void doVisitorGoal()
        {
            destroyBall();
            if (onVisitorGoal != null) onVisitorGoal();
          
        }
        private void doLocalGoal()
        {
            destroyBall();
            if (onLocalGoal != null) onLocalGoal();
        }

        /// <summary>
        /// Starts at (-20, 70, 0) with the force along +X before the random turn;
        /// doVisitorBallLaunch mirrors both, using (20, 70, 0) and a force along -X.
        /// </summary>
        private void doLocalBallLaunch()
        {
            putBallInPlay(new Vector3(launchForce, 0.0f, 0.0f), new Vector3(-20.0f,70.0f,0.0f));

            // Switching to BallInPlay unpauses physics, even if a pause or a charged kick had
            // stopped it.
            changeState(MatchStates.BallInPlay);
        }

        private void doVisitorBallLaunch()
        {
            putBallInPlay(new Vector3(-launchForce, 0.0f, 0.0f), new Vector3(20.0f, 70.0f, 0.0f));
            
            changeState(MatchStates.BallInPlay);
        }

        /// <summary>
        /// A new Ball node replaces the reference, so callers destroy the previous ball first. The
        /// force is turned about the vertical axis by a random angle in [0, pi): at 0 it keeps its
        /// direction, at pi/2 a +X force becomes -Z, and near pi it is almost reversed.
        /// </summary>
        private void putBallInPlay(Vector3 impulse, Vector3 ballPos)
        {
            ball = new Ball();
            Engine.Instance.LogicManager.RegisterLogicObject(ball, @"Content\Logic\Ball\Ball", this);

            ball.Load(Engine.Instance.GraphicDeviceManager.GraphicsDevice, gameState.ContentManager);

            ball.Position = ballPos;
            ball.CreatePhysics();

            Vector3 rndVector = Vector3.Transform(impulse, Quaternion.CreateFromAxisAngle(Vector3.UnitY, (float)(rm.NextDouble() * Math.PI)));
            ball.RigidBody.ApplyCentralForce(rndVector);
        }

        /// <summary>
        /// Does nothing when no ball exists; otherwise it removes the node and clears the field, so
        /// goal checks and table kicks are skipped until the next launch.
        /// </summary>
        private void destroyBall()
        {
            if (ball != null)
            {
                Engine.Instance.LogicManager.DestroyLogicNode(ball);
                ball = null;
            }

        }

        /// <summary>
        /// xRnd and zRnd lie in (-1, 1], so each horizontal component is at most kickForce in size;
        /// a draw of 0.25 gives 1 - 0.5 = 0.5, which is half of kickForce. Ignored while there is
        /// no ball.
        /// </summary>
        public void doKickTable()
        {
            if (ball != null)
            {
                float xRnd = 1.0f - (float)rm.NextDouble() * 2.0f;
                float zRnd = 1.0f - (float)rm.NextDouble() * 2.0f;

                Vector3 kick = new Vector3(xRnd * kickForce, 0.0f, zRnd * kickForce);
                ball.RigidBody.ApplyCentralForce(kick);
                audioPackage.PlayCue("kickTable");
            }
        }


        /// <summary>
        /// Only records the player and raises OnPause when a ball exists; the match state and
        /// physics are left to handlers through changeState.
        /// </summary>
        public void doPauseGame(Player player)
        {
            if (ball != null)
            {
                playerPaused = player;
                if (onPause != null) onPause();
            }
        }



        /// <summary>
        /// The goal states relaunch from the matching side, and each launch calls
        /// changeState(BallInPlay) in turn, so after either goal state the stored state ends as
        /// BallInPlay. End only records the state, which stops goal checks and time counting in
        /// OnUpdate.
        /// </summary>
        public void changeState(MatchStates newState)
        {
            currentMatchState = newState;
            switch (newState)
            {
                case MatchStates.VisitorGoal:
                    doVisitorBallLaunch(); break;
                case MatchStates.LocalGoal:
                    doLocalBallLaunch(); break;
                case MatchStates.BallInPlay:
                    Engine.Instance.PhysicsManager.Paused = false; break;
                case MatchStates.Pause:
                    Engine.Instance.PhysicsManager.Paused = true; break;
            }
        }

        private float kickForce;
        private float launchForce;

        /// <summary>
        /// Maps the chosen duration to seconds; for example, min5 gives 300, and any other value
        /// leaves 0, which turns off both the alarm and the timeout. With 300 the alarm starts once
        /// elapsed time passes 295; after 300 it is stopped and OnTimeout is raised.
        /// </summary>
        private void checkForTimeout()
        {
            float timeLimitInSeconds = 0;
            switch (matchOptions.timeDuration)
            {
                case MatchOptions.TimeDurations.min5:
                    timeLimitInSeconds = 60 * 5;
                    break;
                case MatchOptions.TimeDurations.min10:
                    timeLimitInSeconds = 60 * 10;
                    break;
                case MatchOptions.TimeDurations.min15:
                    timeLimitInSeconds = 60 * 15;
                    break;
                case MatchOptions.TimeDurations.min30:
                    timeLimitInSeconds = 60 * 30;
                    break;
            }
            if (timeLimitInSeconds > 0)
            {
                if (elapsedGameTime > timeLimitInSeconds - 5 && !timeOutAlarm)
                {
                    timeOutAlarm = true;
                    timeoutcue = audioPackage.GetCue("timeoutalarm");
                    timeoutcue.Play();
                }
                if (elapsedGameTime > timeLimitInSeconds)
                {
                    if (timeoutcue != null)
                    {
                        timeoutcue.Stop(AudioStopOptions.AsAuthored);
                    }
                    if (onTimeOut != null)
                        onTimeOut();
                }

            }
        }

        /// <summary>
        /// Goal tests run in the order local goal, visitor goal, then out of field, so at most one
        /// applies per update. Time is counted even without a ball, and no other state does
        /// anything here.
        /// </summary>
        protected override void OnUpdate(float elapsedTime)
        {

            base.OnUpdate(elapsedTime);


            switch (currentMatchState)
            {
                case MatchStates.BallInPlay:

                    if (ball != null)
                    {
                        if (tableObject.Physics.IsLocalGoal(ball))
                            doLocalGoal();
                        else if (tableObject.Physics.IsVisitorGoal(ball))
                            doVisitorGoal();
                        else if (!tableObject.Physics.IsBallInField(ball))
                            doBallFall();

                    }
                    elapsedGameTime += elapsedTime;
                    scoresForm.ElapsedGameTime = elapsedGameTime;
                    checkForTimeout();


                    break;

            }
        }

        public override void OnDestroy()
        {
            Engine.Instance.LogicManager.DestroyLogicNode(tableObject);
            Engine.Instance.LogicManager.DestroyLogicNode(aimer);
            Engine.Instance.LogicManager.DestroyLogicNode(ball);

            tableObject = null;
            aimer = null;
            ball = null;
            matchOptions = null;
            rm = null;
        }

        #endregion
    }
}
