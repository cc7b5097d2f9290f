/*
 * Runs one team's half of the table: it owns four Stick objects placed under a scene node, which
 * is turned half a turn for the visitor side, and hands them to the human or AI players added to
 * it. With one player, the defense hand keeps stick 0 while the attack hand is moved each update
 * either to the stick nearest the ball or to the one facing the opponent's charging stick. With
 * two players, each gets a fixed pair of sticks and the update only tracks which man is near the
 * ball. The opposite Side is linked through OppositeSide, and each side reads the other's charging
 * player.
 */
using System;
using System.Collections.Generic;
using Alrotec.XtremeTableSoccer.Logic.Players;
using Microsoft.Xna.Framework;
using System.Xml;
using Alrotec.XEngine;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Scene;

namespace Alrotec.XtremeTableSoccer.Logic
{
    public class Side : LogicNode
    {
        Table tableObject;
        SceneNode sideNode;

        /// <summary>
        /// Reads the isvisitor flag of the side element; OnInitialize uses it to decide whether the
        /// side's scene node is rotated.
        /// </summary>
        protected override void OnParse(XmlDocument xdoc)
        {
            base.OnParse(xdoc);
            isVisitorSide = parseBoolParameter(xdoc, "side", "isvisitor");
        }

        /// <summary>
        /// Only stores settings and creates an empty player list; the sticks and scene node are
        /// created later in OnInitialize.
        /// </summary>
        public Side(Table ownerTable, string shirtTextureAsset, Vector4 selectedStickColor, MatchOptions.Tables tableType)
            : base()
        {
            tableObject = ownerTable;
            this.shirtTextureAsset = shirtTextureAsset;
            players = new List<Player>();
            this.tableType = tableType;
            this.selectedStickColor = selectedStickColor;
        }

        protected override void OnInitialize()
        {
            UpdateRequired = true;
            sideNode = Engine.Instance.SceneManager.RootNode.CreateChildSceneNode();
            if (isVisitorSide)
            {
                // A rotation of Pi about the vertical axis turns the visitor half to face the home
                // half, so both sides can use the same stick indices and local layout.
                sideNode.Rotation *= Quaternion.CreateFromAxisAngle(Vector3.UnitY, MathHelper.Pi);
            }
            sideNode.Position = new Vector3(0, Table.StickPlane, 0);
            // Each stick is built with its index 0 to 3, and Stick1 to Stick4 in the content path
            // match indices 0 to 3 in that order.
            stickObjects[0] = new Stick(this, 0);
            stickObjects[1] = new Stick(this, 1);
            stickObjects[2] = new Stick(this, 2);
            stickObjects[3] = new Stick(this, 3);
            // The content folder comes from translateTable, for example
            // Content\Logic\Tables\french\Stick1 for a french table; each stick is registered as a
            // child of this side under its Name.
            Engine.Instance.LogicManager.RegisterLogicObject(stickObjects[0], string.Format("Content\\Logic\\Tables\\{0}\\Stick1", translateTable(tableType)), this, Name);
            Engine.Instance.LogicManager.RegisterLogicObject(stickObjects[1], string.Format("Content\\Logic\\Tables\\{0}\\Stick2", translateTable(tableType)), this, Name);
            Engine.Instance.LogicManager.RegisterLogicObject(stickObjects[2], string.Format("Content\\Logic\\Tables\\{0}\\Stick3", translateTable(tableType)), this, Name);
            Engine.Instance.LogicManager.RegisterLogicObject(stickObjects[3], string.Format("Content\\Logic\\Tables\\{0}\\Stick4", translateTable(tableType)), this, Name);
        }

        /// <summary>
        /// Maps the table enum to the folder name used in the stick content paths; values not
        /// listed fall through to the empty string.
        /// </summary>
        private string translateTable(MatchOptions.Tables tables)
        {
            switch (tables)
            {
                case MatchOptions.Tables.american:
                    return "american";
                case MatchOptions.Tables.french:
                    return "french";
                case MatchOptions.Tables.spanish:
                    return "spanish";
                case MatchOptions.Tables.xtreme1:
                    return "xtreme1";
                case MatchOptions.Tables.xtreme2:
                    return "xtreme2";

            }
            return "";
        }
        public Microsoft.Xna.Framework.Vector4 SelectedStickColor
        {
            get { return selectedStickColor;}
        }

