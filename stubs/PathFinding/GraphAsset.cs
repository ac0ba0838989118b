// Stand-in for the PathFinding package: the graph asset that the passengers walk is an asset holder; no path is searched here.
using UnityEngine;

namespace PathFinding
{
    public class GraphAsset : ScriptableObject
    {
    }
}
