using Quatabex.Application;

namespace Quatabex.Cube
{
    /// <summary>
    /// View of the cube
    /// </summary>
    public class CubeView : CubeSimElement
    {
    }
}
