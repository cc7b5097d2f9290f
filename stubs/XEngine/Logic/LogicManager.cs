// Stand-in for the Alrotec XEngine: registers, updates and destroys the logic objects.
using System.Xml;

namespace Alrotec.XEngine.Logic
{
    public class LogicManager
    {
        #region Fields

        private List<LogicNode> nodes = new List<LogicNode>();

        #endregion

        #region Methods

        public void RegisterLogicObject(LogicNode node, string path)
        {
            RegisterLogicObject(node, path, null, "");
        }

        public void RegisterLogicObject(LogicNode node, string path, LogicNode parent)
        {
            RegisterLogicObject(node, path, parent, "");
        }

        /// <summary>
        /// Names the node prefix + the path's last part, parses its XML file and initializes it.
        /// </summary>
        public void RegisterLogicObject(LogicNode node, string path, LogicNode parent, string prefix)
        {
            string[] parts = path.Split('\\');
            node.Name = prefix + parts[parts.Length - 1];

            node.OnParse(LoadDocument(path));
            node.Parent = parent;

            nodes.Add(node);
            node.OnInitialize();
            Engine.Instance.LoadTick();
        }

        public LogicNode GetLogicObject(string name)
        {
            return nodes.FirstOrDefault(node => node.Name == name);
        }

        /// <summary>
        /// Destroys the node, then every node still registered under it.
        /// </summary>
        public void DestroyLogicNode(LogicNode node)
        {
            if (node == null || node.Destroyed)
                return;
            node.Destroyed = true;
            nodes.Remove(node);
            node.OnDestroy();
            foreach (LogicNode child in nodes.Where(child => child.Parent == node).ToList())
                DestroyLogicNode(child);
        }

        /// <summary>
        /// Reads the XML file of a data path (Content\...), relative to the output folder.
        /// </summary>
        internal static XmlDocument LoadDocument(string path)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(Path.Combine(AppContext.BaseDirectory, Path.Combine(path.Split('\\')) + ".xml"));
            return xdoc;
        }

        /// <summary>
        /// Updates every node that requires it, in registration order.
        /// </summary>
        internal void Update(float elapsedTime)
        {
            foreach (LogicNode node in nodes.ToList())
            {
                if (!node.Destroyed && node.UpdateRequired)
                    node.OnUpdate(elapsedTime);
            }
        }

        #endregion
    }
}
