/*
 * Turns collisions of the main vehicle, and of its trailers, into collision infractions with a
 * per-contact InfractionId and category. Three rigidbody events feed it. OnCollisionDetected
 * handles hard contacts, OnRawCollisionDetected handles TagsToCheck entries marked Soft, and
 * OnTriggerDetected handles cones. Each handler classifies the contact into id and category, then
 * raises _isInfringing for a short pulse guarded by _infractionSent. Update feeds that flag into a
 * FilteredSignalEdge, whose OnHigh fires the event, and the FireInfractionEvent override counts
 * events per id for EventCount. Ground, terrain and sand layers and objects tagged "Carriable" are
 * ignored by every handler.
 */
using AggregateLesson;
using AggregateLesson.Map;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using TellaDor.Vehicles;

namespace TellaDor.Services.Infraction
{
    public class CollisionInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Maps a MultiTag tag to the id, category and intensity to report. Soft entries are
        /// skipped by OnCollisionDetected and reported only through raw collisions.
        /// </summary>
        [Serializable]
        public class TagInfractionId
        {
            public Tags Tag;
            public Category category;
            public CollisionIntensity collisionIntensity;
            public InfractionId InfractionId;
        }
        /// <summary>
        /// Yield instructions are cached and reused by every pulse coroutine instead of being
        /// allocated per contact.
        /// </summary>
        private readonly WaitForSeconds setInfractionToFalseCooldown = new WaitForSeconds(1f);
        private readonly WaitForSeconds triggerInfractionToFalseCooldown = new WaitForSeconds(0.05f);
        /// <summary>
        /// Per-id event counts. Init seeds Collision, InstructorCollision and every configured id
        /// with 0. The override only increments keys already present.
        /// </summary>
        private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();
        public override bool IsInfringing()
        {
            return flankedCollisionSignalEdge != null && flankedCollisionSignalEdge.RawSignal;
        }

        /// <summary>
        /// Returns the count for the id of the most recently classified contact, or 0 while the
        /// dictionary is still empty before Init.
        /// </summary>
        public override int EventCount
        {
            get 
            {
                if (_countDictionary.Count != 0)
                {
                    return _countDictionary[id];
                }
                return 0;
            }
        }


        public List<TagInfractionId> TagsToCheck;
        /// <summary>
        /// Snapshot of the inherited category taken in Init. It is restored whenever a contact does
        /// not match a configured entry.
        /// </summary>
        private Category defaultCategory;
        public float TimeToLowColdDownTime;
        public float TimeToHigh;

        
        private IVehicleService vehicleService;
        private IVehicleSpawnerService vehicleSpawnerService;
        private IVehicle _query;
        private bool _isInfringing;
        private bool _infractionSent;
        private int pUserVehicleLayer;
        private int pGroundLayer;
        private int pGroundTerrainLayer;
        private FilteredSignalEdge flankedCollisionSignalEdge;
        private int _pSandTerrainLayer;

        [Inject]
        private void Inject(IVehicleService vehicle,IVehicleSpawnerService vehicleSpawner)
        {
            vehicleSpawnerService = vehicleSpawner;
            vehicleService = vehicle;
        }

