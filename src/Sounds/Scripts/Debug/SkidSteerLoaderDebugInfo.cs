/*
 * Skid steer loader readout. Start fetches a rabbit/turtle component by interface and the skid
 * steer drive train from the great-grandparent. Update shows the speed mode and the normalized
 * throttle to one decimal.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
namespace Mock
{
    public class SkidSteerLoaderDebugInfo : MonoBehaviour
    {

        [SerializeField] private Text textRabbitTurtle;
        [SerializeField] private Text textThrottle;
       
        private IRabbitTurtleComponent rabbitTurtle;
        private SkidSteerLoaderDriveTrain driveTrainController;

        // Start is called before the first frame update
        void Start()
        {
            // GetComponent with an interface type returns a component on that object that
            // implements it.
            rabbitTurtle = transform.parent.parent.parent.GetComponent<IRabbitTurtleComponent>();
            driveTrainController = transform.parent.parent.parent.GetComponent<SkidSteerLoaderDriveTrain>();
        }

        // Update is called once per frame
        void Update()
        {
            textRabbitTurtle.text = rabbitTurtle.IsRabbitModeActive ? "Rabbit" : "Turtle";
            textThrottle.text = "Throttle: " + driveTrainController.NormalizedThrotle.ToString("F1");
        }
    }
}
