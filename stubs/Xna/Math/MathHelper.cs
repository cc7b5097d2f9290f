// Stand-in for the Microsoft XNA Framework 2.0: MathHelper, angle helpers.

namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;

        public static float ToRadians(float degrees)
        {
            return degrees * (Pi / 180.0f);
        }
    }
}
