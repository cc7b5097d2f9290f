using Alrotec.XEngine.Logic;

namespace Alrotec.XtremeTableSoccer.Logic.Players
{
    /// <summary>
    /// A player's hand: the stick it moves and the speeds the player gives it this frame.
    /// </summary>
    public class Hand : LogicNode
    {
        #region Fields

        protected Player player;
        private Stick stick;

        public float displacementInstantSpeed;
        public float rotationInstantSpeed;

        #endregion

        #region Properties

        public Stick Stick
        {
            get { return stick; }
            set { stick = value; }
        }

        #endregion

        #region Constructor

        public Hand(Player player)
        {
            this.player = player;
        }

        #endregion

        #region Methods

        protected override void OnInitialize()
        {
        }

        public override void OnDestroy()
        {
            player = null;
            stick = null;
        }

        #endregion
    }
}
