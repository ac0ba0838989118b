// Stand-in for Enviro - Sky and Weather (EnviroSky, EnviroSkyMgr): the sky takes the time of day and the weather preset
// that the project's code sets, and holds its sun's light and wind zone; it draws no sky and moves no sun.
using UnityEngine;

public class EnviroSky : MonoBehaviour
{
    public static EnviroSky instance;

    void Awake()
    {
        if (instance == null) instance = this;
    }

    public void SetTime(float hours)
    {
    }

    public void ChangeWeather(string weatherPreset)
    {
    }
}

[System.Serializable]
public class EnviroComponents
{
    public GameObject DirectLight;
    public WindZone windZone;
}

public class EnviroSkyMgr : MonoBehaviour
{
    public static EnviroSkyMgr instance;

    public enum EnviroSkyVersion { LW, HD }

    public EnviroSkyVersion currentEnviroSkyVersion = EnviroSkyVersion.HD;

    public EnviroComponents Components = new EnviroComponents();

    EnviroSky Sky => GetComponent<EnviroSky>() ?? EnviroSky.instance;

    void Awake()
    {
        if (instance == null) instance = this;
    }

    public void SetTimeOfDay(float hours) => Sky.SetTime(hours);

    public void ChangeWeather(string weatherPreset) => Sky.ChangeWeather(weatherPreset);
}
