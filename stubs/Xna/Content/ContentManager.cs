// Stand-in for the Microsoft XNA Framework 2.0: ContentManager, which loads placeholder assets
// (models and effects described by <asset>.xml under the output folder; blank textures and fonts).

using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        #region Fields

        private readonly Dictionary<(Type, string), object> loadedAssets = new Dictionary<(Type, string), object>();

        #endregion

        #region Methods

        /// <summary>
        /// Loads an asset (a name relative to the output folder, parts separated by '\');
        /// the same name and type give the same asset.
        /// </summary>
        public T Load<T>(string assetName)
        {
            if (!loadedAssets.TryGetValue((typeof(T), assetName), out object asset))
            {
                asset = readAsset(typeof(T), assetName);
                loadedAssets[(typeof(T), assetName)] = asset;
            }
            return (T)asset;
        }

        #endregion

        #region Private Methods

        private static object readAsset(Type type, string assetName)
        {
            if (type == typeof(Texture2D))
            {
                return new Texture2D(assetName);
            }
            if (type == typeof(SpriteFont))
            {
                return new SpriteFont();
            }
            if (type == typeof(Model))
            {
                // <model><mesh name="..."/>...</model>
                return new Model(readElements(assetName, "mesh")
                    .Select(mesh => new ModelMesh((string)mesh.Attribute("name")))
                    .ToList());
            }
            if (type == typeof(Effect))
            {
                // <effect><parameter name="..." elements="N"/>...</effect>
                return new Effect(readElements(assetName, "parameter")
                    .Select(parameter => new EffectParameter((string)parameter.Attribute("name"),
                        (int?)parameter.Attribute("elements") ?? 0))
                    .ToList());
            }
            throw new NotSupportedException("Cannot load " + assetName + " as " + type.Name + ".");
        }

        /// <summary>
        /// The elements of that name in the asset's placeholder file (none when there is no file).
        /// </summary>
        private static IEnumerable<XElement> readElements(string assetName, string elementName)
        {
            string path = Path.Combine(AppContext.BaseDirectory,
                assetName.Replace('\\', Path.DirectorySeparatorChar) + ".xml");
            if (!File.Exists(path))
            {
                return Enumerable.Empty<XElement>();
            }
            return XDocument.Load(path).Root.Elements(elementName);
        }

        #endregion
    }
}
