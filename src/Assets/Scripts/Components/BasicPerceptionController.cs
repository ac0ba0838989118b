/*
 * Implements the vehicle perception interface without sensing anything. Every query method returns
 * false, or an all-false array. Every state property keeps its type's default value, because
 * nothing in the class assigns it. The declared events are never raised from this class. The only
 * values a caller can change are the two sensor-enable flags that have public setters, and they
 * affect nothing else here.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using TellaDor.Services.Passengers;
using Perception;
using Perception.Stimulus;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class BasicPerceptionController : IVehiclePerceptionController
    {
        /// <summary>
        /// The private setter is never called in this class, so perception always reads as
        /// disabled.
        /// </summary>
        public bool IsPerceptionEnabled 
        { 
            get;private set; 
        }
        
        /// <summary>
        /// Blind spot properties.
        /// </summary>
        /// <value>The Vehicle perception user.</value>
        public bool IsBlindSpotSensorEnabled
        {
            get;

            // The public setter only stores the flag. IsEntityInBlindSpot and its left and right
            // variants stay false whatever it is set to.
            set;
        }

        public bool IsEntityInBlindSpot
        {
            get;
            private set;
        }

        public bool IsEntityInBlindSpotOnTheLeft
        {
            get;
            private set;
        }

        public bool IsEntityInBlindSpotOnTheRight
        {
            get;
            private set;
        }

        /// <summary>
        /// Priority properties.
        /// </summary>
        public bool IsPrioritySensorEnabled
        {
            get;

            private set;
        }

        public bool HasStop
        {
            get;

            private set;
        }

        public PrioritySignalStimulus.IntersectionStatus CurrentStopStatus
        {
            get;

            private set;
        }

        public bool HasTrafficLight
        {
            get;
            private set;
        }

        public TSTrafficLight.LightType TrafficLightColor
        {
            get;
            private set;
        }

        public PrioritySignalStimulus.IntersectionStatus CurrentTrafficLightStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// A getter-only auto-property can only be assigned in a constructor or initializer. The
        /// class has neither, so this is always false.
        /// </summary>
        public bool HasRailway { get; }

        public bool HasSteppedOnReservedNode
        {
            get;

            private set;
        }

        public bool HasSteppedOnPedestrianCrossing
        {
            get;

            private set;
        }
        
        /// <summary>
        /// Emergency vehicle detection.
        /// </summary>
        public bool HasEmergencyVehicleBehind
        {
            get;

            private set;
        }

        public float EmergencyVehicleDistance
        {
            get;
            private set;
        }

        /// <summary>
        /// Lane detection
        /// </summary>
        public bool IsRoadSensorEnabled
        {
            get;

            private set;
        }

        public bool IsInCorrectLane
        {
            get;
            private set;
        }

        /// <summary>
        /// Park backwardSensorActivation
        /// </summary>
        public bool IsParkingSensorEnabled
        {
            // Settable by callers, but enabling it does not raise OnParkingSensorActivated or
            // change any parking distance property.
            get; set;
        }

        public event Action<bool> OnParkingSensorActivated;

        public bool IsParkingSensorActivated
        {
            get;

            private set;
        }

        public bool IsEntityInParkingSensor
        {
            get;
            private set;
        }

        public float LeftDistanceDetectedInParkingSensor
        {
            get;
            private set;
        }

        public float RightDistanceDetectedInParkingSensor
        {
            get;
            private set;
        }

        public float DistanceDetectedInParkingSensor
        {
            get;
            private set;
        }

        public float RelativeDistanceDetectedInParkingSensor
        {
            get;
            private set;
        }

        /// <summary>
        /// An int that is never assigned, so it stays 0, as the parking distance floats stay 0f.
        /// </summary>
        public int ParkingSensorDistanceComparer
        {
            get;
            private set;
        }

        /// <summary>
        /// For demo purposes only
        /// </summary>
        public bool changeToLeftLane
        {
            get;
            private set;
        }

        public bool changeToRightLane
        {
            get;
            private set;
        }

        public bool startCrossing
        {
            get;
            private set;
        }

        public bool IsDrivingInOppositeDirection
        {
            get;
            private set;
        }

        /// <summary>
        /// Has entities.
        /// angle.x = left; angle.y = right;
        /// </summary>
        /// <param name="entityTag"></param>
        /// <param name="angle"></param>
        /// <param name="distanceFromLeft"></param>
        /// <param name="distanteFromRight"></param>
        /// <returns></returns>
        public bool HasEntitiesOfTypesAround(List<Tags> entityTag, Vector2 angle, float distanteFromRight, float distanceFromLeft, float offset = 0)
        {
            return false;
        }

        public bool HasEntitiesOfTypesInLowerDistance(List<Tags> entityTag, float distante, float offset, float entityOffset)
        {
            return false;
        }

        public bool HasEntitiesOfTypesInLowerDistanceInLayer(List<Tags> entityTag, float distante, float offset, float entityOffset, string layer)
        {
            return false;
        }
        public bool[] HasEntitiesInThisDistances(float[] distances)
        {
            // Returns one false flag per requested distance, and an empty array for null. For
            // example, {2f, 5f, 10f} gives {false, false, false}.
            return new bool[distances != null ? distances.Length : 0];
        }

        public bool HasAnyEntityInFrontOf(float distance)
        {
            // No entity is ever reported in front, for any distance, including zero or negative
            // ones.
            return false;
        }

        public bool HasEntitiesOfTypesInLowerDistanceNotBehindInLayer(List<Tags> entityTag, float distante, float offset, float entityOffset, string layer)
        {
            return false;
        }

        public bool HasExpansionJointEntities
        {
            get;
            private set;
        }

        public bool isOnABridge
        {
            get;
            private set;
        }

        public bool HasPowerLineEntities
        {
            get;

            private set;
        }

        public event Action OnStopTriggerEnterFromRightAngle;
        public event Action OnStopTriggerExit;
        public event Action<bool> OnExpansionJointSensorActivated;
        public event Action<bool> OnEmergencyArea;
        public event Action<bool> OnBladeDraggingActivated;
        public event Action OnConeCollision;
        public event Action<bool> OnCeilingChanged;

        /// <summary>
        /// These getter-only properties have no initializer, so each keeps its type's default.
        /// GetNextBusStopEntity therefore yields the default of BusStopPassengersDescriptor.
        /// </summary>
        public bool IsRoofed { get; }

        public bool InARailway { get; }

        public bool HasBusStopEntities { get; }

        public BusStopPassengersDescriptor GetNextBusStopEntity { get; }

        /// <summary>
        /// Fixed at false by an expression body; unlike the flags above it cannot be switched on.
        /// </summary>
        public bool IsProximityRadarSensorEnabled => false;

        /// <summary>
        /// The bus stop events are declared for the interface but never invoked here, so
        /// subscribers never get a callback from this class.
        /// </summary>
        public event Action<BusStopPassengersDescriptor> OnBusStopDetected;
        public event Action<BusStopPassengersDescriptor> OnBusStopMissing;
        public event Action<BusStopPassengersDescriptor> OnBusStopNearby;
        public event Action<BusStopPassengersDescriptor> OnBusStopEnter;
    }
}
