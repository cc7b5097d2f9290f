/*
 * Draws a pair of spinning halo quads on the ball while a man of either side is close to it.
 * OnInitialize builds the quads under one parent scene node and caches both table sides from the
 * "Table" logic object. Each update moves the parent to the ball, turns the quads in opposite
 * directions and sets visibility from the sides' ManCloseToBall.
 */
using Alrotec.XEngine;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Scene;
using Alrotec.XEngine.Rendering.Objects;
using Microsoft.Xna.Framework;

namespace Alrotec.XtremeTableSoccer.Logic.BallDecorations
{
    public class KickDecoration : LogicNode
    {
        private SceneNode decorNode;
        private SceneNode quad1Node;
        private TexturedQuad quad1;
        private Vector3 previousPosition = Vector3.Zero;
        private SceneNode quad2Node;
        private TexturedQuad quad2;

        private Side locaSide;
        private Side visitorSide;

        public KickDecoration()
        {
        }

        protected override void OnInitialize()
        {
            // Both quads hang off one parent, so moving decorNode carries both and hiding it hides
            // both.
            decorNode = Engine.Instance.SceneManager.RootNode.CreateChildSceneNode();

            quad1Node = decorNode.CreateChildSceneNode();
            quad1 = new TexturedQuad("Content\\Ingame\\halo_red", "Content\\Shaders\\BasicTextureAlpha");
            quad1Node.Attach(quad1);
            quad1Node.Scale = new Vector3 (10,10,10);
            quad1Node.Position = new Vector3(0, -0.5f, 0);
            // Each quad is turned -90 degrees about X. The red one is larger (10 against 8) and
            // sits 0.5 below the parent; the yellow one sits 0.5 above.
            quad1Node.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitX, MathHelper.ToRadians(-90));

            quad2Node = decorNode.CreateChildSceneNode();
            quad2 = new TexturedQuad("Content\\Ingame\\halo_yellow", "Content\\Shaders\\BasicTextureAlpha");
            quad2Node.Attach(quad2);
            quad2Node.Scale = new Vector3(8, 8, 8);
            quad2Node.Position = new Vector3(0, 0.5f , 0);
            quad2Node.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitX, MathHelper.ToRadians(-90));

            // "Table" must be registered before this runs; if it is missing, the cast yields null
            // and reading SideVisitors throws.
            Table table = (Table)Engine.Instance.LogicManager.GetLogicObject("Table");
            visitorSide = table.SideVisitors;
            locaSide = table.SideLocals;
            
            UpdateRequired = true;
        }

        public override void OnDestroy()
        {
            // Children are destroyed before their parent node, and then all references are
            // dropped.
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

            Ball ball = (Ball)Engine.Instance.LogicManager.GetLogicObject("Ball");

            if (ball != null)
            {
                decorNode.Position = ball.Position;
                // Rotations compound every frame about Z: 1 radian per second for the red halo and
                // 2 the other way for the yellow. At 1/60 s per frame, that is about 0.017 and
                // 0.033 radians.
                quad1Node.Rotation *= Quaternion.CreateFromAxisAngle(Vector3.UnitZ, 1 * elapsedTime);
                quad2Node.Rotation *= Quaternion.CreateFromAxisAngle(Vector3.UnitZ, -2 * elapsedTime);
                decorNode.Visible = ((locaSide.ManCloseToBall != null) || (visitorSide.ManCloseToBall != null));
            }

        }
    }
}
