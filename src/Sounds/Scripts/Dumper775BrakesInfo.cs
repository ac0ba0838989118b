/*
 * Brake and retarder HUD for the dumper. Start finds the brakes component on the
 * great-grandparent. Update gathers about twenty values from it and its drive train each frame and
 * hands them to UpdateValues, which writes texts and sliders. UpdateValues is public and takes
 * everything as parameters, so any caller can drive the panel with its own values. Grey marks an
 * inactive ARC, front brakes that are off, or an engine brake of zero or less.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Mock
{
    /// <summary>
    /// Muestra informacion de actualizacion de los frenos en el hud (version AGX)
    /// </summary>
    public class Dumper775BrakesInfo : MonoBehaviour
    {
        [SerializeField]
        private Text textARCTitle;
        [SerializeField]
        private Text textSpeed, textRPM, textLoadFactor, textEngineBrake;

        [SerializeField]
        private Text textBrakePedal, textARC, textFrontBrakesOn, textManualRet, textRetarder, textDesireBrake;

        [SerializeField]
        private Text textHeating, textCooling, textTemp, textInclination, textEffectiveness;

        [SerializeField]
        private Slider sliderBrakePedal, sliderARC, sliderManualRet, sliderRetarder, sliderDesireBrake;

        [SerializeField]
        private Slider sliderHeating, sliderCooling, sliderTemp, sliderInclination, sliderEffectiveness;

        private VehicleDynamics.AGX.DumperBrakes dumperBrakes;

        // Start is called before the first frame update
        void Start()
        {
            dumperBrakes = transform.parent.parent.parent.GetComponent<VehicleDynamics.AGX.DumperBrakes>();
            if (dumperBrakes)
                print("Initialized DumperBrakesInfo");
            else
                print("DumperBrakesInfo: DumperBrakes not found!");
        }

        void Update()
        {
            // Unity's overloaded null check also treats a destroyed component as null. The
            // argument order must match UpdateValues exactly: many neighbouring parameters are
            // floats, so a swap still compiles.
            if (dumperBrakes != null)
                UpdateValues(dumperBrakes.dumperDriveTrain.GetCurrentSpeed(), dumperBrakes.dumperDriveTrain.Rpm(), dumperBrakes.GetBrakeEngineForce(), dumperBrakes.brakePedalInput,
                        dumperBrakes.AutoRetarderMode, dumperBrakes.ARCValue, dumperBrakes.manualRetarder, dumperBrakes.finalRetarder, dumperBrakes.desireBrake,
                        dumperBrakes.heatingValue, dumperBrakes.coolingValue, dumperBrakes.brakesOilTemperature, dumperBrakes.pitchAngle, dumperBrakes.inclinationPercent,
                        dumperBrakes.pitchAngleSin, dumperBrakes.Effectiveness, dumperBrakes.GetWheelRPM(), dumperBrakes.GetHeatingCoef(), dumperBrakes.GetRPMCoolFactor(), dumperBrakes.GetLoadFactor(), dumperBrakes.FrontBrakesOn);
        }


        /// <summary>
        /// Each slider receives the raw value and clamps it to its own configured range, while the
        /// texts show rounded copies.
        /// </summary>
        public void UpdateValues(float speed, float RPM, float engineBrake, float brakePedal, 
                                    bool ARCActive, float ARC, float manualRet, float retarder, float desireBrake,
                                    float heating, float cooling, float temp, float inclination, float inclinationPercent, 
                                    float sinInclination,
                                    float effectiveness, float wheelRPM, float heatingCoe, float coolRPMFactor, float loadFactor, bool fronBrakesOn)
        {
            textSpeed.text = speed.ToString("F2");
            textRPM.text = RPM.ToString("F2") + " (wheelRPMs " + wheelRPM.ToString("F2") + ")";
            textEngineBrake.text = engineBrake.ToString("F2");
            textLoadFactor.text = loadFactor.ToString("F2");
            textBrakePedal.text = brakePedal.ToString("F2");
            sliderBrakePedal.value = brakePedal;

            // When ARC is inactive, only the title is greyed. The ARC text and slider keep the
            // last value written while it was active.
            if (ARCActive)
            {
                textARCTitle.color = Color.white;
                textARC.text = ARC.ToString("F2");
                sliderARC.value = ARC;
            }
            else
            {
                textARCTitle.color = Color.grey;
            }

            if (fronBrakesOn)
            {
                textFrontBrakesOn.color = Color.green;
                textFrontBrakesOn.text = "On";
            }
            else
            {
                textFrontBrakesOn.color = Color.grey;
                textFrontBrakesOn.text = "Off";
            }

            // The engine brake text turns white only for a positive force; zero or negative shows
            // grey.
            if (engineBrake > 0f)
                textEngineBrake.color = Color.white;
            else
                textEngineBrake.color = Color.grey;

            textManualRet.text = manualRet.ToString("F2");
            sliderManualRet.value = manualRet;

            textRetarder.text = retarder.ToString("F2");
            sliderRetarder.value = retarder;

            textDesireBrake.text = desireBrake.ToString("F2");
            sliderDesireBrake.value = desireBrake;

            // Five decimals keep small heating values readable, e.g. 0.000123 shows as 0.00012
            // where F2 would give 0.00. A second line adds the heating coefficient K.
            textHeating.text = heating.ToString("F5") + "\nK= " + heatingCoe.ToString("F2");
            sliderHeating.value = heating;

            // Cooling uses the same layout, with the RPM cooling factor on its second line.
            textCooling.text = cooling.ToString("F5") + "\nRPMf = " + coolRPMFactor.ToString("F2");
            sliderCooling.value = cooling;

            textTemp.text = temp.ToString("F2");
            sliderTemp.value = temp;

            // Angle in degrees over the percent grade, e.g. 5.7134 and 10.04 render as 5.71º and
            // 10.0%. The slider follows the angle.
            textInclination.text = inclination.ToString("F2") + "º\n" + inclinationPercent.ToString("F1") + "%";
            sliderInclination.value = inclination;

            textEffectiveness.text = effectiveness.ToString("F2");
            sliderEffectiveness.value = effectiveness;
        }
    }
}
