// Stand-in for UnityEngine Canvas: holds the camera it would render with.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
