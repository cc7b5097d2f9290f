// Stand-in for the Alrotec XEngine: a logic object of the game, parsed from its XML file.
using System.Globalization;
using System.Xml;

namespace Alrotec.XEngine.Logic
{
    public abstract class LogicNode
    {
        #region Fields

        private string name;
        private bool updateRequired;
        private bool destroyed;
        protected LogicNode parentLogicNode;

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
            internal set { name = value; }
        }

        public bool UpdateRequired
        {
            get { return updateRequired; }
            set { updateRequired = value; }
        }

        internal LogicNode Parent
        {
            get { return parentLogicNode; }
            set { parentLogicNode = value; }
        }

        internal bool Destroyed
        {
            get { return destroyed; }
            set { destroyed = value; }
        }

        #endregion

        #region Overridable methods

        protected internal virtual void OnParse(XmlDocument xdoc)
        {
        }

        protected internal abstract void OnInitialize();

        protected internal virtual void OnUpdate(float elapsedTime)
        {
        }

        public abstract void OnDestroy();

        #endregion

        #region Parsing

        protected float parseFloatParameter(XmlDocument xdoc, string element, string attribute)
        {
            return float.Parse(parameter(xdoc, element, attribute), CultureInfo.InvariantCulture);
        }

        protected int parseIntParameter(XmlDocument xdoc, string element, string attribute)
        {
            return int.Parse(parameter(xdoc, element, attribute), CultureInfo.InvariantCulture);
        }

        protected bool parseBoolParameter(XmlDocument xdoc, string element, string attribute)
        {
            return bool.Parse(parameter(xdoc, element, attribute));
        }

        private static string parameter(XmlDocument xdoc, string element, string attribute)
        {
            XmlElement node = xdoc.GetElementsByTagName(element).OfType<XmlElement>().FirstOrDefault();
            if (node == null || !node.HasAttribute(attribute))
                throw new InvalidDataException(string.Format("{0}: missing <{1} {2}=\"...\"/>", xdoc.BaseURI, element, attribute));
            return node.GetAttribute(attribute);
        }

        #endregion
    }
}
