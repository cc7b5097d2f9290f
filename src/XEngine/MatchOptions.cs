/*
 * Plain data holder for the settings of one match: table, time limit, goal limit, controllers for
 * each side and both teams. It has no logic or checks, so callers fill in the public fields
 * directly. Each enum starts at 0, so a new instance defaults to the american table, min5, goals1,
 * no controllers and human_vs_ai.
 */
using Alrotec.XtremeTableSoccer.Logic.Mods;

namespace Alrotec.XtremeTableSoccer.Logic
{
    public class MatchOptions
    {
        public enum Tables
        {
            american = 0, 
            spanish, 
            french,
            xtreme1,
            xtreme2
        }

        public enum TimeDurations
        {
            min5 = 0, 
            min10,
            min15,
            min30,
            unlimited
        }

        public enum GoalLimits
        {
            goals1 = 0, 
            goals3, 
            goals5, 
            goals7,
            goals9,
            unlimited
        }

        /// <summary>
        /// Values from pad1 to pad4 name input devices, and values from rookieAi up name computer
        /// players. none means the slot is not used.
        /// </summary>
        public enum Controllers
        {
            none = 0, 
            pad1, 
            pad2,
            pad3, 
            pad4, 
            rookieAi, 
            normalAi,
            xtremeAi
        }

        public enum Difficulties
        {
            rookie = 0, 
            normal, 
            xtreme
        }

        public enum ControllerModes
        {
            human_vs_ai = 0,
            human_vs_human, 
            humans_vs_human, 
            humans_vs_2ai
        }

        public Tables table;
        public TimeDurations timeDuration;
        public GoalLimits goalLimit;
        public Controllers localController1;
        public Controllers localController2;
        public Controllers visitorController1;
        public Controllers visitorController2;
        public Mod.Teams localTeam;
        public Mod.Teams visitorTeam;
        public ControllerModes controllerMode; 
        public MatchOptions()
        {

        }
    }
}
