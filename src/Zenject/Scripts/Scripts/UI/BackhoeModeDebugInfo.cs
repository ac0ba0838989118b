/*
 * Backhoe mode readout. Start takes a rabbit/turtle component and the excavator controller from
 * the great-grandparent. Update labels the speed mode and the control pattern: ISO when IsoSaeMode
 * is true, SAE otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.AGX;

namespace Mock
{
    public class BackhoeModeDebugInfo : MonoBehaviour
    {
        [SerializeField]
        private Text textRabbitTurtle;
        [SerializeField]
        private Text textIsoSae;

        private IRabbitTurtleComponent rabbitTurtle;
        private ExcavatorController excavatorController;

        // Start is called before the first frame update
        void Start()
        {
            rabbitTurtle = transform.parent.parent.parent.GetComponent<IRabbitTurtleComponent>();
            excavatorController = transform.parent.parent.parent.GetComponent<ExcavatorController>();
        }

        // Update is called once per frame
        void Update()
        {
            // Both components are read here without null checks, so both are required on the
            // vehicle root.
            textRabbitTurtle.text = rabbitTurtle.IsRabbitModeActive ? "Rabbit" : "Turtle";
            textIsoSae.text = excavatorController.IsoSaeMode ? "ISO" : "SAE";
        }
    }
}
