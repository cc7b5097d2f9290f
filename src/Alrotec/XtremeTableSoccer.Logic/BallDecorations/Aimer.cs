/*
 * Logic node that shows an arrow quad at the ball's position, turned by Rotation and sized by
 * Scale. OnInitialize builds a parent scene node under the root and a child node holding the quad.
 * Each frame, OnUpdate moves the parent to the "Ball" logic object and writes rotation and scale
 * to the child, so position and orientation stay separate. OnDestroy tears both nodes down.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine.Scene;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine;
using Alrotec.XEngine.Rendering.Objects;
using Alrotec.XEngine.Rendering;

namespace Alrotec.XtremeTableSoccer.Logic.BallDecorations
{
    public class Aimer:LogicNode
    {
        // quad-ul ţintă
        private TexturedQuad quad;

        // nodul parent
        private SceneNode aimerNode;

        // nodul copil
        private SceneNode quadNode;

        // valorile de rotaţie şi scală
        private float rotation;
        /// <summary>
        /// Scale starts at 0 and OnUpdate multiplies it by 25, so the arrow has zero size until
        /// Scale is set. For example, Scale 0.4 gives 10, the size set at initialisation.
        /// </summary>
        private float scale;

        #region Props

        /// <summary>
        /// Reads and writes the parent node, so it needs OnInitialize to have run and OnDestroy not
        /// yet.
        /// </summary>
        public bool Visible
        {
            get { return aimerNode.Visible; }
            set { aimerNode.Visible = value; }
        }

        /// <summary>
        /// An angle in radians about Y, which OnUpdate combines with a fixed -π/2 turn about X.
        /// </summary>
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }


        #endregion

        #region Init & Destroy

        protected override void OnInitialize()
        {
            // leg nodurile
            aimerNode = Engine.Instance.SceneManager.RootNode.CreateChildSceneNode();
            quadNode = aimerNode.CreateChildSceneNode();

            // ajustez scala
            quadNode.Scale = new Vector3(10, 10, 10);

            quad = new TexturedQuad("Content\\Ingame\\arrow", "Content\\Shaders\\BasicTextureAlpha");

            quadNode.Attach(quad);

            // necesită actualizare la fiecare frame
            base.UpdateRequired = true;
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            // obţin bila
            Ball ball = (Ball)Engine.Instance.LogicManager.GetLogicObject("Ball");

            // With no ball found, the arrow stays at its last position. The cast assumes the
            // object named "Ball" is a Ball.
            if (ball != null)
            {
                // muţ nodul în poziţia bilei
                aimerNode.Position = ball.Position;
            }

            // setez outputul
            quadNode.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitY, rotation)
                * Quaternion.CreateFromAxisAngle(Vector3.UnitX, -(float)Math.PI / 2);

            quadNode.Scale = new Vector3(scale * 25, scale * 25, scale * 25);
        }

        public override void OnDestroy()
        {
            // The child is destroyed before its parent. The null checks let OnDestroy run before
            // OnInitialize or more than once.
            if (quadNode != null)
                quadNode.Destroy();

            if (aimerNode != null)
                aimerNode.Destroy();

            quad = null;
            quadNode = null;
            aimerNode = null;
        }

        #endregion
    }
}
