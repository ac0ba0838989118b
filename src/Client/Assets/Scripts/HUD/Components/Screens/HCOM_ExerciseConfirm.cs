/*
 * Fills an exercise confirmation screen with one info row per exercise parameter and sets the
 * initial UI selection. OnInject stores the configuration, localization and vehicle database
 * services and takes the parameter database from the configuration, and InitializeComponent keeps
 * the screen descriptor. When ShowComponent receives HUDExerciseConfirmScreenData, it calls
 * CreateParamsHUDElement. That method looks up each parameter, adds a row to the scenery grid or
 * the vehicle grid by category, and hides rows the vehicle, scenario, weather or product settings
 * do not apply to. The visible rows get a localized title and value.
 */
namespace TellaDor.HUD
{
    using Configuration;
    using System;
    using System.Collections.Generic;
    using TellaDor.Services;
    using UnityEngine;
    using Zenject;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class HCOM_ExerciseConfirm : AbstractHComponent
    {
        private IConfiguration configuration;
        private ILocalizationService localization;
        private IVehicleDatabaseService vehicleDb;
        /// <summary>
        /// Parameter database taken from the configuration's OriginalSimParametersDB at injection;
        /// every key in the screen data is looked up here.
        /// </summary>
        private ParamDB _paramDB;

        private bool hasTraffic = false;

        /// <summary>
        /// Set in InitializeComponent and used for the two grids and for choosing the focused
        /// button.
        /// </summary>
        protected HDES_ExerciseConfirm ScenaryAmbientDescriptor;

        /// <summary>
        /// Called by Zenject with the three services. The parameter database is read here, so the
        /// configuration must already hold it at that point.
        /// </summary>
        [Inject]
        void OnInject(IConfiguration configuration, ILocalizationService localization, IVehicleDatabaseService vehicleDatabase)
        {
            this.configuration = configuration;
            this.localization = localization;
            vehicleDb = vehicleDatabase;
            _paramDB = this.configuration.OriginalSimParametersDB;
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            ScenaryAmbientDescriptor       = (HDES_ExerciseConfirm) descriptor;
        }

        public override void ShowComponent(object screenData)
        {
            // Rows are built only for HUDExerciseConfirmScreenData, and other data only moves the
            // selection. Each call adds a fresh set of rows, and nothing here removes earlier
            // ones.
            var paramsScreenData = screenData as HUDExerciseConfirmScreenData;

            if (paramsScreenData != null)
            {
                CreateParamsHUDElement(paramsScreenData);
            }
            // The selection is set even when no rows were built.
            EventSystem.current.SetSelectedGameObject(firtSelectedObject);
        }

        private void CreateParamsHUDElement(HUDExerciseConfirmScreenData paramsScreenData)
        {
            // A single prefab used for every row, loaded by name from a Resources folder.
            GameObject paramPrefab = Resources.Load<GameObject>("XMLParamsInfoButton");

            // The vehicle type selects the vehicle database entry used by the vehicle checks
            // below. If its value is null, the empty string is used as the menu key.
            string vehicleKey = ObjectUtil.IsNotNull(paramsScreenData.Params["VEHICLE_TYPE"])
                ? paramsScreenData.Params["VEHICLE_TYPE"]
                : string.Empty;
            
            // Both flags start true, so the intensity and traffic rows show unless the weather or
            // the scenario turns them off. They only take effect if WEATHER_TYPE and SCENARIO are
            // enumerated before their intensity keys.
            bool hasIntensity = true;
            bool _hasTraffic = true;

            foreach (KeyValuePair<string,string> keyValuePairt in paramsScreenData.Params)
            {
                ExerciseParam exerciseParam = _paramDB.GetParamByID(keyValuePairt.Key);
                
                // These three categories go to the scenery grid; every other category goes to the
                // vehicle grid.
                if (exerciseParam.Category.Equals("PracticeCategory") || exerciseParam.Category.Equals("AmbientPresetCategory") || exerciseParam.Category.Equals("UserCategory"))
                {
                    // The row is created before any visibility check, so a hidden row stays in the
                    // grid as an inactive child.
                    GameObject paramElement           = HUDTools.AddChild(ScenaryAmbientDescriptor.gridScenaryParameters.gameObject, paramPrefab);
                    HDES_InfoParam paramElementData = paramElement.GetComponent<HDES_InfoParam>();

                    if (paramElementData != null)
                    {
                        if (keyValuePairt.Key.Equals("SCENARIO"))
                        {
                            // The traffic row stays visible only if the scenario option's
                            // HasTraffic equals "1". If the stored value has no matching option,
                            // traffic stays on.
                            _hasTraffic = exerciseParam.GetValue(keyValuePairt.Value)?.HasTraffic.Equals("1") ?? true;
                        }
                        
                        if (keyValuePairt.Key.Equals("WEATHER_TYPE"))
                        {
                            // The same rule applies to weather: the intensity row stays visible if
                            // the option's HasIntensity is "1" or if there is no matching option.
                            hasIntensity = exerciseParam.GetValue(keyValuePairt.Value)?.HasIntensity.Equals("1") ?? true;
                        }


                        if (keyValuePairt.Key.Equals("TRAFFIC_INTENSITY") && !_hasTraffic)
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        if (keyValuePairt.Key.Equals("WEATHER_INTENSITY") && !hasIntensity)
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        // Snow and wind rows are shown only if the vehicle's database entry
                        // supports them.
                        if (keyValuePairt.Key.Equals("SNOW_THICKNESS") && !vehicleDb.GetByMenuKey(vehicleKey).HasSnowThickness())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        if (keyValuePairt.Key.Equals("WIND_DIRECTION") && !vehicleDb.GetByMenuKey(vehicleKey).HasWindDirection())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        if (keyValuePairt.Key.Equals("WIND_INTENSITY") && !vehicleDb.GetByMenuKey(vehicleKey).HasWindIntensity())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        if (keyValuePairt.Key.Equals("BREATHALYZER_LEVEL"))
                        {
                            // Breathalyzer and tiredness rows need a product flag in the
                            // configuration that both exists and is true.
                            if(!configuration.TryGetValue("Product_Has_BreathalyzerLevel", out bool productActive) || !productActive)
                            {
                                paramElement.SetActive(false);
                                continue;
                            }
                        }

                        if (keyValuePairt.Key.Equals("TIREDNESS_LEVEL"))
                        {
                            if(!configuration.TryGetValue("Product_Has_TirednessLevel", out bool productActive) || !productActive)
                            {
                                paramElement.SetActive(false);
                                continue;
                            }
                        }

                        // Visible rows get a localized title and the localized ShowValueAs of the
                        // selected option, or "-" when the stored value has no matching option.
                        paramElementData.m_Title.text = localization.Get(exerciseParam.Title);
                        if(exerciseParam.GetValue(keyValuePairt.Value) != null)
                        {
                            paramElementData.SetParamValue(localization.Get(exerciseParam.GetValue(keyValuePairt.Value).ShowValueAs));
                        }
                        else 
                        {
                            paramElementData.SetParamValue("-");
                        }
                            
                    }
                }
                else
                {
                    GameObject paramElement           = HUDTools.AddChild(ScenaryAmbientDescriptor.gridVehicleParameters.gameObject, paramPrefab);
                    HDES_InfoParam paramElementData = paramElement.GetComponent<HDES_InfoParam>();
                    if (paramElementData != null)
                    {
                        // This check hides CHARGE_TYPE without continuing. The combined
                        // CHARGE_TYPE/WEIGHT_CHARGE check below repeats the test and skips the
                        // rest.
                        if (keyValuePairt.Key.Equals("CHARGE_TYPE") && !vehicleDb.GetByMenuKey(vehicleKey).AllowableLoadType())
                        {
                            paramElement.SetActive(false);
                        }

                        // Transmission rows are shown only if the vehicle has at least one
                        // transmission type.
                        if (keyValuePairt.Key.Equals("TRANSMISSION_TYPE") && vehicleDb.GetByMenuKey(vehicleKey).TransmissionTypeList().Count <= 0)
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        // Each load position axis has its own vehicle flag.
                        if (keyValuePairt.Key.Equals("POSITION_CHARGE") && !vehicleDb.GetByMenuKey(vehicleKey).LongitudinalLoadPosition())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        if (keyValuePairt.Key.Equals("LAT_POSITION_CHARGE") && !vehicleDb.GetByMenuKey(vehicleKey).LateralLoadPosition())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }
                        if (keyValuePairt.Key.Equals("VERT_POSITION_CHARGE") && !vehicleDb.GetByMenuKey(vehicleKey).VerticalLoadPosition())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }
                        
                        if (keyValuePairt.Key.Equals("CHARGE_TYPE") || keyValuePairt.Key.Equals("WEIGHT_CHARGE"))
                        {
                            if(!vehicleDb.GetByMenuKey(vehicleKey).AllowableLoadType())
                            {
                                paramElement.SetActive(false);
                                continue;
                            }
                        }

                        // Each driver-aid row, from blind spot through brake assistant, is shown
                        // only if the vehicle entry reports that device.
                        if (keyValuePairt.Key.Equals("BLIND_SPOT_SENSOR") && !vehicleDb.GetByMenuKey(vehicleKey).BlindSpotOnBoardOnBoard())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        if (keyValuePairt.Key.Equals("CHARGE_VISCOSITY") && !vehicleDb.GetByMenuKey(vehicleKey).AllowableLoadViscosity())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        if (keyValuePairt.Key.Equals("SPEED_LIMITER") && !vehicleDb.GetByMenuKey(vehicleKey).SpeedLimiterOnBoard() )
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        if (keyValuePairt.Key.Equals("CRUISE_SPEED") && !vehicleDb.GetByMenuKey(vehicleKey).CruiseSpeedOnBoard())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        if (keyValuePairt.Key.Equals("PARKING_SENSOR") && !vehicleDb.GetByMenuKey(vehicleKey).ParkingSensorOnBoard())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        if (keyValuePairt.Key.Equals("CHAINS") && !vehicleDb.GetByMenuKey(vehicleKey).HasChainsAvailable())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }
                        
                        if(keyValuePairt.Key.Equals("ABS") && !vehicleDb.GetByMenuKey(vehicleKey).ABS())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }
                        
                        if(keyValuePairt.Key.Equals("ASR") && !vehicleDb.GetByMenuKey(vehicleKey).ASR())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }
                        
