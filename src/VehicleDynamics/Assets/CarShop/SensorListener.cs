using System;
using agx;
using agxCollide;
using agxSDK;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Listens only to events involving the sensor geometry. Impact and contact share one throttle
    /// window of 2 time units; separation has its own.
    /// </summary>
    public class SensorListener : ContactEventListener
    {
        private Func<double, GeometryContact, KeepContactPolicy> _impactCallback;
        private Func<double, GeometryPair, bool> _separationCallback;
        private Func<double, GeometryContact, KeepContactPolicy> _contactCallback;

        private double _lastTime = 0;
        private double _lastSeparationTime = 0;

        // Which object index the current processing object property will be at.
        private const int objectA = 0;
        private const int objectB = 1;

        /**
         * Sets the callbacks of this listener and filters events to the given sensor geometry.
         * 
         * See documentation of base constructors for additional and more detailed information.
         * \param impactCallback - The impact callback to use
         * \param separationCallback - The separation callback to use
         * \param contactCallback - The contact callback to use
         * \param sensorGeometry - The geometry whose events are listened to
         */
        public SensorListener(Func<double, GeometryContact, KeepContactPolicy> impactCallback, Func<double, GeometryPair, bool> separationCallback,
            Func<double, GeometryContact, KeepContactPolicy> contactCallback, Geometry sensorGeometry)

        {
            _impactCallback = impactCallback;
            _separationCallback = separationCallback;
            _contactCallback = contactCallback;
            // All three event types have to be enabled here, or the matching overrides are never
            // called.
            setMask((int) ActivationMask.IMPACT | (int) ActivationMask.CONTACT | (int) ActivationMask.SEPARATION);
            setFilter(new GeometryFilter(sensorGeometry));
        }

        /**
         * Impact function which is called every time an impact occurs.
         * \param time - The time of the impact
         * \param contactInfo - GeometryContact structure containing all info.
         * \return The policy of what to do about all the contact points associated with the GeometryContact.
         */
        public override KeepContactPolicy impact(double time, GeometryContact contactInfo)
        {
            if ((object) _impactCallback == null)
                return KeepContactPolicy.KEEP_CONTACT;
            
            // _lastTime is shared with contact, so an impact at 10 suppresses any contact before
            // 12. Because it starts at 0, events before time 2 are dropped.
            if (time - _lastTime < 2)
                return KeepContactPolicy.KEEP_CONTACT;

            _lastTime = time;
            
            // Logging only; the callback runs whether or not a sensor is involved.
            if (contactInfo.geometry(0).isSensor() || contactInfo.geometry(1).isSensor())
                Debug.Log("Is Sensor " +
                          contactInfo.geometry((uint) (contactInfo.geometry(0).isSensor() ? 0 : 1)).getName());
            
            return _impactCallback(time, contactInfo);
        }

        /**
         * Contact function which is called every time a point is added or removed between two geometries.
         * \param time - The time of the event
         * \param contactInfo - GeometryContact structure containing all info.
         * \return The policy of what to do about all the contact points associated with the GeometryContact.
         */
        public override KeepContactPolicy contact(double time, GeometryContact contactInfo)
        {
            if ((object) _contactCallback == null)
                return KeepContactPolicy.KEEP_CONTACT;

            if (time - _lastTime < 2)
                return KeepContactPolicy.KEEP_CONTACT;

            _lastTime = time;

            // Sensor contacts skip the callback but have already taken the throttle window, since
            // _lastTime was updated above.
            if (contactInfo.geometry(0).isSensor() || contactInfo.geometry(1).isSensor())
                return KeepContactPolicy.KEEP_CONTACT;

            return _contactCallback(time, contactInfo);
        }

        public override void separation(double time, GeometryPair geometryPairInfo )
        {
            // The window advances even when no separation callback is set.
            if (time - _lastSeparationTime < 2)
                return;
            _separationCallback?.Invoke (time, geometryPairInfo);
            _lastSeparationTime = time;
        }
        
    }
    
}
