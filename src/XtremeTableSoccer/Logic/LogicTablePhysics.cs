/*
 * Builds an invisible box enclosure for a table-soccer field and tells where a ball is relative to
 * it. OnInitialize places a table scene node above the root and lays out nine hidden cubes under
 * it: a base, four goal-end wall segments, two long side walls and two crossbars. Only scene nodes
 * and meshes exist after initialization. Collision objects are added on the first OnUpdate,
 * guarded by physicsCreated. The ball tests subtract the table node's position from the ball's, so
 * they work in offsets from the table centre.
 */
using Alrotec.XEngine;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Scene;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Alrotec.XEngine.Rendering.Objects;
using Alrotec.XEngine.Rendering;
using System.Xml;
using XnaDevRu.Bullet;
using Alrotec.XEngine.Physics;

namespace Alrotec.XtremeTableSoccer.Logic
{
    public class TablePhysics : LogicNode
    {
        /// <summary>
        /// Two wall segments per goal end, one on each side of the goal mouth.
        /// </summary>
        private PhysicsCube[] goalCubes = new PhysicsCube[4];
        private PhysicsCube[] sideCubes = new PhysicsCube[2];
        private PhysicsCube[] topCubes = new PhysicsCube[2];

        SceneNode tableSceneNode;
        PhysicsCube baseCube;

        /// <summary>
        /// Dimensions shared by the layout and the ball tests: Z runs between the goals, X across
        /// the table, Y up.
        /// </summary>
        float tableLenghtZ = 75.6f;
        float tableWidthX = 65f;
        float tableHeightY = 1f;
        float goalHeightY = 20f;
        float goalWidthX = 20f;
        float goalLenghtZ = 1f;
        float sideWidthX = 8f;
        float sideHeightY = 13.8f;
        float goalTopHeight = 12f;
        /// <summary>
        /// Set once the collision objects exist, so OnUpdate builds them only once.
        /// </summary>
        bool  physicsCreated = false;

        protected override void OnInitialize()
        {
            // Lets OnUpdate run, which is where the collision objects are created.
            UpdateRequired = true;

            tableSceneNode = Engine.Instance.SceneManager.RootNode.CreateChildSceneNode();
            tableSceneNode.Position = new Vector3(0.0f, 57.4f, 0.0f);

            //base
            baseCube = new PhysicsCube(tableSceneNode, new Vector3(0.0f, -tableHeightY/2, 0.0f), new Vector3(tableWidthX, tableHeightY, tableLenghtZ));
           
           
            //goal cubes
            float ccx = (tableWidthX - goalWidthX) / 2;
            // Example: ccx = (65 - 20) / 2 = 22.5, so this cube is centred at x = 11.25 - 32.5 =
            // -21.25 and spans -32.5 to -10. The partner cube spans 10 to 32.5, which leaves a
            // 20-wide mouth between them. z = 0.5 - 37.8 = -37.3 keeps the wall flush with the
            // table end.
            goalCubes[0] = new PhysicsCube(tableSceneNode, new Vector3(ccx / 2 - tableWidthX / 2, goalHeightY / 2, goalLenghtZ / 2 - tableLenghtZ / 2), new Vector3(ccx, goalHeightY, goalLenghtZ));
            goalCubes[1] = new PhysicsCube(tableSceneNode, new Vector3(tableWidthX/2 - ccx /2, goalHeightY/2, goalLenghtZ / 2 - tableLenghtZ / 2), new Vector3(ccx, goalHeightY, goalLenghtZ));
            goalCubes[2] = new PhysicsCube(tableSceneNode, new Vector3(ccx / 2 - tableWidthX / 2, goalHeightY/2, tableLenghtZ / 2 - goalLenghtZ / 2), new Vector3(ccx, goalHeightY, goalLenghtZ));
            goalCubes[3] = new PhysicsCube(tableSceneNode, new Vector3(tableWidthX / 2 - ccx / 2, goalHeightY/2, tableLenghtZ / 2 - goalLenghtZ / 2), new Vector3(ccx, goalHeightY, goalLenghtZ));

            //sideCubes
            sideCubes[0] = new PhysicsCube(tableSceneNode, new Vector3(sideWidthX/2 - tableWidthX/2, sideHeightY / 2, 0.0f), new Vector3(sideWidthX, sideHeightY, tableLenghtZ));
            // Side walls run the full table length; this one is centred at x = 32.5 - 4 = 28.5.
            sideCubes[1] = new PhysicsCube(tableSceneNode, new Vector3(tableWidthX / 2 - sideWidthX/2, sideHeightY / 2, 0.0f), new Vector3(sideWidthX, sideHeightY, tableLenghtZ));

            //top cube
            float tcy = ((goalHeightY - goalTopHeight) + goalTopHeight / 2);
            // tcy = (20 - 12) + 6 = 14, so the 12-high crossbar spans y 8 to 20 and leaves an
            // opening from y 0 to 8 over the mouth.
            topCubes[0] = new PhysicsCube(tableSceneNode, new Vector3(0, tcy, goalLenghtZ / 2 - tableLenghtZ / 2), new Vector3(goalWidthX, goalTopHeight, goalLenghtZ));
            topCubes[1] = new PhysicsCube(tableSceneNode, new Vector3(0, tcy, tableLenghtZ / 2 - goalLenghtZ / 2), new Vector3(goalWidthX, goalTopHeight, goalLenghtZ));
        }

