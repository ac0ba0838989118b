/*
 * Scenery setting that maps each circulation direction to a passengers graph asset.
 * GetPassengersGraphAsset returns the graph of the first entry whose direction matches, or null
 * when none does, so any later entry with the same direction is never reached. UpdateSetting
 * rewrites every entry's Name from its direction, keeping the labels in step with the enum values.
 */
using System.Collections.Generic;
using TellaDor.Services.EnvironmentService;
using Assets.tellador.CommonTools.Utils;
using PathFinding;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    [CreateAssetMenu (fileName = "PassengersGraphSetting.asset", menuName = "ScenerySetting/Passengers Graph Setting", order = 2000)]
    public class PassengersGraphSetting: ScenerySetting
    {
        [SerializeField] List<PassengersPackageSetting> _passengersGraphSetting=new List<PassengersPackageSetting>();

        [System.Serializable]
        public class PassengersPackageSetting
        {
            [ReadOnly] public string Name;
            public EnvironmentParams.TCirculationDirection CirculationDirectionType;
            public GraphAsset passengersGraphAsset;

            public void UpdateName()
            {
                // Name is simply the enum member's text.
                Name = CirculationDirectionType.ToString();
            }
        }
        
        public PathFinding.GraphAsset GetPassengersGraphAsset(EnvironmentParams.TCirculationDirection type)
        {
            foreach (var passengersPackageSetting in _passengersGraphSetting)
            {
                if (passengersPackageSetting.CirculationDirectionType == type)
                {
                    return passengersPackageSetting.passengersGraphAsset;
                }
            }
            return null;
        }
        
        public void UpdateSetting()
        {
            foreach (var passengersPackageSetting in _passengersGraphSetting)
            {
                passengersPackageSetting.UpdateName();
            }
        }

    }
}
