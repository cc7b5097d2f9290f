/*
 * Drives a Player from parsed parameters instead of a gamepad. Each update while the ball is in
 * play, it slides both sticks toward the ball and turns them by the ball's distance along Z. When
 * a stick holds the man closest to the ball, it rolls for a quick kick or a charged kick. A
 * charged kick moves to ChargingKick, where the aimer swings toward a target angle until a random
 * delay ends and the kick is released through Player.changeState. Steering only sets one-update
 * speeds on the hands; Player.OnUpdate applies them and then clears them.
 */
using System;
using Microsoft.Xna.Framework;
using Alrotec.XEngine;
using Alrotec.XtremeTableSoccer.Logic.BallDecorations;
using System.Xml;


namespace Alrotec.XtremeTableSoccer.Logic.Players
{
    public class AIPlayer : Player
    {
        /// <summary>
        /// These defaults hold only until OnParse overwrites all nine tuning fields from the ai
        /// section.
        /// </summary>
        private float goalKeeperDisplacementeSpeed = 0.1f;
        private float defenseDisplacementeSpeed = 0.01f;

        /// <summary>
        /// Percent chances, compared against rolls in [0, 100).
        /// </summary>
        private float normalKickProbability = 30;
        private float superKickProbability = 20;

        private float rotateSpeed = 1f;
        private float kickTimePrecission = 1f;

        private float kickWaitTime = 2f;

        private float turningMultiplyer = 2f;

        private float clearTheWayProbability = 50f;

        private Random rm; 



        /// <summary>
        /// Target aimer rotation in radians for the current charged kick, set in tryKick.
        /// </summary>
        private float amountToRotate = 0;
        private float timeToKick = 0;
        private float kickTimeElapsed = 0;

        /// <summary>
        /// Seconds until another kick may be tried; it is clamped to 0 so tryKick can test it for
        /// equality.
        /// </summary>
        private float nextKickWaitTime = 0;
        /// <summary>
        /// Seconds left in the clear-the-way window, set to 1 after some kicks.
        /// </summary>
        private float clearWaitTime = 0;

       

        protected override void OnParse(XmlDocument xdoc)
        {
            base.OnParse(xdoc);

            goalKeeperDisplacementeSpeed = parseFloatParameter(xdoc, "ai", "goalkeeperdisplacementspeed");
            defenseDisplacementeSpeed = parseFloatParameter(xdoc, "ai", "defensedisplacementspeed");
            normalKickProbability = parseFloatParameter(xdoc, "ai", "normalkickprobability");
            superKickProbability = parseFloatParameter(xdoc, "ai", "superkickprobability");
            rotateSpeed = parseFloatParameter(xdoc, "ai", "rotatespeed");
            kickTimePrecission = parseFloatParameter(xdoc, "ai", "kicktimeprecission");
            kickWaitTime = parseFloatParameter(xdoc, "ai", "kickwaittime");
            turningMultiplyer = parseFloatParameter(xdoc, "ai", "turningmultiplyer");
            clearTheWayProbability = parseFloatParameter(xdoc, "ai", "clarthewayprobability");



        }



        protected override void OnInitialize()
        {
            base.OnInitialize();
            UpdateRequired = true;

            // Seeded from the clock, unlike the match's fixed-seed generator.
            rm = new Random();


        }

        /// <summary>
        /// base.OnUpdate runs first, so speeds set here are applied and cleared on the next update.
        /// A defense stick with index 0 gets the faster goalkeeper speed and never kicks; other
        /// defense sticks and the attack stick follow the ball, try to kick and turn.
        /// </summary>
        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);
            if (matchObject.CurrentState != Match.MatchStates.BallInPlay)
                return;


            Ball ball = (Ball)Engine.Instance.LogicManager.GetLogicObject("Ball");


            nextKickWaitTime -= elapsedTime;

            if (nextKickWaitTime <= 0)
                nextKickWaitTime = 0;


            // While the window lasts, doClearTheWay is called every update; afterwards the flag is
            // dropped.
            if (clearWaitTime > 0)
            {
                clearWaitTime -= elapsedTime;
                doClearTheWay();
            }
            else
            {
                doStopClearTheWay();
            }

