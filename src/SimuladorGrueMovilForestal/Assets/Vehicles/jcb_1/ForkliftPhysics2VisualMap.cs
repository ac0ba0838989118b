/*
 * Holds serialized Transform references for a forklift's chassis, fork, mast columns, wheels and
 * fork extensors, grouped under inspector headers. The class computes nothing from them itself.
 */
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class ForkliftPhysics2VisualMap : BaseVehicleComponent
    {


        /// <summary>
        /// FormerlySerializedAs makes Unity also load data saved under the name Chasis into this
        /// field, so assets serialized with that name keep their assignment. The same holds for the
        /// other attributed fields below.
        /// </summary>
        [Header("Vehicle")]
        [UnityEngine.Serialization.FormerlySerializedAs("Chasis")]
        public Transform ChasisParent;


        [Header("Fork")]
        [UnityEngine.Serialization.FormerlySerializedAs("RightForkNail")]
        public Transform
        RightForkNailParent;

        [UnityEngine.Serialization.FormerlySerializedAs("LeftForkNail")]
        public Transform
        LeftForkNailParent;

        /// <summary>
        /// The outer fork nails carry no FormerlySerializedAs, so only data saved under these exact
        /// names fills them.
        /// </summary>
        public Transform OuterLeftForkNailParent;

        public Transform OuterRightForkNailParent;

        [UnityEngine.Serialization.FormerlySerializedAs("Back")]
        public Transform
        BackParent;


        [Header("Mast")]
        [UnityEngine.Serialization.FormerlySerializedAs("IntColumn")]
        public Transform
        IntColumnParent;

        [UnityEngine.Serialization.FormerlySerializedAs("MidColumn")]
        public Transform
        MidColumnParent;

        [UnityEngine.Serialization.FormerlySerializedAs("ExtColumn")]
        public Transform
        ExtColumnParent;


        [Header("Wheels")]
        [Tooltip("Las ruedas deben ser incluidas en orden desde el eje delantero empezando por la izquierda (FL,FR,RL,RR, etc)")]
        public List<Transform> Wheels;

        [Header("Fork Extensor")]
        public Transform
        ForkExtensor1;
        public Transform
        ForkExtensor2;

        public override void Init()
        {
            foreach (var wheel in Wheels)
            {
            }
          
        }

    }

}
