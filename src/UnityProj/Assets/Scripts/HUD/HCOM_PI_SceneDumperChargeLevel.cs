/*
 * Shows five charge-level buttons for the scene's dumpers and keeps exactly one of them visually
 * active. CheckCategoryAvailability sets Available from the scenario configuration.
 * InitializeComponent highlights the button that matches the exercise's dumper-charge parameter.
 * ShowComponent hooks each button's HCOM_PI_Value click event to OnClickPIButton, which moves the
 * highlight to the clicked button. OnDisable removes those handlers. When Available is false,
 * every step after the base calls is skipped.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using System.Linq;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_SceneDumperChargeLevel : InstructorHComponent
    {

        /// <summary>
        /// Set by InitializeComponent. It supplies the five buttons that the other methods read, so
        /// InitializeComponent must run before ShowComponent or OnDisable.
        /// </summary>
        private HDES_PI_SceneDumperChargeLevel chargeLevelDescriptor;
        [Inject]
        private IContextService _contextService;
        [Inject]
        private IVehicleService _vehicleService;
        [Inject]
        private IConfiguration _configutation;

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            // When the category is unavailable, no handlers are attached. OnDisable makes the same
            // check, so it does not try to detach handlers that were never added.
            if (!Available)
                return;

            // Register events
            chargeLevelDescriptor.Charge00Button.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargeLevelDescriptor.Charge25Button.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargeLevelDescriptor.Charge50Button.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargeLevelDescriptor.Charge75Button.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargeLevelDescriptor.Charge100Button.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
        }

        /// <summary>
        /// Reads SCENE_DUMPERS_WEIGHT_CHARGE from the modified exercise parameters and matches it
        /// against 0, .25, .5, .75 and 1 with exact float equality. For example, "0.5" parses to
        /// 0.5f and equals .5f, so Charge50 is lit and the other four are turned off. A value such
        /// as "0.3" matches no branch and leaves all five buttons as they were. If the key is
        /// absent, nothing changes either.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            this.chargeLevelDescriptor = (HDES_PI_SceneDumperChargeLevel)descriptor;

            if (!Available)
                return;

            string dumperCharge = string.Empty;
            if (_contextService.ModifiedExerciseParameteres
                .TryGetValue("SCENE_DUMPERS_WEIGHT_CHARGE", out dumperCharge))
            {
                if (float.Parse(dumperCharge) == 0)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (float.Parse(dumperCharge) == .25f)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (float.Parse(dumperCharge) == .5f)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (float.Parse(dumperCharge) == .75f)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (float.Parse(dumperCharge) == 1)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, true);
                }
            }
        }

        /// <summary>
        /// Compares the clicked Selectable by reference with each descriptor button and lights only
        /// that one. This changes visuals only; no value is sent from here. A null, or a Selectable
        /// that is none of the five, changes nothing.
        /// </summary>
        private void OnClickPIButton(Selectable obj)
        {
            if (obj != null)
            {
                if(obj == chargeLevelDescriptor.Charge00Button)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                
                else if(obj == chargeLevelDescriptor.Charge25Button)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                
                else if (obj == chargeLevelDescriptor.Charge50Button)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }

                else if (obj == chargeLevelDescriptor.Charge75Button)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }

                else if (obj == chargeLevelDescriptor.Charge100Button)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, true);
                }
            }

        }

        /// <summary>
        /// Looks up the exercise's SCENARIO value among the configured SCENARIO values. The scene
        /// must be present there, because First throws when no element matches.
        /// </summary>
        protected override void CheckCategoryAvailability()
        {
            string scene = string.Empty;
            if (_contextService.OriginalExerciseParameteres
                .TryGetValue("SCENARIO", out scene))
            {
                ExerciseParamValue sceneConfig = _configutation.OriginalSimParametersDB.GetParamByID("SCENARIO").Values
                .First(x => x.Value.Equals(scene));

                // The category is available only when the matching scenario's HasLoadableDumpers
                // string is exactly "1". When the exercise has no SCENARIO parameter, Available is
                // left unchanged.
                Available = ObjectUtil.IsNotNull(sceneConfig) && (sceneConfig.HasLoadableDumpers.Equals("1"));
            }
        }

        /// <summary>
        /// Detaches the same five handlers that ShowComponent attached, keeping each show/disable
        /// cycle balanced so clicks do not invoke OnClickPIButton more than once.
        /// </summary>
        private void OnDisable()
        {
            if (!Available)
                return;

            // UnRegister events
            chargeLevelDescriptor.Charge00Button.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargeLevelDescriptor.Charge25Button.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargeLevelDescriptor.Charge50Button.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargeLevelDescriptor.Charge75Button.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargeLevelDescriptor.Charge100Button.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
        }

    }
}
