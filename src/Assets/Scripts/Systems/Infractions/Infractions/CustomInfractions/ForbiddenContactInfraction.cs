/*
 * Raises an infraction when the vehicle's forbidden-contact component reports touching an object
 * that carries one of the configured tags. Before firing, it copies that entry's infraction id and
 * category into the inherited id and category, then counts events per id. The first match sets a
 * flag, and a 5-second coroutine clears it; matches arriving while the flag is set are skipped.
 * EventCount reports the count for whichever id was set last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class ForbiddenContactInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// One configurable rule: contact with an object carrying Tag is reported under this
        /// category and InfractionId.
        /// </summary>
        [Serializable]
        public class TagInfractionId
        {
            public Tags Tag;
            public Category category;
            public InfractionId InfractionId;
        }

        public List<TagInfractionId> TagsToCheck;

        /// <summary>
        /// Event count per infraction id. It is seeded in Init with ForbiddenContact plus each
        /// configured id, and duplicate ids share one entry.
        /// </summary>
        private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();

        private IVehicleService vehicleService;
        private IForbiddenContact _forbiddenContactComp;
        private bool _isInfringing;

        /// <summary>
        /// One instance is reused by every cooldown coroutine. It waits 5 seconds of scaled game
        /// time.
        /// </summary>
        private readonly WaitForSeconds setInfractionToFalseCooldown = new WaitForSeconds(5f);

        [Inject]
        private void Resolve(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // Subscribes at injection rather than in Init; Dispose removes both handlers.
            _forbiddenContactComp = this.vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IForbiddenContact>();
            if (_forbiddenContactComp != null)
            {
                _forbiddenContactComp.OnForbiddenContact += OnForbiddenDetected;
                _forbiddenContactComp.OnAllowedContact += OnAllowedContact;
            }
        }

        public override void Init()
        {
            // Init must not run again before Dispose clears the dictionary, because Dictionary.Add
            // throws on an existing key.
            _countDictionary.Add(InfractionId.ForbiddenContact, 0);
            foreach (var item in TagsToCheck)
            {
                if (!_countDictionary.ContainsKey(item.InfractionId))
                {
                    _countDictionary.Add(item.InfractionId, 0);
                }
            }
        }

        private void OnForbiddenDetected(GameObject gOContacted)
        {
            foreach (var item in TagsToCheck)
            {
                // Entries are tried in list order. For an object carrying two configured tags,
                // only the first matching entry fires, because the flag it sets makes later
                // matches continue.
                if (gOContacted.GetComponent<MultiTag>() != null && MultiTagUtils.HasTag(gOContacted, item.Tag))
                {
                    if (_isInfringing)
                        continue;

                    // Setting these before FireInfractionEvent makes the override count under this
                    // id and report this category.
                    id = item.InfractionId;
                    category = item.category;
                    _isInfringing = true;
                    // The cooldown starts before the event fires, so the flag drops 5 seconds
                    // after the contact whatever listeners do.
                    StartCoroutine(SetInfractionToFalse());
                    FireInfractionEvent();
                }
            }
        }

        private IEnumerator SetInfractionToFalse()
        {
            yield return setInfractionToFalseCooldown;
            _isInfringing = false;
        }

        private void OnAllowedContact()
        {
            // Allowed contact also starts a cooldown. Each call runs its own coroutine, and each
            // one sets the flag to false when its 5 seconds end.
            StartCoroutine(SetInfractionToFalse());
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }
        
        public override void Dispose()
        {

            _countDictionary.Clear();

            if (_forbiddenContactComp != null)
            {
                _forbiddenContactComp.OnForbiddenContact -= OnForbiddenDetected;
                _forbiddenContactComp.OnAllowedContact -= OnAllowedContact;
            }
            base.Dispose();
        }

        protected override void FireInfractionEvent()
        {
            // Ids absent from the dictionary are not counted, but the event still fires.
            if (_countDictionary.ContainsKey(id))
            {
                _countDictionary[id] = _countDictionary[id] + 1;
            }
            base.FireInfractionEvent();
        }

        public override int EventCount 
        {
            get
            {
                // Returns 0 before Init seeds the dictionary and after Dispose clears it;
                // otherwise it returns the count stored for the current id.
                if(_countDictionary.Count != 0)
                {
                    return _countDictionary[id];
                }
                else
                {
                    return 0;
                }
            }
        }
            
    }
}
