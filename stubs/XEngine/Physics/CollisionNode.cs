// Stand-in for the Alrotec XEngine's collision node: the record that pairs a scene node with its
// collision object, and the motion state through which the physics reads the node's world
// transform (kinematic bodies) and writes a dynamic body's position and rotation back to it.

using Alrotec.XEngine.Scene;
using Microsoft.Xna.Framework;
using XnaDevRu.Bullet.LinearMath;

namespace Alrotec.XEngine.Physics
{
    public class CollisionNode : MotionState
    {
        #region Enums

        public enum TransformType
        {
            /// <summary>The body's position and rotation are written to the node after each step.</summary>
            NormalTransform,
            /// <summary>The node is left as it is (the body keeps its own transform).</summary>
            Deferred
        }

        #endregion

        #region Fields

        private SceneNode sceneNode;
        private TransformType transformType;

        #endregion

        #region Constructors

        internal CollisionNode(SceneNode sceneNode, TransformType transformType)
        {
            this.sceneNode = sceneNode;
            this.transformType = transformType;
        }

        #endregion


        #region MotionState

        /// <summary>
        /// The node's world transform without its scale.
        /// </summary>
        public override void GetWorldTransform(out Matrix worldTransform)
        {
            Vector3 scale;
            Quaternion rotation;
            Vector3 translation;
            sceneNode.WorldMatrix.Decompose(out scale, out rotation, out translation);
            worldTransform = Matrix.CreateFromQuaternion(rotation) * Matrix.CreateTranslation(translation);
        }

        /// <summary>
        /// Places the node (relative to its parent) where the body is.
        /// </summary>
        public override void SetWorldTransform(Matrix worldTransform)
        {
            if (transformType != TransformType.NormalTransform) return;

            Vector3 scale;
            Quaternion rotation;
            Vector3 position;
            worldTransform.Decompose(out scale, out rotation, out position);

            SceneNode parent = sceneNode.Parent;
            if (parent != null)
            {
                Vector3 parentScale;
                Quaternion parentRotation;
                Vector3 parentPosition;
                parent.WorldMatrix.Decompose(out parentScale, out parentRotation, out parentPosition);
                Quaternion inverseParentRotation = Quaternion.Inverse(parentRotation);
                Vector3 local = Vector3.Transform(position - parentPosition, inverseParentRotation);
                position = new Vector3(local.X / parentScale.X, local.Y / parentScale.Y, local.Z / parentScale.Z);
                rotation = inverseParentRotation * rotation;
            }

            sceneNode.Position = position;
            sceneNode.Rotation = rotation;
        }

        #endregion
    }
}
