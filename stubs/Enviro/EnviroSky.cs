// Stand-in for Enviro - Sky and Weather (EnviroSky, EnviroSkyMgr): the sky holds its time of day and its weather preset,
// as the project's code sets them, and its sun's light and wind zone; it draws no sky and moves no sun.
using UnityEngine;

public class EnviroSky : MonoBehaviour
{
    public static EnviroSky instance;

    public float GameTimeHours { get; private set; }

    public string CurrentWeatherPreset { get; private set; }

    void Awake()
    {
        if (instance == null) instance = this;
    }

    public void SetTime(float hours)
    {
        GameTimeHours = Mathf.Repeat(hours, 24f);
    }

    public void ChangeWeather(string weatherPreset)
    {
        CurrentWeatherPreset = weatherPreset;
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

    public string GetCurrentWeatherPreset() => Sky.CurrentWeatherPreset;
}
