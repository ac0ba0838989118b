/*
 * Serializable camera placement data for a vehicle. It is held both in an obsolete flat list
 * looked up by index and in a dictionary mapping each screen number to that screen's list of
 * cameras.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.tellador.CommonTools.Utils;
using UnityEngine;
using Object = UnityEngine.Object;
using TellaDor.Services.ProductService;


namespace TellaDor
{
    [Serializable]
    public class CameraData
    {
        public CameraData()
        {
        }

        /// <summary>
        /// This is the key GetData matches on, not the entry's position in the list.
        /// </summary>
        [SerializeField] public int index;
        [SerializeField] public Vector3 position;
        [SerializeField] public Vector3 orientation;

        /// <summary>
        /// Stores the vertical field of view. The horizontal and vertical frustum values sit
        /// alongside the overrideFrustum flag.
        /// </summary>
        [Tooltip("Field of view vertical")] [SerializeField]
        public float fieldOfView;

        [SerializeField] public bool overrideFrustum;
        [SerializeField] public float horizontalFrustum;
        [SerializeField] public float verticalFrustum;
    }

    [Serializable]
    public class CameraVehicleData : ScriptableObject
    {
        [Obsolete] 
        [SerializeField]
        public List<CameraData> vehicleCameraDatas = new List<CameraData>();

        [Obsolete]
        public CameraData GetData(int index)
        {
            // First throws InvalidOperationException when no entry has this index. If several
            // entries share the index, the earliest one wins.
            return vehicleCameraDatas.First(data => data.index == index);
        }

        [Header("VehicleScreenData")]
        [SerializeField]
        public SerializableDictionary<TellaDor.Services.ProductService.ProductParams.TScreenNumber, List<CameraData>> vehicleScreenData =
            new SerializableDictionary<TellaDor.Services.ProductService.ProductParams.TScreenNumber, List<CameraData>>();

        /// <summary>
        /// Passes straight through to the dictionary's TryGetValue for the given screen number.
        /// </summary>
        public bool TryGetValue(TellaDor.Services.ProductService.ProductParams.TScreenNumber index, out List<CameraData> screenData)
        {
            return vehicleScreenData.TryGetValue(index, out screenData);
        }
    }
}
