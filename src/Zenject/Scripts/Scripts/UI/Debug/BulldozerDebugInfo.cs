/*
 * Bulldozer debug HUD that combines three components from the great-grandparent: a rabbit/turtle
 * mode source, the dozer drive train for throttle, and the XE gearbox for lever, gear and ratios.
 * Start only resolves them. Update rewrites six texts every frame, giving gear values and throttle
 * to one decimal.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;

namespace Mock
{
    public class BulldozerDebugInfo : MonoBehaviour
    {
        [SerializeField]
        private Text textLever;
        [SerializeField]
        private Text textCurrentGear;
        [SerializeField]
        private Text textGearRatio;
        [SerializeField]
        private Text textDesiredRatio;
        [SerializeField]
        private Text textRabbitTurtle;
        [SerializeField]
        private Text throttle;

        private IRabbitTurtleComponent rabbitTurtle;
        private DozerDriveTrain driveTrain;
        private XEGearBox gearBox;

        // Start is called before the first frame update
        void Start()
        {
            // No lookup is checked, here or in Update, so all three components are required on the
            // vehicle root.
            rabbitTurtle = transform.parent.parent.parent.GetComponent<IRabbitTurtleComponent>();
            driveTrain = transform.parent.parent.parent.GetComponent<DozerDriveTrain>();
            gearBox = transform.parent.parent.parent.GetComponent<XEGearBox>();
        }

        // Update is called once per frame
        void Update()
        {
            textRabbitTurtle.text = rabbitTurtle.IsRabbitModeActive ? "Rabbit" : "Turtle";
            textLever.text = "Lever: " + gearBox.leverGear.ToString();
            textCurrentGear.text = "CurrentGear: " + gearBox.XEGear.ToString("F1");
            // Throttle comes from the drive train, not the gearbox, e.g. 0.46 shows as 0.5.
            throttle.text = "Throttle: " + driveTrain.NormalizedThrotle.ToString("F1");
            textGearRatio.text = "CurrentGR: " + gearBox.currentGearRatio.ToString("F1");
            textDesiredRatio.text = "DesireGR: " + gearBox.desiredGearRatio.ToString("F1");
        }
    }
}
