/*
 * Holds two category GameObjects, a list of spawn Selectables and four individually named spawn
 * Selectables.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_Spawn : AbstractHComponentDescriptor
    {
        public GameObject InstructorPositionCategory;

        public GameObject InstructorSpawnOnDemandCategory;

        public List<Selectable> SpawnButtons;

        public Selectable SpawnFrontSelectable;

        public Selectable SpawnBackSelectable;

        public Selectable Spawn10ForwardSelectable;

        public Selectable Spawn10BackwardSelectable;
    }
}
