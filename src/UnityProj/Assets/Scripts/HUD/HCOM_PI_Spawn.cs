/*
 * Drives the instructor's spawn-point panel. InitializeComponent shows only the spawn buttons that
 * the scenario defines and selects the exercise's starting spawn point. ShowComponent hides the
 * optional categories that configuration turns off, and hooks every spawn button's click event
 * plus the network error event. Clicks are recorded in a two-entry history. When the network
 * reports a SPAWN error, RestorePreviousState uses that history to turn the earlier toggle back
 * on. OnDisable detaches everything that ShowComponent attached.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_Spawn : InstructorHComponent
    {
        [Inject]
        private IContextService _contextService;
        [Inject]
        private INetworkMessageService networkMessageService;
        [Inject]
        private IConfiguration _configuration;
        private HDES_PI_Spawn spawnDescriptor;
        /// <summary>
        /// Click history holding at most two entries: the previous selection first and the newest
        /// last. For example, clicking A, B and then C gives [A], then [A,B], then [B,C].
        /// </summary>
        private LinkedList<Selectable> selectables = new LinkedList<Selectable>();

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            // A category object is hidden only when its feature is off and the descriptor actually
            // provides the category.
            if (!IsInstructorPositioningAvailable() && spawnDescriptor.InstructorPositionCategory != null)
            {
                spawnDescriptor.InstructorPositionCategory.gameObject.SetActive(false);
            }

            if (!IsInstructorSpawnOnDemandAvailable() && spawnDescriptor.InstructorSpawnOnDemandCategory != null)
            {
                spawnDescriptor.InstructorSpawnOnDemandCategory.gameObject.SetActive(false);
            }

            // Register events
            foreach (Selectable spawn in spawnDescriptor.SpawnButtons)
            {
                // A button with an HCOM_PI_SpawnValue uses its event. Otherwise the button must
                // carry an HCOM_PI_Value, or GetComponent returns null and the subscription
                // throws.
                if(ObjectUtil.IsNotNull(spawn.GetComponent<HCOM_PI_SpawnValue>()))
                    spawn.GetComponent<HCOM_PI_SpawnValue>().OnClickPISelectable += OnClickPISelectable;
                else
                    spawn.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPISelectable;
            }
            if (ObjectUtil.IsNotNull(spawnDescriptor.SpawnFrontSelectable))
            {
                spawnDescriptor.SpawnFrontSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPISelectable;
            }
            if (ObjectUtil.IsNotNull(spawnDescriptor.SpawnBackSelectable))
            {
                spawnDescriptor.SpawnBackSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPISelectable;
            }
            if (ObjectUtil.IsNotNull(spawnDescriptor.Spawn10ForwardSelectable))
            {
                // The step-forward and step-backward buttons go to OnClickResetPISelectable, which
                // updates the history in the same way as OnClickPISelectable.
                spawnDescriptor.Spawn10ForwardSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickResetPISelectable;
            }
            if (ObjectUtil.IsNotNull(spawnDescriptor.Spawn10BackwardSelectable))
            {
                spawnDescriptor.Spawn10BackwardSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickResetPISelectable;
            }

            networkMessageService.onNetError += OnNetError;
        }

        /// <summary>
        /// SPAWN_POINT is 1-based, so "3" selects SpawnButtons[2]. Availability is checked first,
        /// so the selected button's parent has already been activated or hidden.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            this.spawnDescriptor = (HDES_PI_Spawn)descriptor;

            CheckItemsAvailability();

            string spawnIndex = string.Empty;

            if (_contextService.OriginalExerciseParameteres
                .TryGetValue("SPAWN_POINT", out spawnIndex))
            {
                spawnDescriptor.SpawnButtons[int.Parse(spawnIndex) - 1].GetComponent<Toggle>().isOn = true;
            }
        }

        private void OnNetError(NetError obj)
        {
            if (obj == NetError.SPAWN && selectables.Count > 0)
            {
                RestorePreviousState();
            }
        }

        /// <summary>
        /// With history [B,C], selected is B: C is removed and B's toggle is set back on. With a
        /// single entry [A], first and last are the same, so nothing is removed and A is simply
        /// re-set.
        /// </summary>
        private void RestorePreviousState()
        {
            Selectable selected = selectables.First();

            if (ObjectUtil.IsNotNull(selectables.Last()) && selected != selectables.Last())
                selectables.RemoveLast();

            if (selected.GetComponent<Toggle>())
            {
                selected.GetComponent<Toggle>().isOn = true;
            }
        }

        /// <summary>
        /// Trims the history to one entry before appending, which keeps the count at two or fewer.
        /// A Selectable without a Toggle is still recorded but nothing is switched on.
        /// </summary>
        private void OnClickPISelectable(Selectable obj)
        {
            if (obj != null)
            {
                if (selectables.Count > 1)
                    selectables.RemoveFirst();

                selectables.AddLast(obj);

                if (obj.GetComponent<Toggle>())
                {
                    obj.GetComponent<Toggle>().isOn = true;
                }
            }
        }

        private void OnClickResetPISelectable(Selectable obj)
        {
            if (obj != null)
            {
                if (selectables.Count > 1)
                    selectables.RemoveFirst();

                selectables.AddLast(obj);

                if (obj.GetComponent<Toggle>())
                {
                    obj.GetComponent<Toggle>().isOn = true;
                }
            }
        }

        /// <summary>
        /// Collects the SPAWN_POINT values whose Reference is the current scenario and activates
        /// the parent of button i only if one of them parses to i + 1. For example, values "1" and
        /// "3" show the first and third buttons and hide the rest. Without a SCENARIO parameter,
        /// visibility is left untouched.
        /// </summary>
        private void CheckItemsAvailability()
        {
            string scene = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
            {
                List<ExerciseParamValue> spawnpointConfig = _configuration.OriginalSimParametersDB.GetParamByID("SPAWN_POINT")
                    .Values.ToList().FindAll(x => x.Reference.Equals(scene));

                for (int i = 0; i < spawnDescriptor.SpawnButtons.Count; i++)
                {
                    spawnDescriptor.SpawnButtons[i].transform.parent.gameObject.SetActive(spawnpointConfig.Any(x => int.Parse(x.Value) == (i + 1)));
                }
            }
        }

        /// <summary>
        /// Returns whatever the configuration lookup writes into availability for this key.
        /// </summary>
        private bool IsInstructorPositioningAvailable()
        {
            bool availability;

            _configuration
                .TryGetValue(@"Product_Instructor_Positioning_Available", out availability);

            return availability;
        }

        private bool IsInstructorSpawnOnDemandAvailable()
        {
            bool availability;

            _configuration
                .TryGetValue(@"Product_Instructor_Spawn_On_Demand", out availability);

            return availability;
        }

        /// <summary>
        /// Mirrors ShowComponent, choosing the same component type for each button so that the
        /// handler is removed from the same event it was added to.
        /// </summary>
        private void OnDisable()
        {
            // UnRegister events
            foreach (Selectable spawn in spawnDescriptor.SpawnButtons)
            {
                if (ObjectUtil.IsNotNull(spawn.GetComponent<HCOM_PI_SpawnValue>()))
                    spawn.GetComponent<HCOM_PI_SpawnValue>().OnClickPISelectable -= OnClickPISelectable;
                else
                    spawn.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPISelectable;
            }
            if (ObjectUtil.IsNotNull(spawnDescriptor.SpawnFrontSelectable))
            {
                spawnDescriptor.SpawnFrontSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPISelectable;
            }
            if (ObjectUtil.IsNotNull(spawnDescriptor.SpawnBackSelectable))
            {
                spawnDescriptor.SpawnBackSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPISelectable;
            }
            if (ObjectUtil.IsNotNull(spawnDescriptor.Spawn10ForwardSelectable))
            {
                spawnDescriptor.Spawn10ForwardSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickResetPISelectable;
            }
            if (ObjectUtil.IsNotNull(spawnDescriptor.Spawn10BackwardSelectable))
            {
                spawnDescriptor.Spawn10BackwardSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickResetPISelectable;
            }

            // The network service is checked before unsubscribing, unlike the descriptor objects
            // above.
            if (ObjectUtil.IsNotNull(networkMessageService))
            {
                networkMessageService.onNetError -= OnNetError;
            }
        }

    }
}
