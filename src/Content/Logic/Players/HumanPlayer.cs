/*
 * Drives a player from one gamepad. Before each pad update the pad manager calls back in, and the
 * player reads thumbsticks, triggers and buttons and turns them into hand moves, kicks,
 * clear-the-way and pause requests, but only while the ball is in play. Which thumbstick drives
 * which hand, and the movement sign, depend on whether the player's side is the visitor. Values
 * read in the pad callback are applied in OnUpdate, and the KickTable pattern hooked up in
 * LoadHandPatterns has to be unhooked in OnDestroy.
 */
using System;
using System.Xml;
using Alrotec.XEngine;
using Alrotec.XEngine.Input;
using Alrotec.XEngine.Input.Pattern;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Alrotec.XtremeTableSoccer.Logic.Players;
using Alrotec.XtremeTableSoccer.GUI;
using Alrotec.XEngine.Logic;

namespace Alrotec.XtremeTableSoccer.Logic.Players
{
    public class HumanPlayer : Player
    {
        private PlayerIndex controllerIndex;
        private GamePadManager padManager;
        public GamePadManager PadManager
        {
            get { return padManager; }
        }

        /// <summary>
        /// Holds the Y value of the aiming thumbstick from the latest pad update; OnUpdate turns it
        /// into aimer rotation while charging.
        /// </summary>
        private float attackThumbStickValue;
        private GamePadPattern pKickTable;

        protected override void OnParse(XmlDocument xdoc)
        {
            base.OnParse(xdoc);
        }

        public HumanPlayer(PlayerIndex index) : base()
        {
            controllerIndex = index;
        }

        /// <summary>
        /// Set when the defense thumbstick's X is inside the dead zone; OnUpdate then stabilizes
        /// the defense stick each frame.
        /// </summary>
        private bool mustStabilizeDeffenseHand = false;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Looks up the pad manager for this player's controller; LoadHandPatterns and
            // OnDestroy both depend on this reference.
            padManager = Engine.Instance.InputManger.Pads.Players[controllerIndex];

            // The defense hand is registered with suffix "L" and the attack hand with suffix "R",
            // both from the same Hand content.
            defenseHand = new HumanHand(this);
            Engine.Instance.LogicManager.RegisterLogicObject(defenseHand, "Content\\Logic\\Players\\Hand", this, Name + "L");

            attackHand = new HumanHand(this);
            Engine.Instance.LogicManager.RegisterLogicObject(attackHand, "Content\\Logic\\Players\\Hand", this, Name + "R");

            LoadHandPatterns();
        }


