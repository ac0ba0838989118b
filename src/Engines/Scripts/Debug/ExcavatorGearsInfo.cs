/*
 * Mirrors the excavator gearbox on the debug HUD each frame. Start fetches the gearbox from the
 * great-grandparent. Update writes the turtle/rabbit mode, the gear wheel value as text and on a
 * slider, and the gear ratio.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;

namespace Mock
{
    public class ExcavatorGearsInfo : MonoBehaviour
    {
        [SerializeField]
        private Text textMode;
        [SerializeField]
        private Text textWheelGear;
        [SerializeField]
        private Text textGearRatio;

        [SerializeField]
        private Slider sliderWheelGear;

        private ExcavatorGearBox excavatorGearBox;
       
        // Start is called before the first frame update
        void Start()
        {
            excavatorGearBox = transform.parent.parent.parent.GetComponent<ExcavatorGearBox>();

            if (excavatorGearBox)
                print("Initialized ExcavatorGearsInfo");
            else
                print("ExcavatorGearsInfo: ExcavatorGearBox not found!");
        }

        // Update is called once per frame
        void Update()
        {
            if (excavatorGearBox)
            {        
                // A false IsTurtleModeActive is shown as Rabbit; only these two labels exist.
                textMode.text = "Mode: " + (excavatorGearBox.IsTurtleModeActive() ? "Turtle" : "Rabbit");
                textWheelGear.text = excavatorGearBox.gearWheelValue.ToString("F0");
                textGearRatio.text = "GearRatio: " + excavatorGearBox.gearRatio.ToString("F0");
                // The slider gets the unrounded wheel value while the text above shows it rounded
                // by F0. So 2.6 reads as 3 but the slider sits at 2.6, clamped to the slider's own
                // range.
                sliderWheelGear.value = excavatorGearBox.gearWheelValue;
            }            
        }
    }
}
