/*
 * Base for anything that controls one side's pair of hands. It creates a defense Hand and an
 * attack Hand under itself and takes its parent node as its Match. Subclasses steer by setting
 * one-update displacement and rotation speeds through doDisplaceStick and doRotationStick;
 * OnUpdate applies them to the sticks, clamps turning and zeroes them, but only while the match is
 * in BallInPlay. Kicks go through a small state machine: changeState, gated by the subclass's
 * onChangeState, pauses physics and shows the aimer while charging, then applies the aimed force
 * on release.
 */
using System;
using System.Xml;
using Microsoft.Xna.Framework;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine;
using Alrotec.XtremeTableSoccer.Logic.BallDecorations;

namespace Alrotec.XtremeTableSoccer.Logic.Players
{
    public abstract class Player : LogicNode
    {
        #region enums


        /// <summary>
        /// Inmediate is the default value, so a new player starts in normal play.
        /// </summary>
        public enum PlayerStates
        {
            Inmediate, ChargingKick, ReleasingKick
        }

        #endregion

        #region delegates

       

        public delegate void PlayerDelegate(Player player, PlayerStates newState);

        #endregion

        #region event

        event PlayerDelegate onStateChange;
        /// <summary>
        /// Add and remove run under a lock on this instance; the event is raised after the new
        /// state is stored.
        /// </summary>
        public event PlayerDelegate OnStateChange
        {
            add
            {
                lock (this)
                {
                    onStateChange += value;
                }
            }
            remove
            {
                lock (this)
                {
                    onStateChange -= value;
                }
            }
        }
       

       
        #endregion



        #region fields

        protected Hand defenseHand;
        protected Hand attackHand;

        PlayerStates currentState;

        /// <summary>
        /// Multiplies the factor passed to doRotationStick; the resulting turning is clamped to
        /// plus or minus turningLimit.
        /// </summary>
        float rotationSpeed = 600.0f;
        float displacementSpeed = 8.0f;
        float turboDisplacementFactor = 2.0f;

        /// <summary>
        /// A charge held longer than maxKickAcumTime is dropped; kickForce scales the charged kick
        /// and quickKickForce scales the quick one.
        /// </summary>
        float maxKickAcumTime = 2.0f;
        float kickForce = 500.0f;
        float quickKickForce = 75.0f;

        float turningLimit = 60.0f;

        /// <summary>
        /// Looked up by the name Aimer when a charge starts; it is null before that.
        /// </summary>
        protected Aimer aimerObject;
        /// <summary>
        /// Set by casting the parent node in OnInitialize, so a player must be registered with a
        /// Match as its parent.
        /// </summary>
        protected Match matchObject;

        float kickTimeAcum = 0.0f;

        protected bool isClearingTheWay = false;

     

        #endregion


        #region properties

        public Hand DefenseHand
        {
            get
            {
                return defenseHand;
            }
            set
            {
                defenseHand = value;
            }
        }

        public Hand AttackHand
        {
            get
            {
                return attackHand;
            }
            set
            {
                attackHand = value;
            }
        }

        public bool IsClearingTheWay
        {
            get
            {
                return isClearingTheWay;
            }
        }
        #endregion


        #region methods

        protected override void OnParse(XmlDocument xdoc)
        {
            base.OnParse(xdoc);

           
        }
        /// <summary>
        /// Both hands are registered with this player as parent and named after it, with _defense
        /// or _attack appended.
        /// </summary>
        protected override void OnInitialize()
        {
            defenseHand = new Hand(this);
            Engine.Instance.LogicManager.RegisterLogicObject(defenseHand, @"Content\Logic\Players\Hand", this, Name + "_defense");

            attackHand = new Hand(this);
            Engine.Instance.LogicManager.RegisterLogicObject(attackHand, @"Content\Logic\Players\Hand", this, Name + "_attack");

            matchObject = (Match)parentLogicNode;

            UpdateRequired = true;
        }

        protected abstract bool onChangeState(PlayerStates newState);

        /// <summary>
        /// Overwrites the hand's speed rather than adding to it, so the last call before the next
        /// update wins; turbo doubles it with the default factor of 2.
        /// </summary>
        protected void doDisplaceStick(Hand hand, float factor, bool turbo)
        {
            hand.displacementInstantSpeed = displacementSpeed * factor;

            if (turbo)
            {
                hand.displacementInstantSpeed *= turboDisplacementFactor;
            }
        }

        /// <summary>
        /// Ignored while the stick has a current animation.
        /// </summary>
        protected void doRotationStick(Hand hand, float factor)
        {
            if (hand.Stick.AnimationPool.CurrentAnimation == null)
            {
                hand.rotationInstantSpeed = rotationSpeed * factor;
            }
        }

        protected void doKickTable()
        {
            attackHand.Stick.Side.doKickTable();
        }

        protected void doPauseGame()
        {
            matchObject.doPauseGame(this);
        }

        /// <summary>
        /// Sets the flag read through IsClearingTheWay and asks the attack stick's side to clear
        /// for this player.
        /// </summary>
        protected void doClearTheWay()
        {
            isClearingTheWay = true;
            attackHand.Stick.Side.doClearTheWay(this);
        }

        protected void doStopClearTheWay()
        {
            isClearingTheWay = false;
        }