        public override void Init()
        {
            // Layer indices are resolved by name once. LayerMask.NameToLayer gives -1 for an
            // unknown name, which matches no object.
            pUserVehicleLayer = LayerMask.NameToLayer("P_UserVehicle");
            _pSandTerrainLayer = LayerMask.NameToLayer("P_SandTerrain");
            pGroundLayer = LayerMask.NameToLayer("P_Ground");
            pGroundTerrainLayer = LayerMask.NameToLayer("P_GroundTerrain");
            _countDictionary.Add(InfractionId.Collision, 0);
            _countDictionary.Add(InfractionId.InstructorCollision, 0);
            defaultCategory = this.category;
            foreach (var item in TagsToCheck)
            {
                if (!_countDictionary.ContainsKey(item.InfractionId))
                    _countDictionary.Add(item.InfractionId, 0);
            }
            // Without dynamics, no events are subscribed and the edge stays null. IsInfringing
            // then returns false, and Update's null-conditional call does nothing.
            _query = vehicleService.MainVehicle.Dynamics;
            if (_query != null)
            {
                _query.VehicleRigidbody.OnVehicleCollision += OnCollisionDetected;
                foreach (IUserVehicle trailer in vehicleService.Trailers)
                {
                    trailer.Dynamics.VehicleRigidbody.OnVehicleCollision += OnCollisionDetected;
                }
                _query.VehicleRigidbody.OnVehicleRawCollision += OnRawCollisionDetected;
                _query.VehicleRigidbody.OnVehicleTrigger += OnTriggerDetected;
                flankedCollisionSignalEdge = new FilteredSignalEdge(TimeToHigh, TimeToLowColdDownTime);
                // The edge is primed with a low signal before OnHigh is attached, so the first
                // pulse registers as a rising edge.
                flankedCollisionSignalEdge.Update(false);
                flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
            }
            _initialized = true;
        }

        private void OnCollisionSignalEdgeDetected()
        {
            FireInfractionEvent();
        }

        private void OnTriggerDetected(UnityEngine.Collider obj)
        {
            GameObject collision = obj.gameObject;
            // The category is reset first, so a non-cone trigger leaves the default category in
            // place.
            category = defaultCategory;
            if (collision.layer == pGroundLayer || collision.layer == pGroundTerrainLayer || collision.layer == _pSandTerrainLayer)
                return;
            if (collision.CompareTag("Carriable"))
                return;
            if (collision.GetComponentInParent<MultiTag>() && MultiTagUtils.HasTag(collision, Tags.Cone))
            {
                // The cone id and category come from the TagsToCheck entry whose InfractionId is
                // ConeCollision.
                id = TagsToCheck.Find(x => x.InfractionId == InfractionId.ConeCollision).InfractionId;
                category = TagsToCheck.Find(x => x.InfractionId == InfractionId.ConeCollision).category;
                if (!_infractionSent)
                {
                    _infractionSent = true;
                    _isInfringing = true;
                    // Trigger pulses last only 0.05 s, so repeated cone hits can rearm quickly.
                    StartCoroutine(SetTriggerInfractionToFalse());
                }
            }
        }

        private void OnCollisionDetected(CollisionData obj)
        {
            if (!this.gameObject.activeSelf)
                return;
            GameObject collision = obj.LastContactedCollider.gameObject;
            if (collision.layer == pGroundLayer || collision.layer == pGroundTerrainLayer || collision.layer == _pSandTerrainLayer)
                return;
            if (collision.CompareTag("Carriable"))
                return;
            // The loop stops at the first entry whose tag matches. Every non-matching entry before
            // it writes the default Collision id. For example, with entries [Cone, Wall] and a
            // wall hit, the first pass sets Collision and the second sets the Wall entry. If no
            // entry matches, Collision remains.
            if (collision.GetComponentInParent<MultiTag>())
            {
                foreach (var item in TagsToCheck)
                {
                    if (MultiTagUtils.HasTag(collision, item.Tag))
                    {
                        // A Soft match returns without starting a pulse and leaves the contact to
                        // OnRawCollisionDetected.
                        if (item.collisionIntensity == CollisionIntensity.Soft)
                            return;
                        id = item.InfractionId;
                        category = item.category;
                        break;
                    }
                    else
                    {
                        category = defaultCategory;
                        id = InfractionId.Collision;
                    }
                }
                // A train contact still counts as a collision, and it also schedules a respawn and
                // hides the train two seconds later.
                if (MultiTagUtils.HasTag(collision, Tags.Train))
                    StartCoroutine(SpawnOnCollisionWithTrain(collision, 2f));
            }
            else if (collision.layer == pUserVehicleLayer && vehicleService.IsRemoteVehicle(collision.transform))
            {
                category = defaultCategory;
                id = InfractionId.InstructorCollision;
            }
            else
            {
                category = defaultCategory;
                id = InfractionId.Collision;
            }
            // Id and category are overwritten even while a pulse is running, so a later contact
            // within the 1 s window changes which counter the eventual event increments.
            if (!_infractionSent)
            {
                _infractionSent = true;
                _isInfringing = true;
                StartCoroutine(SetInfractionToFalse());
            }

        }

