// Stand-in for the Microsoft XNA Framework 2.0: Effect and its parameters, techniques and passes
// (parameter names and element counts come from the placeholder file; values are kept, nothing is shaded).

using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Effect
    {
        #region Fields

        private readonly EffectParameterCollection parameters;
        private readonly EffectTechnique currentTechnique = new EffectTechnique();

        #endregion

        #region Constructors

        internal Effect(IEnumerable<EffectParameter> parameters)
        {
            this.parameters = new EffectParameterCollection(parameters);
        }

        #endregion

        #region Properties

        public EffectParameterCollection Parameters
        {
            get { return parameters; }
        }

        public EffectTechnique CurrentTechnique
        {
            get { return currentTechnique; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Begin and End of the effect and of its passes do nothing in this stub, whereas XNA's
        /// apply the technique's shader state to the device for drawing.
        /// </summary>
        public void Begin()
        {
        }

        public void End()
        {
        }

        #endregion
    }

    public class EffectParameter
    {
        #region Fields

        private readonly string name;
        private readonly EffectParameterCollection elements;
        private object value;

        #endregion

        #region Constructors

        /// <summary>
        /// A parameter; an array parameter has one unnamed element parameter per element.
        /// </summary>
        internal EffectParameter(string name, int elementCount)
        {
            this.name = name;
            elements = new EffectParameterCollection(
                Enumerable.Range(0, elementCount).Select(i => new EffectParameter(null, 0)));
        }

        #endregion

        #region Properties

        internal string Name
        {
            get { return name; }
        }

        public EffectParameterCollection Elements
        {
            get { return elements; }
        }

        #endregion

        #region SetValue

        /// <summary>
        /// Each SetValue overload here only keeps the value in the field; unlike XNA, nothing is
        /// sent to a shader.
        /// </summary>
        public void SetValue(float value)
        {
            this.value = value;
        }

        public void SetValue(float[] value)
        {
            this.value = value;
        }

        public void SetValue(Vector2[] value)
        {
            this.value = value;
        }

        public void SetValue(Vector4 value)
        {
            this.value = value;
        }

        public void SetValue(Matrix value)
        {
            this.value = value;
        }

        #endregion
    }

    public class EffectParameterCollection
    {
        #region Fields

        private readonly List<EffectParameter> parameters;

        #endregion

        #region Constructors

        internal EffectParameterCollection(IEnumerable<EffectParameter> parameters)
        {
            this.parameters = new List<EffectParameter>(parameters);
        }

        #endregion

        #region Properties

        public int Count
        {
            get { return parameters.Count; }
        }

        /// <summary>
        /// The parameter of that name, or null when the effect has none.
        /// </summary>
        public EffectParameter this[string name]
        {
            get { return parameters.Find(p => p.Name == name); }
        }

        #endregion
    }

    public class EffectTechnique
    {
        #region Fields

        private readonly EffectPassCollection passes = new EffectPassCollection(new[] { new EffectPass() });

        #endregion

        #region Constructors

        internal EffectTechnique()
        {
        }

        #endregion

        #region Properties

        public EffectPassCollection Passes
        {
            get { return passes; }
        }

        #endregion
    }

    public sealed class EffectPassCollection : ReadOnlyCollection<EffectPass>
    {
        internal EffectPassCollection(IList<EffectPass> passes)
            : base(passes)
        {
        }
    }

    public class EffectPass
    {
        #region Constructors

        internal EffectPass()
        {
        }

        #endregion

        #region Methods

        public void Begin()
        {
        }

        public void End()
        {
        }

        #endregion
    }
}
