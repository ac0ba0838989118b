using System;
using System.IO;
using UnityEngine;
using VehiclePhysics;
using SMB_Adv.Dynamics;
using VehicleDynamics;
using Sirenix.Serialization;
using UnityEngine.UI;
using TMPro;

using System.Linq;
/// <summary>
/// Copies a JSON settings file onto the motorcycle's vehicle, controller and fall-off components.
/// </summary>
public static class MotorcycleFileSettingsUtils
{
    /// <summary>
    /// vp and fallOffGenerator are written without a null check. The handlebar, lean and camber
    /// controllers are skipped when null. File.ReadAllText throws if the file is missing.
    /// </summary>
    public static void LoadFromJSON(string fileName, VPTwoWheelController vp, LeanController leanController, HandlebarController handlebarController, FallOffGenerator fallOffGenerator, CamberForceController camberForceController)
    {
        WriteTempFileUtils.CreateDirectory(WriteTempFileUtils.ExtractDirectory(fileName));

   

        // Concatenating a single element yields fileName unchanged.
        string jsonAutoSaveFile = string.Concat(new string[]
        {
             fileName
        });
        // JsonUtility matches JSON keys to the public field names of MotorcycleFileSettings, so
        // renaming a field stops existing files from filling it.
        MotorcycleFileSettingsUtils.MotorcycleFileSettings motorcycleFileSettings = JsonUtility.FromJson<MotorcycleFileSettingsUtils.MotorcycleFileSettings>(File.ReadAllText(jsonAutoSaveFile));

        //Steering
        vp.maxSteerAngle = motorcycleFileSettings.maxSteerAngle;
        if (handlebarController != null)
        {
            handlebarController.allowAutosteering = motorcycleFileSettings.allowAutosteering;
            handlebarController.DZHBAutosteering = motorcycleFileSettings.dzhbAutosteering;
            handlebarController.autosteeringBias = motorcycleFileSettings.autosteeringBias;
            handlebarController.curveAutosteeringPerMotorbikeRoll = motorcycleFileSettings.curveAutosteeringPerMotorbikeRoll;
            handlebarController.curveHandlebarHardnessPerSpeed = motorcycleFileSettings.curveHandlebarHardnessPerSpeed;
            // The JSON key is biasHandlerHardnessPerSpeed but the controller field is
            // biasHandlebarHardnessPerSpeed. Keep the key spelling or saved files stop matching.
            handlebarController.biasHandlebarHardnessPerSpeed = motorcycleFileSettings.biasHandlerHardnessPerSpeed;

        }

        //Lean
        if (leanController != null)
        {
            leanController.allowBodyRoll = motorcycleFileSettings.allowBodyRoll;
            leanController.allowMotorbikeRoll = motorcycleFileSettings.allowMotorbikeRoll;
            leanController.allowPlatformMovement = motorcycleFileSettings.allowPlatformMovement;
            leanController.MaxRollReferenceToNormalize = motorcycleFileSettings.maxRollReferenceToNormalize;
            leanController.MaxPitchReferenceToNormalize = motorcycleFileSettings.maxPitchReferenceToNormalize;
            leanController.DZBodyRoll = motorcycleFileSettings.dzBodyRoll;
            leanController.bodyRolBias = motorcycleFileSettings.bodyRollBias;
            leanController.accPitchBias = motorcycleFileSettings.AcPitchBias;
        }
        if (camberForceController != null)
        {
            camberForceController.allowCamberForce = motorcycleFileSettings.allowCamberForce;
            camberForceController.forceBias = motorcycleFileSettings.forceBias;
        }

        //Fall Off
        fallOffGenerator.checkBrakesWithLowGrip = motorcycleFileSettings.brakesLowGripFallOff;
        fallOffGenerator.checkCollision = motorcycleFileSettings.collisionFallOff;
        // One saved flag drives both the front and the rear brake fall-off checks.
        fallOffGenerator.checkFrontBrake = fallOffGenerator.checkRearBrake = motorcycleFileSettings.brakesFallOff;
        fallOffGenerator.checkHandlebar = motorcycleFileSettings.handlebarFallOff;
        fallOffGenerator.checkLean = motorcycleFileSettings.leanFallOff;
        fallOffGenerator.handlerbarDeadZoneFallOff = motorcycleFileSettings.handlerbarDeadZoneFallOff;
        fallOffGenerator.startingSpeedForHandlerbarFallOff = motorcycleFileSettings.startingSpeedForHandlerbarFallOff;

        //Engine
        vp.engine.idleRpm = motorcycleFileSettings.idleRPM;
        vp.engine.idleRpmTorque = motorcycleFileSettings.idleRPMTorque;
        vp.engine.peakRpm = motorcycleFileSettings.peakRPM;
        vp.engine.peakRpmTorque = motorcycleFileSettings.peakRPMTorque;
        vp.engine.maxRpm = motorcycleFileSettings.maxRPM;


        //Brake

        vp.brakes.maxBrakeTorque = motorcycleFileSettings.frontBrakes;
        // frontBrakes sets maxBrakeTorque above and rearBrakes sets handbrakeTorque here.
        vp.brakes.handbrakeTorque = motorcycleFileSettings.rearBrakes;
    }

  

