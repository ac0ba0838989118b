/*
 * Per-daytime post-processing preset holding up to three profile prefabs, for the main, rearview
 * and passenger views; PostProcessingManager instantiates each one that is not null.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.PostProcessing
{
    [Serializable]
    public class PostProcessingModifier
    {
        [SerializeField] private GameObject _mainPostProcessingProfile;
        [SerializeField] private GameObject _rearviewPostProcessingProfile;
        [SerializeField] private GameObject _passengerProcessingProfile;

        public GameObject MainPostProcessingProfile
        {
            set => _mainPostProcessingProfile = value;
            get => _mainPostProcessingProfile;
        }

        public GameObject RearviewPostProcessingProfile
        {
            set => _rearviewPostProcessingProfile = value;
            get => _rearviewPostProcessingProfile;
        }

        public GameObject PassengerPostProcessingProfile
        {
            set => _passengerProcessingProfile = value;
            get => _passengerProcessingProfile;
        }
    }
}
