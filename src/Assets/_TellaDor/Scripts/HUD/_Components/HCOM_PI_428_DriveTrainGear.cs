/*
 * Shows the transmission state on a HUD panel: one of three gear images from AutomaticGear, a
 * direction letter and manual gear number while the key is on, and a parking image tied to
 * HandBrake. Update calls CheckValues every frame without waiting for Initialized. Each reading is
 * compared with a cached float, and the -10 starting values make the first reading count as a
 * change. ApplyOnPanel drives the parking image through the sprite dictionary that InitDict fills.
 */
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD {
    public class HCOM_PI_428_DriveTrainGear : GenericPanelHandlerPI {
        private HDES_PI_428_DriveTrainGear _descriptor;
        private float gearValue = -10;
        private float manualGearValue = -10;
        private float autoGearValue = -10;
        private float parkingValue = -10;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
            _descriptor = (HDES_PI_428_DriveTrainGear) descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void Update() {
            CheckValues();
        }

        /// <summary>
        /// Registers the parking image under HandBrake only when one is assigned; otherwise
        /// ApplyOnPanel finds nothing to toggle.
        /// </summary>
        protected override void InitDict() {
            if(_descriptor.parkingImage != null) AddSprite(TelemetryId.HandBrake, _descriptor.parkingImage);
        }

        /// <summary>
        /// Turns the reading into a bool through ParseDataToT, then shows or hides every image
        /// registered for that id; unregistered ids are ignored.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value) {
            var data = (bool) ParseDataToT(value, typeof(bool));
            if (!sprites.ContainsKey(id)) return;
            foreach (var image in sprites[id]) {
                SetActive(image, data);
            }
        }

        private void CheckValues() {
            if (_telemetryService.TryGetValue(TelemetryId.AutomaticGear, out var value)
                && _descriptor.gearImages.Length != 0) {
                if (!gearValue.Equals(value)) {
                    gearValue = value;
                    // After hiding all images, readings 2, 3 and 4 show gearImages index 2, 1 and
                    // 0, so the array needs at least three entries. Other values are cached but
                    // leave the images as they were.
                    switch (value) {
                        case 2:
                            foreach (var image in _descriptor.gearImages) {
                                SetActive(image, false);
                            }
                            SetActive(_descriptor.gearImages[2], true);
                            break;
                        case 3:
                            foreach (var image in _descriptor.gearImages) {
                                SetActive(image, false);
                            }
                            SetActive(_descriptor.gearImages[1], true);
                            break;
                        case 4:
                            foreach (var image in _descriptor.gearImages) {
                                SetActive(image, false);
                            }
                            SetActive(_descriptor.gearImages[0], true);
                            break;
                    }
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.Key1On, out value)) {
                if (value.Equals(1)) {
                    if (_telemetryService.TryGetValue(TelemetryId.ManualGear, out value)
                        && _descriptor.gear1Text != null) {
                        // The manual gear number is written only when the mode read on the
                        // previous pass was 2 or 4, because autoGearValue is updated in the next
                        // block.
                        if (autoGearValue.Equals(4) || autoGearValue.Equals(2)) {
                            manualGearValue = value;
                            _descriptor.gear1Text.text = manualGearValue.ToString("F0");
                        }
                    }
                    if (_telemetryService.TryGetValue(TelemetryId.AutomaticMode, out value)
                        && _descriptor.gear2Text != null) {
                        autoGearValue = value;
                        // Modes 1 and 3 both show "N" and clear the gear number; 2 and 4 show "R"
                        // and "F" and keep it.
                        switch (autoGearValue) {
                            case 1:
                                _descriptor.gear2Text.text = "N";
                                _descriptor.gear1Text.text = "";
                                break;
                            case 2:
                                _descriptor.gear2Text.text = "R";
                                break;
                            case 3:
                                _descriptor.gear2Text.text = "N";
                                _descriptor.gear1Text.text = "";
                                break;
                            case 4:
                                _descriptor.gear2Text.text = "F";
                                break;
                        }
                    }

                    if (_telemetryService.TryGetValue(TelemetryId.HandBrake, out value)
                        && _descriptor.parkingImage.IsNotNull()) {
                        if (!parkingValue.Equals(value)) {
                            parkingValue = value;
                            ApplyOnPanel(TelemetryId.HandBrake, parkingValue);
                        }
                    }
                }
                else {
                    // While the key reading is anything but exactly 1, both texts are blanked
                    // every frame.
                    _descriptor.gear2Text.text = "";
                    _descriptor.gear1Text.text = "";
                }
            }
        }
    }
}
