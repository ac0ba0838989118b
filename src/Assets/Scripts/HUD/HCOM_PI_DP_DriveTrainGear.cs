/*
 * Shows the drivetrain gear by lighting one of the descriptor's gear images according to the
 * AutomaticGear telemetry value, and prints the preselected and manual gear numbers as text. Each
 * frame, Update calls CheckValues, which writes to the screen only when a value differs from the
 * last one stored. ApplyOnPanel shows or hides every image registered for a telemetry id,
 * depending on the value converted to a bool.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    /// <summary>
    /// Component for displaying gears
    /// </summary>
    public class HCOM_PI_DP_DriveTrainGear : GenericPanelHandlerPI
    {
        private HDES_PI_DP_DriveTrainGear _descriptor;

        /// <summary>
        /// -10 marks no reading yet, so the first gear and program values are always drawn.
        /// </summary>
        private float gearValue = -10;
        private float programValue = -10;
        /// <summary>
        /// Last manual gear shown; it starts at 0, so a first reading of 0 leaves the text
        /// unchanged. Inside CheckValues a local of the same name hides it, hence this.gearText
        /// there.
        /// </summary>
        private float gearText;

        /// <summary>
        /// <see cref="GenericPanelHandlerPI"/>
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DP_DriveTrainGear) descriptor;
           
            base.InitializeComponent(screen, descriptor);
            Initialized = true;

        }

        /// <summary>
        /// <see cref="GenericPanelHandlerPI.Update"/>
        /// </summary>
        protected override void Update() 
        {
            // Each frame, only CheckValues runs.
            CheckValues();
        }

        /// <summary>
        /// <see cref="GenericPanelHandlerPI.ApplyOnPanel"/>
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value) 
        {
            // The value is converted to a bool before the lookup; ids with no registered images
            // are ignored.
            var visible = (bool) ParseDataToT(value, typeof(bool));

            if (!sprites.ContainsKey(id))
            {
                return;
            }
            foreach (var image in sprites[id])
            {
                SetActive(image, visible);
            }
        }

        /// <summary>
        /// Check and update the gear of the vehicle every frame
        /// </summary>
        private void CheckValues()
        {
            if (_telemetryService.TryGetValue(TelemetryId.AutomaticGear, out var gearNum))
            {

                // Each case hides all gear images and then shows one, so exactly one stays lit.
                // The order is not sequential: 1 lights index 5, 2 index 4, 3 index 3, 4 index 2,
                // 5 index 0 and 6 index 1, so gearImages needs at least six entries. Other values
                // change no image but are still stored.
                if(gearValue != gearNum)
                {
                    switch (gearNum)
                        {
                        case 1:
                            foreach (var image in this._descriptor.gearImages)
                            {
                                this.SetActive(image, false);
                            }
                            this.SetActive(this._descriptor.gearImages[5], true);
                            break;
                        case 2:
                            foreach (var image in this._descriptor.gearImages)
                            {
                                this.SetActive(image, false);
                            }
                            this.SetActive(this._descriptor.gearImages[4], true);
                            break;
                        case 3:
                            foreach (var image in this._descriptor.gearImages)
                            {
                                this.SetActive(image, false);
                            }
                            this.SetActive(this._descriptor.gearImages[3], true);
                            break;
                        case 4:
                            foreach (var image in this._descriptor.gearImages)
                            {
                                this.SetActive(image, false);
                            }
                            this.SetActive(this._descriptor.gearImages[2], true);
                            break;
                       case 5:
                            foreach (var image in this._descriptor.gearImages)
                            {
                                this.SetActive(image, false);
                            }
                            this.SetActive(this._descriptor.gearImages[0], true);
                            break;
                        case 6:
                            foreach (var image in this._descriptor.gearImages)
                            {
                                this.SetActive(image, false);
                            }
                            this.SetActive(this._descriptor.gearImages[1], true);
                            break;
                        }
                    gearValue = gearNum;
                } 
                
            }
            /// preselected gear
            if (_telemetryService.TryGetValue(TelemetryId.PreselectedGear, out var programNum))
            {
                if (this._descriptor.programText != null)
                {
                    if (programNum != programValue)
                    {
                        programValue = programNum;
                        this._descriptor.programText.text = programValue.ToString("F0");
                    }
                }
            }

            /// manual gear
            if (_telemetryService.TryGetValue(TelemetryId.ManualGear, out var gearText))
            {
                if (this._descriptor.gearText != null)
                {
                    // Compares the local reading with the stored field of the same name.
                    if (gearText != this.gearText)
                    {
                        this.gearText = gearText;
                        this._descriptor.gearText.text = this.gearText.ToString("F0");
                    }
                }
            }




        }


    }
}
