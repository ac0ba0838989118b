/*
 * Raises enter and exit events when a collider tagged "Player" passes through this object's
 * trigger, passing the checker itself so one listener can tell zones apart.
 * IsColliderCompletelyInsideTrigger separately compares world-space bounding boxes, returning
 * false when either collider is missing.
 */
using System;
using UnityEngine;

namespace TellaDor.Services
{
    public class UnloadZoneChecker : MonoBehaviour
    {
        public enum LoadZone
        {
            None,
            LoadZone,
            UnloadZone
        }

        public LoadZone loadZone;

        public event Action<UnloadZoneChecker> OnUnloadZoneEnter;
        public event Action<UnloadZoneChecker> OnUnloadZoneExit;

        public bool IsColliderCompletelyInsideTrigger(Collider other)
        {
            var trigger = GetComponent<Collider>();
            if (trigger == null || other == null)
                return false;
            var zone = trigger.bounds;
            var box = other.bounds;
            // Both boxes are axis-aligned, so both corners inside means the whole box is inside: a
            // zone from (0,0,0) to (10,10,10) holds a box from (2,1,2) to (4,3,4).
            return zone.Contains(box.min) && zone.Contains(box.max);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                OnUnloadZoneEnter?.Invoke(this);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                OnUnloadZoneExit?.Invoke(this);
            }
        }
    }
}
