/*
 * Human-controlled hand. It keeps the HumanPlayer that was passed to the base constructor as a
 * typed field, and clears that field when the hand is destroyed.
 */
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Rendering;

using Microsoft.Xna.Framework;

namespace Alrotec.XtremeTableSoccer.Logic.Players
{
    class HumanHand:Hand
    {
        protected HumanPlayer humanPlayer; 
        public HumanHand(HumanPlayer player)
            : base(player)
        {
            humanPlayer = player; 
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The reference is cleared after the base class has finished its own teardown.
            humanPlayer = null; 
        }
    }
}