                        if(keyValuePairt.Key.Equals("ESP") && !vehicleDb.GetByMenuKey(vehicleKey).ESP())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }
                        
                        if(keyValuePairt.Key.Equals("INCLINOMETER") && !vehicleDb.GetByMenuKey(vehicleKey).Inclinometer())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }
                        
                        if(keyValuePairt.Key.Equals("BRAKE_ASSISTANT") && !vehicleDb.GetByMenuKey(vehicleKey).BrakeAssistantDevice())
                        {
                            paramElement.SetActive(false);
                            continue;
                        }

                        if (keyValuePairt.Key.Equals("LOADABLE_VEHICLE"))
                        {
                            // With ?. a null list compares as false, so the row stays visible;
                            // only a list with 0 items hides it. The same applies to the dumper
                            // list below.
                            if (vehicleDb.GetByMenuKey(vehicleKey).LoadableVehicleList()?.Count < 1)
                            {
                                paramElement.SetActive(false);
                                continue;
                            }
                        }
                        
                        if (keyValuePairt.Key.Equals("DUMPER_LOAD_POSITION"))
                        {
                            if (vehicleDb.GetByMenuKey(vehicleKey).DumperLoadPositionTypeList()?.Count < 1)
                            {
                                paramElement.SetActive(false);
                                continue;
                            }
                        }

                        paramElementData.m_Title.text = localization.Get(exerciseParam.Title);
                        if(exerciseParam.GetValue(keyValuePairt.Value) != null)
                        {
                            paramElementData.SetParamValue(localization.Get(exerciseParam.GetValue(keyValuePairt.Value).ShowValueAs));
                        }
                        else
                        {
                            paramElementData.SetParamValue("-");
                        }
                            
                    }
                }
            }

            // Recomputes both grids' layout right after the rows are added.
            ScenaryAmbientDescriptor.gridScenaryParameters.SetLayoutHorizontal();
            ScenaryAmbientDescriptor.gridScenaryParameters.SetLayoutVertical();
            ScenaryAmbientDescriptor.gridVehicleParameters.SetLayoutHorizontal();
            ScenaryAmbientDescriptor.gridVehicleParameters.SetLayoutVertical();

            // Asks Unity to unload assets that are no longer referenced, then runs a managed
            // garbage collection.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        /// <summary>
        /// The accept button wins over the cancel button. With neither assigned, the component's
        /// own GameObject is returned, so the event system is always given an object.
        /// </summary>
        public GameObject firtSelectedObject
        {
            get
            {
                if (ScenaryAmbientDescriptor.acceptButton != null) 
                {
                    return ScenaryAmbientDescriptor.acceptButton;
                }
                if (ScenaryAmbientDescriptor.cancelButton != null) 
                {
                    return ScenaryAmbientDescriptor.cancelButton;
                }
                return gameObject;
            }
        }
    }
}
