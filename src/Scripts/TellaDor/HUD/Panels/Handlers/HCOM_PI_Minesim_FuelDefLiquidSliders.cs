/*
 * Sets the fuel and DEF sliders from normalized telemetry while the ignition key is on, and sets
 * them to 0 when it is off. Polling starts only after the telemetry service is ready, either
 * immediately or through its ready callback, which also applies the key state once. After that,
 * CheckValues reacts to key changes by setting both sliders, and it tracks fuel changes
 * continuously while the key reads exactly 1.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
   /// <summary>
   /// Este handler maneja los fluidos del vehículo
   /// </summary>
   public class HCOM_PI_Minesim_FuelDefLiquidSliders : GenericPanelHandlerPI
   {
       private HDES_PI_Minesim_FuelDefLiquidSliders _descriptor;
       
       private float _fuelValue;
       private float _defValue;
       /// <summary>
       /// The -1 differs from any key reading, so the first poll always sets both sliders.
       /// </summary>
       private float _keyOn = -1;

       /// <summary>
       /// Update polls only after this is true.
       /// </summary>
       public bool _telemetryReady;
       
       /// <summary>
       /// When the service is already ready, CheckKeyState is not called; the -1 key sentinel makes
       /// the first CheckValues set the sliders instead.
       /// </summary>
       public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
       {
           _descriptor = (HDES_PI_Minesim_FuelDefLiquidSliders) descriptor;
           
           base.InitializeComponent(screen, descriptor);
           if (_telemetryService.IsServiceReady)
           {
               _telemetryReady = true;
           }
           else
           {
               _telemetryService.OnServiceReady += OnTelemetryServiceReady;
           }
       }

       public virtual void OnTelemetryServiceReady(IService service)
       {
           // Unsubscribing first makes this callback run only once.
           _telemetryService.OnServiceReady -= OnTelemetryServiceReady;
           _telemetryReady = true;
           CheckKeyState();
       }
       
       
       /// <summary>
       /// Dependiendo del estado de la llave mostramos 
       /// el nivel de combustible y de DEF, o los ponemos a Zero
       /// </summary>
       private void CheckKeyState()
       {
           if (_telemetryService.TryGetValue(TelemetryId.Key1On, out float keyValue))
           {
               if (keyValue >= 1f)
               {
                   // Storing the key means the next CheckValues sees no change and does not set
                   // the sliders again.
                   _keyOn = keyValue;
                   
                   if (_descriptor.fuelSlider != null && _telemetryService.TryGetValue(TelemetryId.FillRate, out float fuelLevelNormValue))
                   {
                       _descriptor.fuelSlider.value = fuelLevelNormValue;
                   }
                   
                   if (_descriptor.defSlider != null && _telemetryService.TryGetValue(TelemetryId.DefLiquidLevelNorm, out float defLiquidLevel))
                   {
                       _descriptor.defSlider.value = defLiquidLevel;
                   }
               }
               else
               {
                   _keyOn = keyValue;

                   if (_descriptor.fuelSlider != null)
                   {
                       _descriptor.fuelSlider.value = 0;
                   }
                   
                   if (_descriptor.defSlider != null)
                   {
                       _descriptor.defSlider.value = 0;
                   }
               }
           }
       }

       protected override void Update()
       {
            if(_telemetryReady) CheckValues();
       }

       public virtual void CheckValues()
       {
           if (_telemetryService.TryGetValue(TelemetryId.Key1On, out float keyValue))
           {
               if (keyValue != _keyOn)
               {
                   _keyOn = keyValue;

                   // Only exactly 0 counts as off here, while CheckKeyState treats anything below
                   // 1 as off; any other value reads both levels.
                   if (_keyOn == 0)
                   {
                       if (_descriptor.fuelSlider != null)
                       {
                           _descriptor.fuelSlider.value = 0;
                       }
                   
                       if (_descriptor.defSlider != null)
                       {
                           _descriptor.defSlider.value = 0;
                       }
                   }
                   else
                   {
                       if (_telemetryService.TryGetValue(TelemetryId.FillRate, out float fuelLevelNormValue))
                       {
                           if (_descriptor.fuelSlider != null)
                           {
                               _fuelValue = fuelLevelNormValue;
                               _descriptor.fuelSlider.value = _fuelValue;
                           }
                       }
                       
                       if (_telemetryService.TryGetValue(TelemetryId.DefLiquidLevelNorm, out float defLiquidLevelNorm))
                       {
                           if (_descriptor.defSlider != null)
                           {
                               _defValue = defLiquidLevelNorm;
                               _descriptor.defSlider.value = _defValue;
                           }
                       }
                       
                   }
               }
           }
           
           if (_telemetryService.TryGetValue(TelemetryId.FillRate, out float fuelLevelNorm))
           {
               // Fuel is tracked continuously only while the key reads exactly 1. DEF is refreshed
               // only when the key value changes.
               if ( fuelLevelNorm != _fuelValue && _keyOn == 1)
               {
                   if (_descriptor.fuelSlider != null)
                   {
                       _fuelValue = fuelLevelNorm;
                       _descriptor.fuelSlider.value = _fuelValue;
                   }
               }
           }
       }
       
      
   }
}
