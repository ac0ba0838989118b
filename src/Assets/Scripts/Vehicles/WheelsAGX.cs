/*
 * Serializable description of a vehicle's wheels grouped by axle, with no behaviour of its own:
 * each wheel pairs an AGX rigid body with its rotation constraint and an optional steering
 * constraint, set through Unity serialization and exposed read-only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using TellaDor.Services;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// Wheels in use. Starting position and initial angle is also stored.
    /// </summary>
    public class WheelsAGX : BaseVehicleComponent
    {
        #region VARIABLES

        #region public

        public List<AxleAGX> Axles;

        #endregion

        #endregion

        #region CLASSES

        [Serializable]
        public class WheelAGXComponents
        {
            [SerializeField] private AGXUnity.Constraint _angularConstraint;
            [SerializeField] private AGXUnity.Constraint _steerConstraint;
            [SerializeField] private AGXUnity.RigidBody _wheelRigidbody;

            public AGXUnity.RigidBody WheelRigidbody { get { return _wheelRigidbody; } }
            public AGXUnity.Constraint AngularConstraint { get { return _angularConstraint; } }
            public AGXUnity.Constraint SteerConstraint { get { return _steerConstraint; } }
            /// <summary>
            /// A wheel counts as steerable only when a steering constraint is assigned.
            /// </summary>
            public bool Steerable { get { return _steerConstraint != null; } }
        }

        [Serializable]
        public class AxleAGX
        {
            public List<WheelAGXComponents> Wheels;
        }

        #endregion
    }
}
