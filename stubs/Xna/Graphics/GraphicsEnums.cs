// Stand-in for the Microsoft XNA Framework 2.0: the graphics enumerations (only the values in use).

namespace Microsoft.Xna.Framework.Graphics
{
    public enum CullMode
    {
        None = 1,
        CullCounterClockwiseFace = 3
    }

    public enum CompareFunction
    {
        Less = 2,
        LessEqual = 4,
        Greater = 5,
        Always = 8
    }

    public enum BlendFunction
    {
        Add = 1
    }

    public enum PrimitiveType
    {
        TriangleList = 4
    }

    public enum SurfaceFormat
    {
        Color = 1
    }

    [Flags]
    public enum SpriteEffects
    {
        None = 0
    }
}
