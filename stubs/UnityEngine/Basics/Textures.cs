// Stand-in for UnityEngine (CoreModule): Texture, Texture2D and Sprite assets (no pixels).
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }
}
