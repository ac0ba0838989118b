/*
 * Decides on each physics step whether a motorbike's ignition is blocked and what key state to
 * report, using a list of blocker conditions configured in the inspector. Init resolves the
 * gearbox and engine and records which blocker kinds the list contains. FixedUpdate then refreshes
 * every present blocker, in order, from the gear, key 1, rear brake, kill switch and kickstand. It
 * combines them and passes the blocked flag and then the key status to the inherited ignition
 * controller. The underscore fields under the Debug inputs header keep the latest readings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rewired;
using TellaDor.Services;


namespace VehicleDynamics.Input
{
   [Serializable]
   public class IgnitionMotorbikeInput : VehicleKeyInput
   {
      /// <summary>
      /// Kinds of condition that an entry in Blockers can stand for.
      /// </summary>
      public enum Blocker { GEAR, KEY, KILLSWITCH, KICKSTAND, REARBRAKE, L_KICKSTAND, R_KICKSTAND};
      
      /// <summary>
      /// One configured condition; its matching Check method rewrites isBlocking on each physics
      /// step, and any entry that is true blocks ignition while the engine is not running.
      /// </summary>
      [Serializable]
      public class BlockerItem
      {
         public Blocker blocker;
         public bool isBlocking;
         public void SetIsBlocking(bool value) { isBlocking = value; }
      }

      [ActionIdProperty(typeof(RewiredActions))]
      public int killSwitchButton = 233;
      [ActionIdProperty(typeof(RewiredActions))]
      public int kickStandButton = 234;
      [ActionIdProperty(typeof(RewiredActions))]
      public int RearBrake = 232;
      /// <summary>
      /// Find returns the first entry of a kind, so if a kind is listed twice only its first entry
      /// is refreshed, while GetIgnitionBlocked checks every entry.
      /// </summary>
      [SerializeField] private List<BlockerItem> Blockers;
      



      /// <summary>
      /// Presence flags set once by InitBlockersValue, so that each Check method can skip kinds the
      /// list does not contain.
      /// </summary>
      bool isGearBlock = false;
      bool isKeyBlock = false;
      bool isKillSwitchBlock = false;
      bool isKickStandBlock = false;
      bool isRearBrakeBlock = false;

      [Header("Debug inputs")]
      [SerializeField]
      private bool _isKillSwitchOn;
      [SerializeField]
      private bool _isKickStandOn;
      [SerializeField]
      private bool _isRearBrakeOn;
      [SerializeField]
      private bool _isKey1Pressed;
      [SerializeField]
      private bool _isBlocked;
      [SerializeField]
      private IgnitionState _keyStatus;


      private IGearbox gearbox;
      private IEngine engine;
      public override void Init(IVehicle v, IInputService inputService)
      {
         base.Init(v, inputService);
         gearbox = v.GetInteriorComponent<IGearbox>();
         engine = v.GetInteriorComponent<IEngine>();
         InitBlockersValue();

      }

      private void InitBlockersValue()
      {
         // With an empty list all presence flags stay false, so no Check method acts and
         // GetIgnitionBlocked finds no blocking entry.
         if (Blockers.Count < 1)
            return;

         isGearBlock = Blockers.Exists(x => (x.blocker.Equals(Blocker.GEAR)));
         isKeyBlock = Blockers.Exists(x => (x.blocker.Equals(Blocker.KEY)));
         isKillSwitchBlock = Blockers.Exists(x => (x.blocker.Equals(Blocker.KILLSWITCH)));
         isKickStandBlock = Blockers.Exists(x => (x.blocker.Equals(Blocker.KICKSTAND)));
         isRearBrakeBlock = Blockers.Exists(x => (x.blocker.Equals(Blocker.REARBRAKE)));

      }




      /// <summary>
      /// Blockers are refreshed before GetIgnitionBlocked reads them; in the other order the
      /// blocked flag would reflect the previous step's inputs.
      /// </summary>
      public override void FixedUpdate()
      {
         CheckGear();
         CheckKey();
         CheckRearBrake();
         CheckKillSwitch();
         CheckKickstands();

         _isBlocked = GetIgnitionBlocked();
         ignitionController.SetBlocked(_isBlocked);
         _keyStatus = GetKeyStatus();
         ignitionController.SetKeyStatus(_keyStatus);
      }

      /// <summary>
      /// A running engine overrides every blocker: with the kickstand entry blocking, an engine
      /// that is working and not stalled still yields false.
      /// </summary>
      private bool GetIgnitionBlocked()
      {
         return Blockers.Exists(x => x.isBlocking) && !IsRunning();
      }

      private bool IsRunning()
      {
         return engine.IsWorking() && !engine.IsStalled();
      }

      private void CheckGear()
      {
         if (!isGearBlock)
            return;

         // A missing or automatic gearbox clears the gear blocker; otherwise any gear other than 0
         // blocks, so gear 1 blocks and gear 0 allows starting.
         if (ObjectUtil.IsNull(gearbox) || gearbox.IsAutomatic())
         {
            Blockers.Find(x => x.blocker.Equals(Blocker.GEAR)).SetIsBlocking(false);
            return;
         }
         var gear = gearbox.Gear();
         Blockers.Find(x => x.blocker.Equals(Blocker.GEAR)).SetIsBlocking(gear != 0);
      }

      private void CheckRearBrake()
      {
         if (!isRearBrakeBlock)
            return;
         _isRearBrakeOn = inputService.GetButton(RearBrake);
         // The value is inverted, so the entry blocks while the rear brake button is not held and
         // the rider must hold it to start.
         Blockers.Find(x => x.blocker.Equals(Blocker.REARBRAKE)).SetIsBlocking(!_isRearBrakeOn);
      }

      private void CheckKillSwitch()
      {
         if (!isKillSwitchBlock)
            return;

         _isKillSwitchOn = inputService.GetButton(killSwitchButton);
         // Blocks while the kill switch button is held.
         Blockers.Find(x => x.blocker.Equals(Blocker.KILLSWITCH)).SetIsBlocking(_isKillSwitchOn);
      }

      private void CheckKey()
      {
         if (!isKeyBlock)
            return;
         _isKey1Pressed = Key1IsPressed;
         // Blocks until the inherited Key1IsPressed reads true.
         Blockers.Find(x => x.blocker.Equals(Blocker.KEY)).SetIsBlocking(!_isKey1Pressed);
      }

      private void CheckKickstands()
      {
         if (!isKickStandBlock)
            return;

         _isKickStandOn = inputService.GetButton(kickStandButton);
         // Blocks while the kickstand button is held, whatever the gear.
         Blockers.Find(x => x.blocker.Equals(Blocker.KICKSTAND)).SetIsBlocking (_isKickStandOn);
      }
   }
}
