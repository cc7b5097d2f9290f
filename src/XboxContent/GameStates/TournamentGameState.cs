/*
 * Runs a single fixed match as the tournament. The constructor builds match options (human pads
 * against normal AI, a one-goal limit, a ten-minute duration, fixed teams and a fixed table) and
 * creates a MatchGameState from them. OnInitialize loads that match state and OnUnload unloads it.
 * Whether the match reports "quit", "endplay" or "back", the tournament notifies "endtournament".
 */
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XEngine;

using XEngine = Alrotec.XEngine.Engine;

namespace Alrotec.XtremeTableSoccer.GameStates
{
    public class TournamentGameState : Alrotec.XEngine.GameState
    {
        private MatchGameState matchGameState;

        public TournamentGameState()
        {
            Logic.MatchOptions _options = new Logic.MatchOptions();
            _options.controllerMode = Logic.MatchOptions.ControllerModes.human_vs_ai;
            _options.goalLimit = Logic.MatchOptions.GoalLimits.goals1;
            _options.localController1 = Logic.MatchOptions.Controllers.pad1;
            _options.localController2 = Logic.MatchOptions.Controllers.pad2;
            _options.visitorController1 = Logic.MatchOptions.Controllers.normalAi;
            _options.visitorController2 = Logic.MatchOptions.Controllers.normalAi;
            _options.localTeam = Logic.Mods.Mod.Teams.TBL;
            _options.visitorTeam = Logic.Mods.Mod.Teams.TimeScratchers;
            _options.table = Logic.MatchOptions.Tables.spanish;
            _options.timeDuration = Logic.MatchOptions.TimeDurations.min10;
            // The options are fixed here, so every tournament created by this constructor plays
            // the same teams, table and limits.
            matchGameState = new MatchGameState(_options);
            matchGameState.OnNotification += new GameStateNotification(matchGameState_OnNotification);
        }

        private void matchGameState_OnNotification(string Result)
        {
            switch (Result)
            {
                case "quit":
                case "endplay":
                case "back":
                    base.Notify("endtournament");
                    break;
                default:
                    break;
            }
        }

        protected override void OnLoad()
        {
        }

        protected override void OnUnload()
        {
            matchGameState.Unload();
        }

        protected override void OnInitialize()
        {
            matchGameState.Load();
        }

        protected override void OnDestroy()
        {
        }
    }
}
