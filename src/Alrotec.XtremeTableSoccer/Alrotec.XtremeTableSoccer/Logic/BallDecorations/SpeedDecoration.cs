/*
 * Shows a pair of spinning textured quads around the ball while it moves fast. OnInitialize builds
 * a node under the scene root with two child quad nodes and asks for updates. Each OnUpdate spins
 * the quads, moves the group to the logic object registered as "Ball", estimates the ball's speed
 * from how far it moved since the last update, and shows the group only above minSpeed.
 */
using System;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Rendering;
using Alrotec.XEngine.Scene;
using Alrotec.XEngine;
using Microsoft.Xna.Framework;
using Alrotec.XEngine.Rendering.Objects;

namespace Alrotec.XtremeTableSoccer.Logic.BallDecorations
{
    public class SpeedDecoration : LogicNode
    {
        private SceneNode decorNode = null;

        private SceneNode quad1Node = null;
        private TexturedQuad quad1 = null;
        private float rotation1 = 0.0f;

        private SceneNode quad2Node = null;
        private TexturedQuad quad2 = null;
        /// <summary>
        /// Starts half a turn, pi radians, ahead of rotation1, so the two quads stay out of phase.
        /// </summary>
        private float rotation2 = MathHelper.Pi;

        /// <summary>
        /// Speed threshold in world units per second, compared with the speed estimate made in
        /// OnUpdate.
        /// </summary>
        private float minSpeed = 50;

        /// <summary>
        /// Ball position seen at the previous update, used for the speed estimate.
        /// </summary>
        private Vector3 previousPosition = Vector3.Zero;

        #region "Constructor"
        public SpeedDecoration()
            : base()
        {
        }
        #endregion

        #region "Métodos Protegidos"
        protected override void OnInitialize()
        {
            decorNode = Engine.Instance.SceneManager.RootNode.CreateChildSceneNode();

            // Both quads hang off decorNode, so moving or hiding decorNode moves or hides both
            // together.
            quad1Node = decorNode.CreateChildSceneNode();
            quad1 = new TexturedQuad(@"Content\Ingame\speed", "Content\\Shaders\\BasicTextureAlpha");
            quad1Node.Attach(quad1);
            quad1Node.Scale = new Vector3(5, 5, 5);

            quad2Node = decorNode.CreateChildSceneNode();
            quad2 = new TexturedQuad(@"Content\Ingame\speed", "Content\\Shaders\\BasicTextureAlpha");
            quad2Node.Attach(quad2);
            quad2Node.Scale = new Vector3(5, 5, 5);

            this.UpdateRequired = true;
        }

        public override void OnDestroy()
        {
            // Destroys the child nodes before their parent, then clears the references.
            quad1Node.Destroy();
            quad2Node.Destroy();
            decorNode.Destroy();

            quad2 = null;
            quad1 = null;

            quad1Node = null;
            quad2Node = null;
            decorNode = null;
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            
            // The angles are in radians, so each grows by 500 radians per second; quad2 uses the
            // two angles in swapped roles, so the two quads tumble differently.
            rotation1 += elapsedTime * 500;
            rotation2 += elapsedTime * 500;
            quad1Node.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitX, rotation1) * Quaternion.CreateFromAxisAngle(Vector3.UnitY, rotation2);
            
            quad2Node.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitX, rotation2) * Quaternion.CreateFromAxisAngle(Vector3.UnitY, rotation1);


            #region "BallController..."
            Ball ball = (Ball)Engine.Instance.LogicManager.GetLogicObject("Ball");

            if (ball != null)
            {
                decorNode.Position = ball.Position;

                //Cálculo de velocidad
                Vector3 displacement = previousPosition - ball.Position;
                previousPosition = ball.Position;
                // For example, a move of 1.5 units in a 0.02 s frame gives 75 units/s, which is
                // above minSpeed 50, so the decoration shows; the same move over 0.05 s gives 30,
                // which hides it.
                float speed = displacement.Length() / elapsedTime;

                //Activación/Desactivación de la decoración
                decorNode.Visible = (Math.Abs(speed) > minSpeed);
            }
            else
            {
                // When no ball is registered, the decoration is hidden and previousPosition keeps
                // its last value.
                decorNode.Visible = false;
            }
            #endregion
        }
        #endregion

    }
}
