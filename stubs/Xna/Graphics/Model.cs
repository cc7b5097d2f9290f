// Stand-in for the Microsoft XNA Framework 2.0: Model, ModelMesh and ModelMeshPart (placeholder meshes known by name only).

using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Holds a model as a read-only list of named meshes, each with no parts and empty buffers, so
    /// code that walks MeshParts to draw finds nothing, unlike XNA, where meshes loaded from
    /// content carry their parts.
    /// </summary>
    public class Model
    {
        #region Fields

        private readonly ModelMeshCollection meshes;

        #endregion

        #region Constructors

        internal Model(IList<ModelMesh> meshes)
        {
            this.meshes = new ModelMeshCollection(meshes);
        }

        #endregion

        #region Properties

        public ModelMeshCollection Meshes
        {
            get { return meshes; }
        }

        #endregion
    }

    public sealed class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> meshes)
            : base(meshes)
        {
        }
    }

    /// <summary>
    /// A named mesh with no parts: its buffers are empty placeholders.
    /// </summary>
    public class ModelMesh
    {
        #region Fields

        private readonly string name;
        private readonly ModelMeshPartCollection meshParts = new ModelMeshPartCollection(new List<ModelMeshPart>());
        private readonly IndexBuffer indexBuffer = new IndexBuffer();
        private readonly VertexBuffer vertexBuffer = new VertexBuffer();

        #endregion

        #region Constructors

        internal ModelMesh(string name)
        {
            this.name = name;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
        }

        public ModelMeshPartCollection MeshParts
        {
            get { return meshParts; }
        }

        public IndexBuffer IndexBuffer
        {
            get { return indexBuffer; }
        }

        public VertexBuffer VertexBuffer
        {
            get { return vertexBuffer; }
        }

        #endregion
    }

    public sealed class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(IList<ModelMeshPart> parts)
            : base(parts)
        {
        }
    }

    /// <summary>
    /// A draw call of a mesh. Placeholder meshes have none.
    /// </summary>
    public class ModelMeshPart
    {
        #region Constructors

        internal ModelMeshPart()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The constructor sets none of these, so each keeps its default (null or zero), unlike
        /// XNA, where they describe a real draw call.
        /// </summary>
        public VertexDeclaration VertexDeclaration { get; }

        public int StreamOffset { get; }

        public int VertexStride { get; }

        public int BaseVertex { get; }

        public int NumVertices { get; }

        public int StartIndex { get; }

        public int PrimitiveCount { get; }

        #endregion
    }
}
