/*
 * Core scenery data: the asphalt ground type, the allowed physic materials, the scene centre and
 * radius, an infraction filter, a height range and whether the scene has a lake. SceneryService
 * resolves it per scenery, like the other ScenerySetting assets.
 */
using UnityEngine;
using TellaDor.Services.Infraction;

namespace TellaDor.Services.SceneryService
{
	[System.Serializable]
	[CreateAssetMenu (fileName = "BasicScenerySetting.asset", menuName = "ScenerySetting/Basic ScenerySetting", order = 2000)]
	public class BasicScenerySetting : ScenerySetting
	{
		public AsphaltGroundType asphaltGround;
		public PhysicMaterial[] allowedGrounds;
        /// <summary>
        /// Defaults to (5000, 5000, 5000) for assets created from this class.
        /// </summary>
        public Vector3 unusedAssetsPosition = new Vector3(5000, 5000, 5000);
        
        public Vector3 SceneryCentre;
        [Tooltip("Half of the upper side of the scene.")]
        public float SceneryRadius;

        public InfractionFilter InfractionFilter;

        public SceneryHeight Height;
        public bool SceneryHasLake;
	
        [System.Serializable]
        public class SceneryHeight
        {
            /// <summary>
            /// The default range spans -55 to 55.
            /// </summary>
            public float min = -55;
            public float max = 55f;
        }
    }
}