        /// <summary>
        /// Each cube releases its collision object and scene node before the references are
        /// cleared.
        /// </summary>
        public override void OnDestroy()
        {
            baseCube.Destroy();
            goalCubes[0].Destroy();
            goalCubes[1].Destroy();
            goalCubes[2].Destroy();
            goalCubes[3].Destroy();
            sideCubes[0].Destroy();
            sideCubes[1].Destroy();
            topCubes[0].Destroy();
            topCubes[1].Destroy();

            sideCubes[0] = null;
            sideCubes[1] = null;
            goalCubes[0] = null;
            goalCubes[1] = null;
            goalCubes[2] = null;
            goalCubes[3] = null;
            baseCube = null;
            topCubes[0] = null;
            topCubes[0] = null;
            sideCubes = null;
            goalCubes = null;
            topCubes = null;
        }

        protected override void OnParse(XmlDocument xdoc)
        {
            base.OnParse(xdoc);
        }

        protected override void OnUpdate(float elapsedTime)
        {
            if(!physicsCreated)
            {
                // The scene is updated first so the cube nodes' transforms match the positions set
                // in OnInitialize before collision objects are built from them.
                Engine.Instance.SceneManager.Update();

                //create physics
                baseCube.CreatePhysics();
                goalCubes[0].CreatePhysics();
                goalCubes[1].CreatePhysics();
                goalCubes[2].CreatePhysics();
                goalCubes[3].CreatePhysics();
                sideCubes[0].CreatePhysics();
                sideCubes[1].CreatePhysics();
                topCubes[0].CreatePhysics();
                topCubes[1].CreatePhysics();

                physicsCreated = true;
            }
        }

        /// <summary>
        /// Bounds are the table size divided by 1.5, giving x within ±43.3 and z within ±50.4, plus
        /// y from 0 to 50. A ball slightly beyond the walls still counts as in the field.
        /// </summary>
        public bool IsBallInField(Ball ball)
        {
            Vector3 relativePosition = ball.Position - tableSceneNode.Position;
            return relativePosition.X > -(tableWidthX / 1.5) && relativePosition.X < (tableWidthX / 1.5) &&
                relativePosition.Y > 0 && relativePosition.Y < 50f && relativePosition.Z > -(tableLenghtZ / 1.5) &&
                relativePosition.Z < (tableLenghtZ / 1.5);
        }

        /// <summary>
        /// A goal needs the ball inside the 20-wide mouth (±10), below the crossbar (20 - 12 = 8)
        /// and past the negative-Z end at -37.8.
        /// </summary>
        public bool IsLocalGoal(Ball ball)
        {
            Vector3 relativePosition = ball.Position - tableSceneNode.Position;
            return (relativePosition.X > -(goalWidthX / 2) && relativePosition.X < (goalWidthX / 2)) &&
                (relativePosition.Y > 0 && relativePosition.Y < (goalHeightY - goalTopHeight)) &&
                (relativePosition.Z < -(tableLenghtZ / 2));
        }
        /// <summary>
        /// Mirrors IsLocalGoal at the positive-Z end, past z = 37.8.
        /// </summary>
        public bool IsVisitorGoal(Ball ball)
        {
            Vector3 relativePosition = ball.Position - tableSceneNode.Position;
            return (relativePosition.X > -(goalWidthX / 2) && relativePosition.X < (goalWidthX / 2)) &&
                (relativePosition.Y > 0 && relativePosition.Y < (goalHeightY - goalTopHeight)) &&
                (relativePosition.Z > (tableLenghtZ / 2));
        }


        /// <summary>
        /// Pairs a hidden box mesh, scaled to the wall's size, with a collision object made later
        /// in CreatePhysics.
        /// </summary>
        public class PhysicsCube
        {
            private SceneNode cubeNode;
            private CustomShaderMesh cubeModel;
            private CollisionObject cubeCollision;

            /// <summary>
            /// The mesh is attached so CreatePhysics can derive a shape from it; the node's scale
            /// carries the box size.
            /// </summary>
            public PhysicsCube(SceneNode parentSceneNode, Vector3 position, Vector3 size)
            {
                cubeNode = parentSceneNode.CreateChildSceneNode();
                cubeNode.Position = position;
                cubeNode.Scale = size;
                cubeModel = new CustomShaderMesh("Content\\Primitivas\\box", "Content\\Shaders\\BasicShaderColored");
                cubeNode.Attach(cubeModel);
                cubeNode.Visible = false;
            }

            public void CreatePhysics()
            {
                // The box shape comes from the attached mesh scaled by the node's scale, so it
                // matches the size given to the constructor.
                BoxShape shape = Engine.Instance.PhysicsManager.CreateShapeFromModel(cubeNode.AttachedEntity, cubeNode.Scale);
                cubeCollision = Engine.Instance.PhysicsManager.CreateCollisionObject(cubeNode, 0, shape, CollisionNode.TransformType.Deferred);
            }

            /// <summary>
            /// Removes the collision object from the physics manager, then destroys the scene node.
            /// </summary>
            public void Destroy()
            {
                Engine.Instance.PhysicsManager.DestroyObject(cubeCollision);
                cubeNode.Destroy();

                cubeNode = null;
                cubeModel = null;
                cubeCollision = null;
            }
        }
    }
}
