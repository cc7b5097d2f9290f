/*
 * Logic node for the playing table: it owns the table physics node, the table mesh in the scene
 * graph, and the local and visitor sides, built from the teams and table type passed to the
 * constructor. OnParse may replace the default stick-plane and amplitude values from XML,
 * OnInitialize creates and registers the children, and OnDestroy tears them down. Its parent logic
 * node must be a Match, since the Match property casts it and doKickTable forwards there.
 */
using Alrotec.XEngine.Logic;
using System.Xml;
using XmlElement = System.Xml.XmlElement;

namespace Alrotec.XtremeTableSoccer.Logic
{
    using XEngine = Alrotec.XEngine.Engine;
    public class Table: LogicNode
    {
        private Custom.Entities.TableMesh tableMesh;

        private Alrotec.XEngine.Scene.SceneNode tableSceneNode;
        private TablePhysics tablePhysics;

        /// <summary>
        /// A default that holds only until OnParse reads the "stickplane" parameter under "table";
        /// maxAmplitude is overwritten the same way.
        /// </summary>
        private float stickPlanePostion = -190;
        private float maxAmplitude = 100;
        private Side sideVisitors;
        private Side sideLocals;
        private MatchOptions.Tables tableType;
        private Mods.Mod.Teams localTeam;
        private Mods.Mod.Teams visitorTeam;

        public Table(MatchOptions.Tables tableType, Mods.Mod.Teams localTeam, Mods.Mod.Teams visitorTeam)
        {
            this.tableType = tableType;
            this.localTeam = localTeam;
            this.visitorTeam = visitorTeam;
        }


        protected override void OnParse(XmlDocument xdoc)
        {
            base.OnParse(xdoc);
            stickPlanePostion = parseFloatParameter(xdoc, "table", "stickplane");
            maxAmplitude = parseFloatParameter(xdoc, "table", "maxamplitude");
        }

        protected override void OnInitialize()
        {
            tablePhysics = new TablePhysics();
            XEngine.Instance.LogicManager.RegisterLogicObject(tablePhysics, @"Content\Logic\TablePhysics");

            tableMesh = new Custom.Entities.TableMesh();
            tableSceneNode = XEngine.Instance.SceneManager.RootNode.CreateChildSceneNode();
            // Stretches the table mesh by 1.2 along Z only.
            tableSceneNode.Scale = new Microsoft.Xna.Framework.Vector3(1, 1, 1.2f);
            tableSceneNode.Attach(tableMesh);

            // Each side gets its team's shirt asset folder and colour plus the table type, and is
            // registered with this table as its parent logic node.
            sideVisitors = new Side(this, Mods.Mod.AssetFolder(visitorTeam) + @"\shirt", Mods.Mod.TeamColor(visitorTeam), tableType);
            XEngine.Instance.LogicManager.RegisterLogicObject(sideVisitors, @"Content\Logic\SideVisitors", this);
            
            sideLocals = new Side(this, Mods.Mod.AssetFolder(localTeam) + @"\shirt", Mods.Mod.TeamColor(localTeam), tableType);
            XEngine.Instance.LogicManager.RegisterLogicObject(sideLocals, @"Content\Logic\SideLocals", this);

            // The sides are linked only after both exist, so each can reach its opponent.
            sideLocals.OppositeSide = sideVisitors;
            sideVisitors.OppositeSide = sideLocals;
        }

        public Alrotec.XEngine.Scene.SceneNode Node
        {
            get { return tableSceneNode; }
        }

        public float StickPlane
        {
            get { return stickPlanePostion; }
        }

        public float MaxAmplitude
        {
            get { return maxAmplitude; }
        }

        public Side SideVisitors
        {
            get { return sideVisitors; }
        }

        public Side SideLocals
        {
            get { return sideLocals; }
        }

        public Match Match
        {
            // A direct cast: if the parent is not a Match, this throws InvalidCastException.
            get { return (Match)parentLogicNode; }
        }

        public TablePhysics Physics
        {
            get { return tablePhysics; }
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);
        }

        public override void OnDestroy()
        {
            // The children are destroyed through the logic manager and the scene node is removed
            // before the references are cleared.
            XEngine.Instance.LogicManager.DestroyLogicNode(tablePhysics);
            XEngine.Instance.LogicManager.DestroyLogicNode(sideVisitors);
            XEngine.Instance.LogicManager.DestroyLogicNode(sideLocals);
            tableSceneNode.Destroy();

            tableMesh = null;
            tablePhysics = null;
            tableSceneNode = null;
        }

        public void doKickTable()
        {
            Match.doKickTable();
        }

    }
}