        /// <summary>
        /// Does nothing when no node named Ball exists. Local kicks point along -Z and visitor
        /// kicks along +Z; the direction is then turned about Y by the hand's displacement speed,
        /// negated for visitors and used as an angle in radians. The force is 75 by default.
        /// </summary>
        protected void doQuickKick(Hand hand, Side side)
        {
            Ball ball = (Ball)Engine.Instance.LogicManager.GetLogicObject("Ball");


            if (ball != null)
            {

                Vector3 dir = -Vector3.UnitZ;


                if (side.IsVisitor)
                {
                    dir = Vector3.UnitZ;
                }


                float angle = hand.displacementInstantSpeed;
                if (side.IsVisitor)
                {
                    angle = -hand.displacementInstantSpeed;
                }

                Vector3 kickDir = Vector3.Transform(dir, Quaternion.CreateFromAxisAngle(Vector3.UnitY, angle));

                ball.RigidBody.ApplyCentralImpulse(Vector3.Multiply(kickDir, quickKickForce));
            }

        }

        protected void doSmallKickAnimation()
        {
            attackHand.Stick.doSmallKickAnimation();
        }

        protected void doBigKickAnimation()
        {
            attackHand.Stick.doBigKickAnimation();
        }

        public PlayerStates CurrentState
        {
            get
            {
                return currentState;
            }
        }


        /// <summary>
        /// Has no effect unless the subclass accepts the state. ChargingKick pauses physics and
        /// resets the aimer to scale 0, pointing a quarter turn one way or the other by side.
        /// ReleasingKick turns +X by the aimer rotation and applies scale times kickForce, so a
        /// scale of 0.5 gives 250.
        /// </summary>
        protected void changeState(PlayerStates newState)
        {
            if (onChangeState(newState))
            {
                switch (newState)
                {
                    case PlayerStates.Inmediate:
                        Engine.Instance.PhysicsManager.Paused = false;
                        break;
                    case PlayerStates.ChargingKick:
                        Engine.Instance.PhysicsManager.Paused = true;
                        aimerObject = (Aimer)Engine.Instance.LogicManager.GetLogicObject("Aimer");
                        aimerObject.Scale = 0;
                        if (defenseHand.Stick.Side.IsVisitor)
                            aimerObject.Rotation = -(float)Math.PI / 2.0f;
                        else
                            aimerObject.Rotation = (float)Math.PI / 2.0f;
                        aimerObject.Visible = true;
                        break;
                    case PlayerStates.ReleasingKick:
                        Ball ball = (Ball)Engine.Instance.LogicManager.GetLogicObject("Ball");
                        Vector3 kickDir = Vector3.Transform(Vector3.UnitX, Quaternion.CreateFromAxisAngle(Vector3.UnitY, aimerObject.Rotation));

                        float force = aimerObject.Scale * kickForce;
                        ball.RigidBody.ApplyCentralImpulse(Vector3.Multiply(kickDir, force));
                        aimerObject.Visible = false;
                        kickTimeAcum = 0;
                        break;



                }
                currentState = newState;

                if (onStateChange != null)
                    onStateChange(this, newState);
            }


        }

        /// <summary>
        /// Nothing runs outside BallInPlay, so charge timing and stick movement stop while the
        /// match is in any other state.
        /// </summary>
        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);
            if (matchObject.CurrentState != Match.MatchStates.BallInPlay)
                return;

            switch (currentState)
            {
                case PlayerStates.Inmediate:
                    rotateHand(attackHand, elapsedTime);
                    rotateHand(defenseHand, elapsedTime);


                    displaceHand(attackHand, elapsedTime);
                    displaceHand(defenseHand, elapsedTime);
                    break;

                // The aimer scale rises and falls linearly over maxKickAcumTime. With 2 s, it is
                // 0.5 at 0.5 s, peaks at 1 at 1 s, and is back to 0.5 at 1.5 s; past 2 s the
                // charge is abandoned and play resumes.
                case PlayerStates.ChargingKick:
                    kickTimeAcum += elapsedTime;

                    if (kickTimeAcum > maxKickAcumTime)
                    {
                        kickTimeAcum = 0;
                        aimerObject.Scale = 0.0001f;
                        changeState(PlayerStates.Inmediate);
                    }

                    if (kickTimeAcum < maxKickAcumTime / 2)
                        aimerObject.Scale = kickTimeAcum / (maxKickAcumTime / 2.0f);
                    else
                        aimerObject.Scale = (maxKickAcumTime - kickTimeAcum) / (maxKickAcumTime / 2.0f);

                    break;

                // A release lasts a single update; returning to Inmediate resumes physics.
                case PlayerStates.ReleasingKick:
                    changeState(PlayerStates.Inmediate);
                    break;


            }
        }

        /// <summary>
        /// Applies the speed over this update's elapsed time and then clears it, so a stick stops
        /// unless its speed is set again before the next update.
        /// </summary>
        private void displaceHand(Hand hand, float elapsedTime)
        {
            hand.Stick.Displacement += hand.displacementInstantSpeed *
                                                elapsedTime;
            hand.displacementInstantSpeed = 0.0f;
        }

        /// <summary>
        /// Works like displaceHand, plus a clamp: a speed of -648 over 0.1 s would move turning by
        /// -64.8, which is cut to -60.
        /// </summary>
        private void rotateHand(Hand hand, float elapsedTime)
        {
            hand.Stick.Turning += hand.rotationInstantSpeed *
                                                elapsedTime;

            if (hand.Stick.Turning > turningLimit)
                hand.Stick.Turning = turningLimit;

            if (hand.Stick.Turning < -turningLimit)
                hand.Stick.Turning = -turningLimit;

            hand.rotationInstantSpeed = 0.0f;
        }

        /// <summary>
        /// Removes both hands from the logic manager.
        /// </summary>
        public override void OnDestroy()
        {
            Engine.Instance.LogicManager.DestroyLogicNode(defenseHand);
            Engine.Instance.LogicManager.DestroyLogicNode(attackHand);
        }

        #endregion
    }
}
