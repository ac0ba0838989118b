/*
 * Updates an excavator panel from telemetry each frame. Roll and pitch go to texts, and swing
 * position goes to a text and the cab rotation pivot. Boom, stick and bucket positions set the Z
 * angles of the three shovelImages. Each value is applied only when it differs from its cached
 * field, which starts at 0.
 */
using TellaDor.Services;
using TMPro;
using UnityEngine;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    public class HCOM_PI_Excavator_CabShovelRot : GenericPanelHandlerPI
    {
        private HDES_PI_Excavator_CabShovelRot _descriptor;
        private float rolling;
        private float pitching;
        private float swingPos;
        private float stickPos;
        private float boomPos;
        private float bucketPos;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_Excavator_CabShovelRot)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// No images are registered for ApplyOnPanel; CheckValues writes every element directly.
        /// </summary>
        protected override void InitDict()
        {
        }

        protected override void Update()
        {
            CheckValues();
        }

        private void CheckValues()
        {
            float telemValue;

            if (_telemetryService.TryGetValue(TelemetryId.Rolling, out telemValue))
            {
                if (ObjectUtil.IsNotNull(_descriptor.latDegreesValue))
                {
                    if (telemValue != rolling)
                    {
                        rolling = telemValue;
                        // Whole degrees only: a roll of 3.6 shows "4º lat inc.".
                        _descriptor.latDegreesValue.text = rolling.ToString("F0") + "º lat inc.";
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.Pitching, out telemValue))
            {
                if (ObjectUtil.IsNotNull(_descriptor.longDegreesValue))
                {
                    if (telemValue != pitching)
                    {
                        pitching = telemValue;
                        _descriptor.longDegreesValue.text = pitching.ToString("F0") + "º long inc.";
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.BLSwingPosition, out telemValue))
            {
                if (ObjectUtil.IsNotNull(_descriptor.degreesValue))
                {
                    if (telemValue != swingPos)
                    {
                        swingPos = telemValue;
                        // The text drops the sign while the pivot keeps it: a swing of -30.5 shows
                        // "30.50º" and turns the cab pivot to -30.5 about Z.
                        _descriptor.degreesValue.text = System.Math.Abs(swingPos).ToString("F2") + "º";

                        if (ObjectUtil.IsNotNull(_descriptor.cabinRotPivot))
                        {
                            _descriptor.cabinRotPivot.localEulerAngles = new Vector3(0, 0, swingPos);
                        }
                    }
                }
            }

            // The boom reading is cached in stickPos and drives shovelImages[0]. The stick reading
            // below is cached in boomPos and drives shovelImages[1], and the bucket reading drives
            // index 2. Each angle is negated, so a reading of 20 sets -20 about Z, and
            // shovelImages needs at least three entries.
            if (_telemetryService.TryGetValue(TelemetryId.BLBoomPosition, out telemValue))
            {
                if (ObjectUtil.IsNotNull(_descriptor.shovelImages))
                {
                    if (telemValue != stickPos)
                    {
                        stickPos = telemValue;
                        _descriptor.shovelImages[0].localEulerAngles = new Vector3(0, 0, -stickPos);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.BLStickPosition, out telemValue))
            {
                if (ObjectUtil.IsNotNull(_descriptor.shovelImages))
                {
                    if (telemValue != boomPos)
                    {
                        boomPos = telemValue;
                        _descriptor.shovelImages[1].localEulerAngles = new Vector3(0, 0, -boomPos);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.BLBucketPosition, out telemValue))
            {
                if (ObjectUtil.IsNotNull(_descriptor.shovelImages))
                {
                    if (telemValue != bucketPos)
                    {
                        bucketPos = telemValue;
                        _descriptor.shovelImages[2].localEulerAngles = new Vector3(0, 0, -bucketPos);
                    }
                }
            }
        }
    }
}
