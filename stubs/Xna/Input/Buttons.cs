// Stand-in for the Microsoft XNA Framework 2.0: Buttons and ButtonState, the game pad's buttons.

namespace Microsoft.Xna.Framework.Input
{
    [Flags]
    public enum Buttons
    {
        DPadUp = 1,
        DPadDown = 2,
        DPadLeft = 4,
        DPadRight = 8,
        Start = 16,
        Back = 32,
        LeftShoulder = 256,
        RightShoulder = 512,
        A = 4096,
        B = 8192,
        X = 16384,
        Y = 32768
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }
}
