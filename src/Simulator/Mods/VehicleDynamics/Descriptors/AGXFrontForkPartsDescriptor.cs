using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics.Descriptors.Algoryx
{
    /// <summary>
    /// The parts of an AGX forklift's front: the back and chassis, the three columns of the mast, the fork nails (and the
    /// outer ones of a forklift with side selectors) and the wheels, which the replay and the network follow.
    /// </summary>
    [DisallowMultipleComponent]
    public class AGXFrontForkPartsDescriptor : BaseVehicleDescriptor
    {
        public GameObject Back;
        public GameObject Chasis;
        public GameObject ExtColumn;
        public GameObject MidColumn;
        public GameObject IntColumn;
        public GameObject LeftForkNail;
        public GameObject RightForkNail;
        public GameObject OuterLeftForkNail;
        public GameObject OuterRightForkNail;
        public List<Transform> Wheels = new List<Transform>();
    }
}
