/*
 * Logic node with no behaviour of its own: parsing is passed to the base class, and initialization
 * and destruction do nothing.
 */
using System.Xml;

using XEngine = Alrotec.XEngine.Engine;

namespace Alrotec.XtremeTableSoccer.Logic
{
    public class TableEditor : Alrotec.XEngine.Logic.LogicNode
    {
        protected override void OnParse(XmlDocument xdoc)
        {
            base.OnParse(xdoc);
        }
        
        protected override void OnInitialize()
        {
        }

        public override void OnDestroy()
        {
        }
    }
}
