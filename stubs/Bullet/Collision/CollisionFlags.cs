// Stand-in for XnaDevRu.Bullet (a Bullet physics port), handing the work on to Jitter2:
// the flags that make a collision object static or kinematic (Jitter2's MotionType).

namespace XnaDevRu.Bullet.Collision
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        /// <summary>Never moves (a body of mass 0 is static anyway).</summary>
        StaticObject = 1,
        /// <summary>Moved by its motion state each step; pushes dynamic bodies, is not pushed back.</summary>
        KinematicObject = 2
    }
}
