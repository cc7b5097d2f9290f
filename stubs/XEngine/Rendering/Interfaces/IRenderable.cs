// Stand-in for the Alrotec XEngine: an entity that the scene render draws.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XEngine.Rendering.Interfaces
{
    public interface IRenderable
    {
        void Render(Matrix worldMatrix, GraphicsDevice myDevice, bool isShadowMode);
    }
}