        /// <summary>
        /// Undoes the two subscriptions and destroys the loaded pattern before dropping the pad
        /// manager.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            pKickTable.OnPatternMatched -= pKickTable_OnPatternMatched;
            padManager.Patterns.Destroy(pKickTable);
            padManager.OnBeforePlayerPadUpdate -= padManager_OnBeforePlayerPadUpdate;
            padManager = null;
        }

        private void LoadHandPatterns()
        {
            padManager.OnBeforePlayerPadUpdate += padManager_OnBeforePlayerPadUpdate;
            pKickTable = padManager.Patterns.Load("Content\\Logic\\Patterns\\KickTable");
            pKickTable.OnPatternMatched += new PatternMatchedMethod(pKickTable_OnPatternMatched);
           
        }

        /// <summary>
        /// The side is taken from the defense hand's stick, so a Side must have assigned sticks to
        /// this player before the ball is in play.
        /// </summary>
        private void padManager_OnBeforePlayerPadUpdate(GamePadState state)
        {
            if (matchObject.CurrentState != Match.MatchStates.BallInPlay)
                return;

            Side side = defenseHand.Stick.Side;

            // Both checks are plain ifs, so their order matters: the Inmediate block runs before
            // the ChargingKick block in the same call.
            if (CurrentState == PlayerStates.Inmediate)
            {                
                doInmediateMovement(side);
                detectKick(side);
                detectQuickKick(side);
                detectCleartheWay();
             }
            if (CurrentState == PlayerStates.ChargingKick)
            {
                rotateAiming(side);
                detectReleaseKick(side);
                detectCleartheWay();
            }
            detectPauseButton();
        }

        /// <summary>
        /// A left trigger above 0.15 asks to clear the way; anything at or below that stops it, so
        /// each update sends one of the two calls.
        /// </summary>
        private void detectCleartheWay()
        {
            if (padManager.State.Triggers.Left > 0.15f)
            {
                doClearTheWay();
            }
            else
            {
                doStopClearTheWay();
            }
        }

        private void detectPauseButton()
        {
            if (padManager.State.Buttons.Start == ButtonState.Pressed)
            {                
                doPauseGame();
            }
        }
        /// <summary>
        /// The aiming thumbstick is the same one that drives the attack hand in
        /// doInmediateMovement: right for the visitor, left for the home side.
        /// </summary>
        private void rotateAiming(Side side)
        {
            Vector2 thumbValues;
            if (side.IsVisitor)
            {
                thumbValues = padManager.State.ThumbSticks.Right;
            }
            else
            {
                thumbValues = padManager.State.ThumbSticks.Left;
            }
            attackThumbStickValue = thumbValues.Y;
        }

        private void pKickTable_OnPatternMatched()
        {
            doKickTable();
        }

        private bool kickTrigger = false;

        /// <summary>
        /// kickTrigger latches the shoulder press, so a charge can start only on a new press after
        /// a release. The latch is set even when no man is near the ball, so holding the button
        /// will not start a charge later.
        /// </summary>
        private void detectKick(Side side)
        {

            if (padManager.State.Buttons.RightShoulder == ButtonState.Released)
                kickTrigger = false;

            if(!kickTrigger)
            if (padManager.State.Buttons.RightShoulder == ButtonState.Pressed)
            {

                kickTrigger = true;
                if (side.ManCloseToBall != null)
                {
                    changeState(PlayerStates.ChargingKick);
                }
            }
        }

        /// <summary>
        /// Without a latch, a quick kick and its animation fire on every update while the right
        /// trigger stays above 0.15 and a man is near the ball.
        /// </summary>
        private void detectQuickKick(Side side)
        {
            float rightTrigger = padManager.State.Triggers.Right;
            if (rightTrigger > 0.15f)
            {
                if (side.ManCloseToBall != null)
                {
                    doQuickKick(attackHand, side);
                    doSmallKickAnimation();
                }
            }
        }

        /// <summary>
        /// For the visitor the sticks swap hands and direction is -1, so pushing up moves the
        /// sticks the same way on screen for both sides. The Y axes slide the sticks and the
        /// negated X axes rotate them.
        /// </summary>
        private void doInmediateMovement(Side side)
        {
            float direction;
            Vector2 defenseThumbStick;
            Vector2 attackThumbStick;

            if (side.IsVisitor)
            {
                defenseThumbStick = padManager.State.ThumbSticks.Left;
                attackThumbStick = padManager.State.ThumbSticks.Right;
                direction = -1;
            }
            else
            {
                defenseThumbStick = padManager.State.ThumbSticks.Right;
                attackThumbStick = padManager.State.ThumbSticks.Left;
                direction = 1;
            }


            doDisplaceStick(defenseHand, defenseThumbStick.Y * direction, false);
            doDisplaceStick(attackHand, attackThumbStick.Y * direction, false);

            // Inside the 0.15 dead zone the defense stick is not rotated and is stabilized
            // instead; the attack stick is always rotated, with no dead zone.
            if (Math.Abs(defenseThumbStick.X) < 0.15f)
            {
                mustStabilizeDeffenseHand = true;
            }
            else
            {
                mustStabilizeDeffenseHand = false;
                doRotationStick(defenseHand, -defenseThumbStick.X * direction);
            }

            doRotationStick(attackHand, -attackThumbStick.X * direction);
        }

   
        /// <summary>
        /// Letting go of the right shoulder ends the charge and plays the big kick animation.
        /// </summary>
        private void detectReleaseKick(Side side)
        {
            if (padManager.State.Buttons.RightShoulder == ButtonState.Released)
            {                
                changeState(PlayerStates.ReleasingKick);
                doBigKickAnimation();
            }
        }

        /// <summary>
        /// Returns true for every requested state.
        /// </summary>
        protected override bool onChangeState(PlayerStates newState)
        {
            return true;
        }

        override protected void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            if (mustStabilizeDeffenseHand)
            {
                defenseHand.Stick.doStabilizeStick(elapsedTime);
            }

            switch (CurrentState)
            {
                case PlayerStates.ChargingKick:
                    // The aimer turns opposite ways for the two sides, and scaling by elapsedTime
                    // keeps the turn rate the same at any frame rate.
                    if (AttackHand.Stick.Side.IsVisitor)
                        aimerObject.Rotation += attackThumbStickValue * elapsedTime;
                    else
                        aimerObject.Rotation -= attackThumbStickValue * elapsedTime;
                    break;
            }
        }
    }
}
