// Stand-in for the Microsoft XNA Framework 2.0: PlayerIndex, the four game pads.

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3
    }
}