        private void OnRawCollisionDetected(UnityEngine.Collider obj)
        {
            // While a pulse is active, raw contacts are dropped entirely, including their
            // classification.
            if (_infractionSent)
                return;
            GameObject collision = obj.gameObject;
            if (collision.layer == pGroundLayer || collision.layer == pGroundTerrainLayer || collision.layer == _pSandTerrainLayer)
                return;
            if (collision.CompareTag("Carriable"))
                return;
            if (collision.GetComponentInParent<MultiTag>() != null)
            {
                foreach (var item in TagsToCheck)
                {
                    // Only Soft entries are considered here. The first matching entry wins and
                    // starts a 1 s pulse.
                    if (item.collisionIntensity == CollisionIntensity.Soft && MultiTagUtils.HasTag(collision, item.Tag))
                    {
                        id = item.InfractionId;
                        category = item.category;
                        _infractionSent = true;
                        _isInfringing = true;
                        StartCoroutine(SetInfractionToFalse());
                        return;
                    }
                }
            }
        }

        private IEnumerator SpawnOnCollisionWithTrain(GameObject go, float time)
        {
            // This is scaled-time WaitForSeconds, so it pauses when Time.timeScale is 0.
            yield return new WaitForSeconds(time);
            vehicleSpawnerService.RequestSpawn();
            // Deactivates the GameObject of the nearest parent Rigidbody of the contacted
            // collider.
            go.GetComponentInParent<Rigidbody>().gameObject.SetActive(false);
        }


        protected override void FireInfractionEvent()
        {
            // Ids not seeded in Init are not counted, but the base event still fires.
            if (_countDictionary.ContainsKey(id))
                _countDictionary[id]++;
            base.FireInfractionEvent();
        }

        private IEnumerator SetInfractionToFalse()
        {
            yield return setInfractionToFalseCooldown;
            _isInfringing = false;
            _infractionSent = false;
        }

        private IEnumerator SetTriggerInfractionToFalse()
        {
            yield return triggerInfractionToFalseCooldown;
            _isInfringing = false;
            _infractionSent = false;
        }
        private void Update()
        {
            // Each frame passes the pulse flag to the edge. A pulse held for 1 s or 0.05 s becomes
            // one rising edge.
            flankedCollisionSignalEdge?.Update(_isInfringing);
        }

        private void OnEnable()
        {
            // Before Init, or when the vehicle had no dynamics, the edge does not exist and there
            // is nothing to attach.
            if (_query == null)
            {
                return;
            }
            flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
        }

        private void OnDisable()
        {
            if (_query == null)
            {
                return;
            }
            flankedCollisionSignalEdge.OnHigh -= OnCollisionSignalEdgeDetected;
        }

        public override void Dispose()
        {
            // The count dictionary is cleared and released first, so EventCount must not be read
            // after Dispose.
            _countDictionary.Clear();
            _countDictionary = null;
            // Handlers are detached only if Init ran and the dynamics object is still present.
            // Trailers are enumerated again from the service.
            if (_initialized && ObjectUtil.IsNotNull(_query))
            {
                _query.VehicleRigidbody.OnVehicleCollision -= OnCollisionDetected;
                foreach (IUserVehicle trailer in vehicleService.Trailers)
                {
                    trailer.Dynamics.VehicleRigidbody.OnVehicleCollision -= OnCollisionDetected;
                }
                _query.VehicleRigidbody.OnVehicleTrigger -= OnTriggerDetected;
                _query.VehicleRigidbody.OnVehicleRawCollision -= OnRawCollisionDetected;
            }
            base.Dispose();
        }
    }
}