    /// <summary>
    /// Serialized with JsonUtility, so only public fields of serializable types are written and
    /// read.
    /// </summary>
    [Serializable]
    public class MotorcycleFileSettings
    {
        //Lean
        //para realizar el movimiento del cuerpo inclinación
        public bool allowBodyRoll;
        //para activar la inclinación de la moto
        public bool allowMotorbikeRoll;
        //para activar el movimiento de la plataforma
        public bool allowPlatformMovement;
        //valor utilizado para calcular el ángulo de balanceo en la plataforma, normalmente aumentado para movimientos más bruscos cuando la moto está subvector y reducida para movimientos más suaves
        public float maxRollReferenceToNormalize;
        /// <summary>
        /// Pitch counterpart of maxRollReferenceToNormalize, passed to the lean controller as is.
        /// </summary>
        public float maxPitchReferenceToNormalize;

        //Zona Muerta en el movimiento del cuerpo, reduce la inclinación con poco movimiento del volante (quitar ruido)
        public float dzBodyRoll;

        //determina la curva suave de la plataforma, la cantidad de torsiones que tendrá el body, cuanto más alta sea mejor, con los valores sobre 1000 te estremeces mucho)
        public float bodyRollBias;

        //determina el cambio de transicion del balanceo delantero de la plataforma mientras frenas
        public float AcPitchBias;


        //Steering
        //activa o desactiva el volante del auto direccionamiento (para que lleve una dirección y no se desvie entre otras cosas)
        public bool allowAutosteering;

        //dead zone para reducir el efecto del autosteering
        public float dzhbAutosteering;

        //fuerza que tiene el autosteering
        public float autosteeringBias;

        //curva que controla el efecto del autosteering entre las marchas de retroceso, paqrada y la máxima del vehiculo, por motorbike roll (como gira la moto viene a ser)
        public AnimationCurve curveAutosteeringPerMotorbikeRoll;

        //curva que controla la dureza del volente entre las marchas de retroceso, paqrada y la máxima del vehiculo, 
        public AnimationCurve curveHandlebarHardnessPerSpeed;

        //determina la suavidad de la permeabilidad del volante a la carretera, tal y como si tuviera un par de amortiguadores.
        public float biasHandlerHardnessPerSpeed;

        //Engine
        public float idleRPM;
        public float idleRPMTorque;
        public float peakRPM;
        public float peakRPMTorque;
        public float maxRPM;


        //Brake

        public float frontBrakes;
        public float rearBrakes;

        /// <summary>
        /// Fall-off flags: brakesFallOff covers both brakes, and the handlebar values only matter
        /// when handlebarFallOff is set.
        /// </summary>
        public bool brakesLowGripFallOff;
        public bool collisionFallOff;
        public bool brakesFallOff;
        public bool leanFallOff;
        public bool handlebarFallOff;
        public float startingSpeedForHandlerbarFallOff;
        public float handlerbarDeadZoneFallOff;
        /// <summary>
        /// Applied to vp, not to the handlebar controller, so it loads even when
        /// handlebarController is null.
        /// </summary>
        public float maxSteerAngle;

        public bool allowCamberForce;
        public float forceBias;


        //Gear Panel
        //Panel preferences
        public float panelWidth = -768;
        public float panelHeight = -432;
        public float panelScaleX = 0.3f;
        public float panelScaleY = 0.3f;

    }

}
