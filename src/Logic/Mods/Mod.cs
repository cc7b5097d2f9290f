/*
 * Static catalogue of the selectable teams. It converts between the Teams enum and a 0-based
 * index, and gives each team a display name, a content folder built from that name, and a colour.
 * Each lookup has a fallback. Every fallback points to TimeScratchers except TeamColor's, which
 * returns (1, 0, 0, 1).
 */
using Microsoft.Xna.Framework;

namespace Alrotec.XtremeTableSoccer.Logic.Mods
{
    public class Mod 
    {
        public enum Teams
        {
            Bixo,
            Collapse,
            Rgba,
            Spontz,
            TBL,
            TimeScratchers,
            Conspiracy,            
            PortalProcess,
            ASD
        }

        /// <summary>
        /// Fixed at 9 to match the nine Teams members and the indices 0 to 8 handled below.
        /// </summary>
        public static int HowManyTeams { get { return 9; } }

        /// <summary>
        /// Indices follow the enum's declaration order, so 4 gives TBL. Anything outside 0 to 8,
        /// such as -1 or 9, falls back to TimeScratchers.
        /// </summary>
        public static Teams IndexToTeam(int i)
        {
            switch (i)
            {
                case 0: return Teams.Bixo;
                case 1: return Teams.Collapse;
                case 2: return Teams.Rgba;
                case 3: return Teams.Spontz;
                case 4: return Teams.TBL;
                case 5: return Teams.TimeScratchers;
                case 6: return Teams.Conspiracy;                
                case 7: return Teams.PortalProcess;
                case 8: return Teams.ASD;
            }
            return Teams.TimeScratchers;
        }

        public static int TeamToIndex(Teams team)
        {
            switch (team)
            {
                case Teams.Bixo: return 0;
                case Teams.Collapse: return 1;
                case Teams.Rgba: return 2;
                case Teams.Spontz: return 3;
                case Teams.TBL: return 4;
                case Teams.TimeScratchers: return 5;
                case Teams.Conspiracy: return 6;                
                case Teams.PortalProcess: return 7;
                case Teams.ASD: return 8;
            }
            // 5 is TimeScratchers' index, which keeps this fallback consistent with IndexToTeam's.
            return 5;
        }

        public static string TeamName(Teams team)
        {
            switch (team)
            {
                case Teams.Bixo: return "Bixo";
                case Teams.Collapse: return "Collapse";
                case Teams.Rgba: return "Rgba";
                case Teams.Spontz: return "Spontz";
                case Teams.TBL: return "TBL";
                case Teams.TimeScratchers: return "TimeScratchers";
                case Teams.Conspiracy: return "Conspiracy";                
                case Teams.PortalProcess: return "PortalProcess";
                case Teams.ASD: return "ASD";
            }
            return "TimeScratchers";
        }

        /// <summary>
        /// The folder is the team name under Content\Teams, so TBL gives Content\Teams\TBL;
        /// InGameGoalForm appends "\large" to it for its logos.
        /// </summary>
        public static string AssetFolder(Teams team) 
        {
            return "Content\\Teams\\" + TeamName(team);
        }

        /// <summary>
        /// Goes through IndexToTeam, so an out-of-range index yields the TimeScratchers folder.
        /// </summary>
        public static string AssetFolder(int index)
        {
            return AssetFolder(IndexToTeam(index));
        }

        /// <summary>
        /// Every listed team gets a fourth component of 1.0, as does the fallback.
        /// </summary>
        public static Vector4 TeamColor(Teams team)
        {
            switch (team)
            {
                case Teams.Bixo: return new Vector4(0.25f, 0.25f, 0.25f, 1.0f);
                case Teams.Collapse: return new Vector4(0.61f, 0.21f, 0.66f, 1.0f);
                case Teams.Rgba: return new Vector4(0.95f, 0.47f, 0.00f, 1.0f);
                case Teams.Spontz: return new Vector4(0.37f, 0.46f, 0.7f, 1.0f);
                case Teams.TBL: return new Vector4(0.78f, 0.30f, 0.08f, 1.0f);
                case Teams.TimeScratchers: return new Vector4(0.88f, 0.00f, 0.00f, 1.0f);
                case Teams.Conspiracy: return new Vector4(0.14f, 0.9f, 0.00f, 1.0f);
                case Teams.PortalProcess:  return new Vector4(0.97f, 0.99f, 0.00f, 1.0f);
                case Teams.ASD: return new Vector4(0.9f, 0.9f, 0.9f, 1.0f);
            }
            return new Vector4(1, 0, 0, 1);
        }
    }
}
