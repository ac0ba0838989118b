/*
 * References to a front-fork vehicle's parts that the scene fills in: the back, chassis and three
 * column objects, four fork nail objects, and a wheel transform list that starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics.Descriptors.Algoryx
{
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