        public Microsoft.Xna.Framework.Vector4 DefaultStickColor
        {
            // A new opaque black color (alpha 1) is built on each read.
            get { return new Vector4(0, 0, 0, 1); }
        }
        public Table Table
        {
            get { return tableObject; }
        }
        bool isVisitorSide;

        public bool IsVisitor
        {
            get { return isVisitorSide; }
        }


        public Alrotec.XEngine.Scene.SceneNode Node
        {
            get { return sideNode; }
        }

        string shirtTextureAsset;
        public string ShirtTextureAsset
        {
            get { return shirtTextureAsset; }
        }

        /// <summary>
        /// Always four sticks; index 0 is the stick the single-player layout keeps on the defense
        /// hand.
        /// </summary>
        Stick[] stickObjects = new Stick[4];

        /// <summary>
        /// Set by FindNearestStick or FindNearestMan; null when the ball is off the floor or no
        /// stick reports a nearby man.
        /// </summary>
        Man manCloseToBall;
        public Man ManCloseToBall
        {
            get { return manCloseToBall; }
        }

        /// <summary>
        /// Must be set before OnUpdate runs with one player, because that branch reads
        /// oppositeSide.currentlyChargingPlayer without a null check.
        /// </summary>
        Side oppositeSide;
        public Side OppositeSide
        {
            get { return oppositeSide; }
            set { oppositeSide = value; }
        }

        MatchOptions.Tables tableType;
        Vector4 selectedStickColor;

        /// <summary>
        /// Tracks which of this side's players is charging a kick; the opposite side reads it to
        /// pick its defending stick.
        /// </summary>
        private Player currentlyChargingPlayer;

        /// <summary>
        /// Subscribes to the player's state changes and redoes the whole stick layout; the sticks
        /// must already exist, so this has to run after OnInitialize.
        /// </summary>
        public void AddPlayer(Player player)
        {
            player.OnStateChange += player_OnStateChange;
            players.Add(player);
            assignSticks();
        }

        /// <summary>
        /// Only ChargingKick sets the charging player; Inmediate and ReleasingKick clear it, and
        /// other states leave it as it was.
        /// </summary>
        void player_OnStateChange(Player player, Player.PlayerStates newState)
        {
            switch (newState)
            {
                case Player.PlayerStates.ChargingKick:
                    currentlyChargingPlayer = player;
                    break;
                case Player.PlayerStates.Inmediate:
                case Player.PlayerStates.ReleasingKick:
                    currentlyChargingPlayer = null;

                    break;
            }
        }

        /// <summary>
        /// Clears every Selected flag first, then assigns by player count: one player gets sticks 0
        /// and 2; two players get 0 and 1, and 2 and 3. Any other count leaves all sticks
        /// unselected and the hands unchanged.
        /// </summary>
        private void assignSticks()
        {
            stickObjects[0].Selected = false;
            stickObjects[1].Selected = false;
            stickObjects[2].Selected = false;
            stickObjects[3].Selected = false;
            if (players.Count == 1)
            {

                players[0].DefenseHand.Stick = stickObjects[0];
                players[0].AttackHand.Stick = stickObjects[2];

                stickObjects[0].Selected = true;
                stickObjects[2].Selected = true;

                
            }
            if (players.Count == 2)
            {
                players[0].DefenseHand.Stick = stickObjects[0];
                players[0].AttackHand.Stick = stickObjects[1];

                players[1].DefenseHand.Stick = stickObjects[2];
                players[1].AttackHand.Stick = stickObjects[3];

                stickObjects[0].Selected = true;
                stickObjects[1].Selected = true;
                stickObjects[2].Selected = true;
                stickObjects[3].Selected = true;
            }
         
        }

        private List<Player> players;

        /// <summary>
        /// Compares only the Z distance between the ball and sticks 1 to 3, so stick 0 is never
        /// chosen; a strict less-than keeps the lower index on ties. It also updates manCloseToBall
        /// as a side effect.
        /// </summary>
        private Stick FindNearestStick(Ball ball)
        {
            float lowestDist = float.MaxValue;
            Stick nearestStick = stickObjects[1];
            Man nearestMan = null;

            // For example, with the ball at Z 0.5 and sticks at Z 0.2, 0.6 and 1.0, the distances
            // are 0.3, 0.1 and 0.5, so stick 2 wins.
            for (int i = 1; i < 4; i++)
            {
                float dist = Math.Abs(ball.Position.Z - stickObjects[i].AbsoluteZPos);
                if (dist < lowestDist)
                {
                    lowestDist = dist;
                    nearestStick = stickObjects[i];
                }

                if (ball.IsOnFloor)
                {
                    // A later stick that reports a man replaces an earlier one, so when several
                    // sticks find one, the highest index wins.
                    Man closestMan = stickObjects[i].FindNearMan(ball);
                    if (closestMan != null)
                    {
                        nearestMan = closestMan;
                    }
                }
            }
            manCloseToBall = nearestMan;
            return nearestStick;
        }



