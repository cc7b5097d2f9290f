/*
 * Game state for the custom table editor. Loading hands the state's ContentManager to the engine's
 * managers, and initializing creates a TableEditor and registers it with the logic manager under
 * its logic asset path.
 */
using Alrotec.XtremeTableSoccer.GUI;
using Alrotec.XEngine;
using Alrotec.XEngine.Logic;
using Alrotec.XtremeTableSoccer.Logic;

namespace Alrotec.XtremeTableSoccer.GameStates
{
    public class CustomTableEditorGameState : GameState
    {
        private TableEditor tableEditor;

        protected override void OnLoad()
        {
            Engine.Instance.LoadManagers(ContentManager);
        }

        protected override void OnInitialize()
        {
            //Cargamos el logic del TableEditor.
            tableEditor = new TableEditor();
            Engine.Instance.LogicManager.RegisterLogicObject(tableEditor, @"Content\Logic\TableEditor");
        }

        protected override void OnUnload()
        {
        }

        protected override void OnDestroy()
        {
        }


    }
}
