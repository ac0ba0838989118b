/*
 * Keeps track of which pallet the fork is touching and turns physics collisions into events for
 * listeners. When the fork enters a collider that has a PalletController among its parents, that
 * pallet becomes current. Handlers are removed from any previous pallet, OnPalletIn is raised, and
 * the fork subscribes to the new pallet's ground and furniture contact callbacks. Those callbacks
 * are forwarded: a hit becomes OnDamagedLoad, and losing contact becomes OnStopMovement with a
 * zero normal. Collisions that are not with a pallet go through CheckMultiTagGO. Qualifying
 * objects are recorded in colliderList, and leaving one of them raises OnStopMovement and removes
 * it from the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class ForkPalletController : MonoBehaviour
    {
        [Inject] private IVehicleService vehicleService;

        /// <summary>
        /// The pallet whose callbacks are currently subscribed; it is replaced on each pallet
        /// collision enter and is never set back to null.
        /// </summary>
        private PalletController currentPalletController;
        public event Action<GameObject> OnPalletIn;
        public event Action OnPalletOut;
        public event Action<GameObject, Vector3> OnStopMovement;
        public event Action OnDamagedLoad;
        /// <summary>
        /// Objects that passed the tag check in CheckMultiTagGO. OnCollisionExit uses membership
        /// here to decide whether to raise OnStopMovement, and Remove drops only one occurrence.
        /// </summary>
        List<GameObject> colliderList = new List<GameObject>();


        void OnCollisionExit(Collision collision)
        {
            // Exit looks up the pallet from collision.gameObject, while enter looks it up from
            // collision.collider.
            PalletController pc = collision.gameObject.GetComponentInParent<PalletController>();

            if (pc != null)
            {
                // OnPalletOut is raised for any pallet the fork leaves, not only the current one.
                if (OnPalletOut != null)
                {
                    OnPalletOut();
                }

                // Only the no-contact handler is removed here; the hit handler stays until it
                // removes itself or another pallet replaces this one.
                if (pc == currentPalletController)
                {
                    currentPalletController.OnPalletNoHitOnGroundOrFurniture -=
                        HandleOnPalletNoHitOnGroundOrFurniture;
                }

            }
            else if (colliderList.Contains(collision.gameObject))
            {
                if (OnStopMovement != null)
                    OnStopMovement(collision.gameObject, Vector3.zero);
                colliderList.Remove(collision.gameObject);
            }
        }
        void OnCollisionEnter(Collision collision)
        {
            Debug.Log(String.Format("Colision {0}",collision.gameObject.name));
            Vector3 collisionNormal = Vector3.zero;
            PalletController pc = collision.collider.GetComponentInParent<PalletController>();
            
            if (pc != null)
            {
                // Unsubscribing first means entering the same pallet again, or switching pallets,
                // leaves exactly one subscription of each handler instead of stacking duplicates.
                if (currentPalletController != null)
                {
                    currentPalletController.OnPalletHitOnGroundOrFurniture -= HandleOnPalletHitOnGroundOrFurniture;
                    currentPalletController.OnPalletNoHitOnGroundOrFurniture -= HandleOnPalletNoHitOnGroundOrFurniture;
                }
                currentPalletController = pc;

                if (OnPalletIn != null)
                {
                    OnPalletIn(currentPalletController.gameObject);
                }

                currentPalletController.OnPalletHitOnGroundOrFurniture += HandleOnPalletHitOnGroundOrFurniture;
                currentPalletController.OnPalletNoHitOnGroundOrFurniture += HandleOnPalletNoHitOnGroundOrFurniture;

            }
            else if (CheckMultiTagGO(collision, ref collisionNormal))
            {
                if (OnDamagedLoad != null)
                    OnDamagedLoad();
            }
        }

        private void HandleOnPalletNoHitOnGroundOrFurniture(Collision collision)
        {
            if (OnStopMovement != null)
                OnStopMovement(collision.gameObject, Vector3.zero);
        }

        private void HandleOnPalletHitOnGroundOrFurniture(Collision collision)
        {
            // The hit handler removes itself, so a given pallet raises OnDamagedLoad through this
            // path at most once until it is entered again.
            if (ObjectUtil.IsNotNull(currentPalletController) &&
                currentPalletController.OnPalletHitOnGroundOrFurniture != null)
            {
                currentPalletController.OnPalletHitOnGroundOrFurniture -= HandleOnPalletHitOnGroundOrFurniture;
            }

            if (OnDamagedLoad != null)
                OnDamagedLoad();
        }

        /// <summary>
        /// Waits two fixed physics steps, then raises OnStopMovement with the normal of the first
        /// contact, so the collision must have at least one contact.
        /// </summary>
        IEnumerator DelayedStopMovement(Collision collision)
        {
            yield return new WaitForFixedUpdate();
            yield return new WaitForFixedUpdate();
            
            if (OnStopMovement != null)
                OnStopMovement(collision.gameObject, collision.contacts[0].normal);
        }

        /// <summary>
        /// Returns true only when three things hold: the hit object or its parent carries a
        /// MultiTag tagged Furniture, Ground, Box or Can; the collision has at least one contact;
        /// and the parent itself has a MultiTag.
        /// </summary>
        bool CheckMultiTagGO(Collision collision, ref Vector3 collisionNormal)
        {
            bool destuctible = false;
            bool hasComponent = false;

            Transform parent = collision.transform.parent;
            MultiTag multiTagGO = collision.gameObject.GetComponent<MultiTag>();
            if (multiTagGO == null && parent != null)
            {
                multiTagGO = parent.GetComponent<MultiTag>();
            }

            // hasComponent depends only on the parent. A tagged object whose parent has no
            // MultiTag is still added to colliderList, but the method returns false.
            if (parent != null && parent.GetComponent<MultiTag>() != null)
            {
                hasComponent = true;
            }

            if (multiTagGO != null)
            {
                if (MultiTagUtils.HasTag(multiTagGO.gameObject, Tags.Furniture) ||
                    MultiTagUtils.HasTag(multiTagGO.gameObject, Tags.Ground) ||
                    MultiTagUtils.HasTag(multiTagGO.gameObject, Tags.Box) ||
                    MultiTagUtils.HasTag(multiTagGO.gameObject, Tags.Can))
                {
                    // The increment step sets destuctible to true, so the loop body runs at most
                    // once. With three contacts, the object is added once and the normal comes
                    // from contacts[0]; with no contacts, nothing is added and the method returns
                    // false.
                    for (int i = 0; i < collision.contacts.Length && destuctible == false; destuctible = true, i++)
                    {
                        ContactPoint cP = collision.contacts[i];
                        var distanceDelta = cP.separation;
                        collisionNormal = cP.normal.normalized;
                        colliderList.Add(collision.gameObject);
                    }
                }
            }

            return destuctible && hasComponent;
        }
    }
}