        /// <summary>
        /// Same man search as FindNearestStick without choosing a stick; used in the two-player
        /// case, where the sticks are fixed.
        /// </summary>
        private void FindNearestMan(Ball ball)
        {
            Man nearestMan = null;
            if (ball.IsOnFloor)
            {
                for (int i = 1; i < 4; i++)
                {
                    Man closestMan = stickObjects[i].FindNearMan(ball);
                    if (closestMan != null)
                    {
                        nearestMan = closestMan;
                    }
                }
            }
            manCloseToBall = nearestMan;
        }
        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);
            // The cast fails with an exception if the object registered as "Ball" is not a Ball; a
            // missing object gives null and skips both branches.
            Ball ball = (Ball)Engine.Instance.LogicManager.GetLogicObject("Ball");

            if (players.Count == 1 && ball != null)
            {
               
                // While the opponent charges a kick, the attack hand is parked on the defending
                // stick instead of following the ball, and manCloseToBall is not refreshed.
                if(oppositeSide.currentlyChargingPlayer == null)
                { 
                    selectTheNearestStick(ball);
                 }
                else
                {
                    
                    selectTheDeffesiveStick(oppositeSide.currentlyChargingPlayer);
                }

                

            }
            if (players.Count == 2 && ball != null)
            {
                FindNearestMan(ball);
            }
 
        }

        /// <summary>
        /// Mirrors the opponent's attack-stick index across the table: an opposing index of 3 gives
        /// stick 1, 2 gives 2, and 1 gives 3. The switch happens only if the attack hand is not
        /// already on that stick.
        /// </summary>
        private void selectTheDeffesiveStick(Player player)
        {
            int theOposingStick = 4 - player.AttackHand.Stick.StickIndex;
            if (players[0].AttackHand.Stick != stickObjects[theOposingStick])
            {
                players[0].AttackHand.Stick.Selected = false;
                players[0].AttackHand.Stick = stickObjects[theOposingStick];
                stickObjects[theOposingStick].Selected = true;
            }  
        }

        /// <summary>
        /// While the player is clearing the way, the attack hand stays on its current stick;
        /// otherwise it moves to the nearest stick, and the Selected flag moves with it.
        /// </summary>
        private void selectTheNearestStick(Ball ball)
        {
            Stick nearestStick = FindNearestStick(ball);

            if (!players[0].IsClearingTheWay && players[0].AttackHand.Stick != nearestStick)
            {
                players[0].AttackHand.Stick.Selected = false;
                players[0].AttackHand.Stick = nearestStick;
                nearestStick.Selected = true;
            }

        }

        /// <summary>
        /// Destroys the four sticks through the logic manager, then the scene node, and drops the
        /// table and man references.
        /// </summary>
        public override void OnDestroy()
        {
            for (int i = 0; i < stickObjects.Length; i++)
            {
                Engine.Instance.LogicManager.DestroyLogicNode(stickObjects[i]);
            }
            manCloseToBall = null;
            sideNode.Destroy();
            tableObject = null;
        }

        public void doKickTable()
        {
            tableObject.doKickTable();
        }

        /// <summary>
        /// With one player, finds the highest selected stick among 1 to 3 and turns every
        /// unselected stick from there up. With sticks 0 and 2 selected, only stick 3 gets Turning
        /// -90. With two players, the calling player's own sticks are turned.
        /// </summary>
        public void doClearTheWay(Player player)
        {
            if (players.Count == 1)
            {
                int selected = 0;
                for (int i = 1; i < 4; i++)
                {
                    if (stickObjects[i].Selected)
                        selected = i;
                }

                for (int i = selected; i < 4; i++)
                {
                    if (!stickObjects[i].Selected)
                    {
                      stickObjects[i].Turning = -90;

                    }
                }
            }

            if (players.Count == 2)
            {
                // Stick 0 is skipped, so the first player's defense stick never turns.
                if (player.DefenseHand.Stick != stickObjects[0])
                {
                    player.DefenseHand.Stick.Turning = -90;                   
                }
                player.AttackHand.Stick.Turning = -90;

            }
        }
    }
}
