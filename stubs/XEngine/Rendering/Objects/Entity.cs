// Stand-in for the Alrotec XEngine: the base of everything that a scene node can carry.
namespace Alrotec.XEngine.Rendering.Objects
{
    public class Entity
    {
    }
}
