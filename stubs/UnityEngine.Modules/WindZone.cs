// Stand-in for Unity's wind zone: its wind's values as a holder; nothing is blown.
namespace UnityEngine
{
    public class WindZone : Component
    {
    }
}
