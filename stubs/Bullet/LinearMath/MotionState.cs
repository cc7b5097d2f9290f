// Stand-in for XnaDevRu.Bullet (a Bullet physics port), handing the work on to Jitter2:
// the motion state that links a rigid body to the application's objects. The world reads
// GetWorldTransform for kinematic bodies before each step and calls SetWorldTransform for
// dynamic bodies after each step. Transforms hold rotation and translation only (no scale).

using Microsoft.Xna.Framework;

namespace XnaDevRu.Bullet.LinearMath
{
    public abstract class MotionState
    {
        public abstract void GetWorldTransform(out Matrix worldTransform);

        public abstract void SetWorldTransform(Matrix worldTransform);
    }
}