            if (ball != null)
            {
                switch (CurrentState)
                {
                    case PlayerStates.Inmediate:
                        if (defenseHand.Stick.StickIndex == 0)
                        {
                            displaceGoalKeeper(ball, elapsedTime);
                            turnHand(defenseHand, ball);


                        }
                        else
                        {
                            displaceHand(defenseHand, ball);
                            tryKick(defenseHand, ball);
                            turnHand(defenseHand, ball);
                        }

                        displaceHand(attackHand, ball);
                        tryKick(attackHand, ball);
                        turnHand(attackHand, ball);

                        break;

                    case PlayerStates.ChargingKick:
                        aimToGoal(elapsedTime);
                        break;
                }


            }
        }

        /// <summary>
        /// With the defaults 30 and 20, a roll up to 30 gives a quick kick, a roll above 30 and up
        /// to 50 starts a charged kick, and higher rolls do nothing. After a kick, a second roll
        /// below clearTheWayProbability opens a one-second clear window. The quick kick's angle
        /// uses the displacement speed that displaceHand set just before.
        /// </summary>
        private void tryKick(Hand hand, Ball ball)
        {
            if (nextKickWaitTime == 0 && hand.Stick.Side.ManCloseToBall != null
                && hand.Stick.Side.ManCloseToBall.Stick == hand.Stick)
            {
                bool kickDone = false;

                float dice = (float)(rm.NextDouble() * 100);
                
                if (dice >= 0 && dice <= normalKickProbability)
                {
                    doQuickKick(hand, hand.Stick.Side);
                    hand.Stick.doSmallKickAnimation();
                    nextKickWaitTime = kickWaitTime;
                    kickDone = true;
                }

                if (dice > normalKickProbability && dice <= normalKickProbability + superKickProbability)
                {
                    changeState(PlayerStates.ChargingKick);
                    // With ball X at -0.2 the target is 3.0 radians. A kickTimePrecission of 1
                    // makes timeToKick exactly 1 s; a value of 0.5 gives between 1 and 1.5 s.
                    amountToRotate = (-ball.Position.X) * 15.0f;
                    timeToKick = 1f + (float)rm.NextDouble() * (1.0f - kickTimePrecission);
                    kickTimeElapsed = 0;
                    nextKickWaitTime = kickWaitTime;
                    kickDone = true;
                }

                if (kickDone)
                {
                    dice = (float)(rm.NextDouble() * 100);

                    if (dice > 0 && dice < clearTheWayProbability)
                        clearWaitTime = 1.0f;


                }
            }
        }

        /// <summary>
        /// The factor is the X distance to the nearest man times the goalkeeper speed, with the
        /// sign flipped for visitors. A 2-unit gap gives 0.2, which doDisplaceStick turns into 8 *
        /// 0.2 = 1.6.
        /// </summary>
        private void displaceGoalKeeper(Ball ball, float elapsedTime)
        {
            Man man;
            Vector3 distance;

            defenseHand.Stick.FindNearestMan(ball, out man, out distance);



            if (!defenseHand.Stick.Side.IsVisitor)
            {

                doDisplaceStick(defenseHand, distance.X * goalKeeperDisplacementeSpeed, false);
            }
            else
            {

                doDisplaceStick(defenseHand, (-distance.X) * goalKeeperDisplacementeSpeed, false);
            }


        }

        private void displaceHand(Hand hand, Ball ball)
        {
            Man man;
            Vector3 distance;
            hand.Stick.FindNearestMan(ball, out man, out distance);

            if (!hand.Stick.Side.IsVisitor)
            {

                doDisplaceStick(hand, distance.X * defenseDisplacementeSpeed, false);
            }
            else
            {

                doDisplaceStick(hand, (-distance.X) * defenseDisplacementeSpeed, false);
            }
        }



        /// <summary>
        /// The stick position is negated on the visitor side. Outside a 0.25 dead zone, the factor
        /// is cos(|dz|) times turningMultiplyer, with the opposite sign to dz: dz = 1 gives -0.54 *
        /// 2 = -1.08, which becomes -648 after the 600 rotation speed. Beyond about 1.57 the cosine
        /// is negative and the direction reverses.
        /// </summary>
        private void turnHand(Hand hand, Ball ball)
        {
            float pos = hand.Stick.Position;

            if (defenseHand.Stick.Side.IsVisitor)
                pos = pos * -1.0f;

            float distanceZ = ball.Position.Z - (pos);
            float absDist = Math.Abs(distanceZ);

            if (distanceZ > 0.25f)
                doRotationStick(hand, -(float)Math.Cos(absDist) * turningMultiplyer);
            else
                if (distanceZ < -0.25f)
                    doRotationStick(hand, (float)Math.Cos(absDist) * turningMultiplyer);

            // For a nearly still ball within 5 units, the stick is pushed the way it is already
            // displaced and its turning is flipped. This overwrites the speed that displaceHand
            // set earlier in the update.
            if (ball.BallSpeed < 0.1f && absDist < 5.0f)
            {

                if (hand.Stick.Displacement > 0)
                {
                    doDisplaceStick(hand, 1, false);
                    hand.Stick.Turning *= -1;
                }

                else
                {
                    doDisplaceStick(hand, -1, false);
                    hand.Stick.Turning *= -1;
                }
                    

            }
        }


        /// <summary>
        /// Visitor aim starts at -pi/2 and decreases, and local aim starts at pi/2 and increases,
        /// at rotateSpeed radians per second until the target is reached. A local target of 3.0 at
        /// speed 1 needs about 1.43 s, so a release at 1 s stops near 2.57, which is also where
        /// Player's charge scale peaks.
        /// </summary>
        private void aimToGoal(float timeElapsed)
        {
            kickTimeElapsed += timeElapsed;
            if (kickTimeElapsed > timeToKick)
                changeState(PlayerStates.ReleasingKick);

            if (AttackHand.Stick.Side.IsVisitor)
            {
                if (aimerObject.Rotation > amountToRotate)
                    aimerObject.Rotation -= rotateSpeed * timeElapsed;
            }
            else
            {
                if (aimerObject.Rotation < amountToRotate)
                    aimerObject.Rotation += rotateSpeed * timeElapsed;
            }
        }

        /// <summary>
        /// Accepts every transition, so Player.changeState never refuses a state for an AI.
        /// </summary>
        protected override bool onChangeState(PlayerStates newState)
        {
            return true;
        }






    }
}
