// Stand-in for the Enviro sky: the component that makes a camera other than the main one draw the sky (and its
// weather effects when asked), for each of the sky's editions; nothing is drawn here.
using UnityEngine;

public class EnviroAdditionalCamera : MonoBehaviour
{
    public bool addWeatherEffects = true;
}

public class EnviroLiteAdditionalCamera : MonoBehaviour
{
    public bool addWeatherEffects = true;
}
