/*
 * Fills the forklift info panel from the data bus: loaded mass, count of cargos moved, lift height
 * and a turtle-mode speed mask. Engine-running changes show or hide all gauge elements together.
 * The speed and lifter icons and the bound sprites also require the ignition not to be Off. Once
 * the vehicle is ready, GetVehicleInfo caches its maximum speed and lifter.
 */
using VehicleDynamics;
using UnityEngine.UI;
using TellaDor.Services;

namespace TellaDor.HUD
{

    public class HCOM_JungLSP_ForkInfo : GenericPanelHandler
    {
        /// <summary>
        /// Starts Off, so icons and bound sprites stay hidden until an IgnitionKey change arrives.
        /// </summary>
        private IgnitionState _keyState = IgnitionState.Off;
        private bool _isEngineRunning;
        private HDES_JungLSP_ForkInfo _descForkInfo;
        private int _failuresActive;
        private float _vehicleMaxSpeed;
        private ILifter _lifter;



        private void GetVehicleInfo()
        {
            var staticInfo = hpq.MainVehicle.GetComponentInVehicle<IStaticInfo>();
            _vehicleMaxSpeed = staticInfo.MaxSpeed;
            _lifter = hpq.MainVehicle.GetComponentInVehicle<ILifter>();

        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descForkInfo = GetComponent<HDES_JungLSP_ForkInfo>();

            base.InitializeComponent(screen, descriptor);

            hpq.SubscribeVehicleReady(GetVehicleInfo);
        }

        protected override void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.TurtleMode, HandleSpeed);
            databus.SubscribeOnWriteValue(DataBusKey.Lift, HandleLift);
            databus.SubscribeOnChangeValue(DataBusKey.MassLoaded, HandleMass);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.SubscribeOnChangeValue(DataBusKey.CargosMoved, SetCargos);
        }


        private void SetCargos(DataBusObject obj)
        {
            // The CargosMoved value is shown as text unchanged.
            _descForkInfo.SuccessfullLoadsText.text = obj.Value.ToString();
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.TurtleMode, HandleSpeed);
            databus.UnsubscribeOnWriteValue(DataBusKey.Lift, HandleLift);
            databus.UnsubscribeOnChangeValue(DataBusKey.MassLoaded, HandleMass);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.UnsubscribeOnChangeValue(DataBusKey.CargosMoved, SetCargos);
        }

        private void HandleMass(DataBusObject obj)
        {
            _descForkInfo.MassText.text = obj.Value.ToString();
        }

        private void HandleSpeed(DataBusObject obj)
        {
            var value = (bool)obj.Value;
            // Turtle mode fills the speed mask to 0.6; otherwise the mask is emptied.
            _descForkInfo.SpeedMask.fillAmount = value ? 0.6f : 0;
        }

        private void HandleLift(DataBusObject obj)
        {
            // The bus value is scaled by 1000 before comparison and display. For example, 0.25
            // becomes 250 and is shown if MinHeightShowed is at most 250; otherwise the text reads
            // "--". Float ToString may show decimals such as 253.4.
            var liftValue = (float)obj.Value *1000f;

            _descForkInfo.LiftText.text = (liftValue) >= _descForkInfo.MinHeightShowed ? liftValue.ToString() : "--"; 
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            DisplayIndicators(false);
        }


        private void HandleIgnition(DataBusObject dataBusObject)
        {
            int ignitionValue = (int)dataBusObject.Value;
            _keyState = (IgnitionState)ignitionValue;
        }

        /// <summary>
        /// Gauge elements follow only the engine state and ignore the ignition, unlike the icons in
        /// DisplayIndicators.
        /// </summary>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            SetActive(_descForkInfo.SpeedIcon, _isEngineRunning);
            SetActive(_descForkInfo.LifterIcon, _isEngineRunning);
            SetActive(_descForkInfo.SpeedMask, _isEngineRunning);
            SetActive(_descForkInfo.LifterMask, _isEngineRunning);
            SetActive(_descForkInfo.SpeedBar, _isEngineRunning);
            SetActive(_descForkInfo.LifterBar, _isEngineRunning);
            SetActive(_descForkInfo.MassMask, _isEngineRunning);
            SetActive(_descForkInfo.MilimetersMask, _isEngineRunning);
            SetActive(_descForkInfo.LiftText, _isEngineRunning);
            SetActive(_descForkInfo.MassText, _isEngineRunning);

        }

        /// <summary>
        /// Icons show only when state is true and the key is not Off; SetInitialValues calls this
        /// with false to hide them.
        /// </summary>
        private void DisplayIndicators(bool state)
        {
            var enableIcons = state && _keyState != IgnitionState.Off;
            SetActive(_descForkInfo.SpeedIcon, enableIcons);
            SetActive(_descForkInfo.LifterIcon, enableIcons);
        }

        /// <summary>
        /// The ignition is checked only when a bound value changes, so a later ignition change does
        /// not update sprites already shown.
        /// </summary>
        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            foreach (var id in sprites[dataBusObject.Id])
            {
                var visualState = (bool)dataBusObject.Value && _keyState != IgnitionState.Off;
                SetActive(id, visualState);
            }
        }
    }
}
