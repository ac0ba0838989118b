// Stand-in for UnityEngine's FlareLayer: the component that lets a camera draw lens flares; nothing is drawn here.
namespace UnityEngine
{
    public sealed class FlareLayer : Behaviour { }
}
