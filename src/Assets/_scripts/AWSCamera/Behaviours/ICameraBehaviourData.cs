/*
 * Shared base for camera behaviour data assets. It is a ScriptableObject whose serialized ID is
 * kept, while behaviour, target, pivot and pivot type are set at runtime. Subclasses set the
 * behaviour and pivot type in their constructors.
 */
using UnityEngine;
using System;

namespace TellaDor.Services.AWSCamera{
    
    public abstract class AbstractCameraBehaviourData : ScriptableObject, ICameraBehaviourData
    {
        [SerializeField]
        protected string id;
        /// <summary>
        /// Because it is NonSerialized, the pivot type is not saved with the asset and keeps the
        /// constructor's value.
        /// </summary>
        [NonSerialized]
        protected PIVOT_TYPE pivotType;

        public PIVOT_TYPE PivotType {
            get { return pivotType; }
            set { pivotType = value; } 
        }

        public string ID {
            get { return id; }
            set { id = value; }   
        }

        public CAMERA_BEHAVIOUR Behaviour { get; set; }
        public GameObject Target { get; set; }
        public Pivot Pivot { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone shares its Target and Pivot
        /// references with the source.
        /// </summary>
        public ICameraBehaviourData Copy(){
            return (AbstractCameraBehaviourData) MemberwiseClone();
        }

        public override string ToString(){
            return string.Format("{0}: ID [{1}], Behaviour [{2}]", this.GetType().Name, ID, Behaviour);
        }
    }
}
