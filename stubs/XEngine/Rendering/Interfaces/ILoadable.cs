// Stand-in for the Alrotec XEngine: an entity that loads its graphics content.
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XEngine.Rendering.Interfaces
{
    public interface ILoadable
    {
        void LoadGraphicsContent(GraphicsDevice myDevice, ContentManager myLoader);
    }
}
