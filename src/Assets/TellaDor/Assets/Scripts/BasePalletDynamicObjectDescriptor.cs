/*
 * Holds the shared base for pallet and prop descriptor components: a catalogue of public name
 * constants, two overridable name properties, an editor gizmo and an icon toggle. The constants
 * come as plain pallet names, names with a _TM suffix, and pairs of _TM and _AGX names for 3D
 * props, which subclasses may return from PrefabName and TMPlaceholderName. Apart from the
 * TMPlaceholderName default, nothing in the class reads the constants, and as plain strings they
 * only match text with the same spelling, spaces, parentheses and case. In the Scene view every
 * descriptor is marked by a short vertical line above its pivot, gray normally and green when
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tellador.DynamicObject.Descriptors {
    public abstract class BaseDynamicObjectDescriptor : MonoBehaviour
    {
        /// <summary>
        /// One world unit up the y axis. Both gizmo methods draw from transform.position + (0, 1,
        /// 0) down to transform.position, so the marker is a 1-unit stub standing on the object's
        /// pivot.
        /// </summary>
        private static readonly Vector3 _offSet = new Vector3(0f, 1f, 0f);
        /// <summary>
        /// Pallet names without a suffix. Each value keeps its spaces and parentheses, and changing
        /// one changes what any comparison against it will match.
        /// </summary>
        public const string PALLET_SPLIT_8BOXES_NAME = "Pallet Of Packages (Splitted) 8 Boxes";
        public const string PALLET_NORMAL_BARRELS_NAME = "Pallet Of Barrels (Normal Weight)";
        public const string PALLET_HEAVY_BARRELS_NAME = "Pallet Of Barrels (Heavy Weight)";
        public const string PALLET_NORMAL_MERGEDBOXES_NAME = "Pallet Of Packages (Merged) (Normal Weight)";
        public const string PALLET_NORMAL_MERGEDBOXES_WRAPPED_NAME = "Pallet Of Packages (Merged) (Normal Weight) Wrapped";
        public const string PALLET_HEAVY_MERGEDBOXES_NAME = "Pallet Of Packages (Merged) (Heavy Weight)";
        public const string PALLET_HEAVY_MERGEDBOXES_WRAPPED_NAME = "Pallet Of Packages (Merged) (Heavy Weight) Wrapped";
        public const string PALLET_TALL_WRAPPED_NAME = "Pallet Of Packages Tall (Merged) (Heavy Weight) Wrapped";
        public const string PALLET_BOTTLES_WRAPPED_NAME = "Pallet Of Bottles Wrapped";
        public const string PALLET_WATER_BOTTLES_WRAPPED_NAME = "Pallet Of Water Bottles Wrapped";
        public const string PALLET_BOX_BOTTLES_NAME = "Pallet Of Bottles Box";

        /// <summary>
        /// These names follow a different pattern (underscores, _PF, AGX) from the ones above, so
        /// no rule derives one family from the other and each value is written out in full.
        /// </summary>
        public const string PALLET_TALL_NAME = "Pallet Of Packages_Tall (Merged)";
        public const string PALLET_TUBES_NAME = "Pallet Of Tubes";
        public const string PALLET_REEL_NAME = "Reel_Pallet_PF";
        public const string PALLETAGX_NAME = "Pallet Empty AGX";
        public const string CONEAGX_NAME = "ConeAGX_PF";
        public const string POSTAGX_NAME = "Post_AGX";

        /// <summary>
        /// Counterparts carrying a _TM suffix. They are paired only by constant name: several
        /// values are not the plain value plus "_TM" (PALLET_TALL_NAME_TM, CONEAGX_NAME_TM and
        /// POSTAGX_NAME_TM differ), so these cannot be built by appending the suffix.
        /// </summary>
        public const string PALLET_SPLIT_8BOXES_NAME_TM = "Pallet Of Packages (Splitted) 8 Boxes_TM";
        public const string PALLET_NORMAL_BARRELS_NAME_TM = "Pallet Of Barrels (Normal Weight)_TM";
        public const string PALLET_HEAVY_BARRELS_NAME_TM = "Pallet Of Barrels (Heavy Weight)_TM";
        public const string PALLET_NORMAL_MERGEDBOXES_NAME_TM = "Pallet Of Packages (Merged) (Normal Weight)_TM";
        public const string PALLET_NORMAL_MERGEDBOXES_WRAPPED_NAME_TM = "Pallet Of Packages (Merged) (Normal Weight)_TM";
        public const string PALLET_HEAVY_MERGEDBOXES_NAME_TM = "Pallet Of Packages (Merged) (Heavy Weight)_TM";
        public const string PALLET_HEAVY_MERGEDBOXES_WRAPPED_NAME_TM = "Pallet Of Packages (Merged) (Heavy Weight)_TM";
        public const string PALLET_TALL_WRAPPED_NAME_TM = "Pallet Of Packages Tall (Merged) (Heavy Weight) Wrapped_TM";
        public const string PALLET_BOTTLES_WRAPPED_NAME_TM = "Pallet Of Bottles Wrapped_TM";
        public const string PALLET_WATER_BOTTLES_WRAPPED_NAME_TM = "Pallet Of Water Bottles Wrapped_TM";
        public const string PALLET_TALL_NAME_TM = "Pallet Of Packages Tall (Merged) (Heavy Weight) Wrapped_TM";
        public const string PALLET_TUBES_NAME_TM = "Pallet Of Tubes_TM";
        public const string PALLET_REEL_NAME_TM = "Reel_Pallet_PF_TM";
        public const string PALLETAGX_NAME_TM = "Pallet Empty AGX_TM";
        public const string PALLET_BOX_BOTTLES_NAME_TM = "Pallet Of Bottles Box_TM";
        public const string CONEAGX_NAME_TM = "Cone_PF";
        public const string POSTAGX_NAME_TM = "SMB_Exercise_PF_TM";

        //modelo 3D Elementos AGX
        public const string NPC_CAT_982XE2_Prop_PF_TM = "NPC_CAT_982XE2_Prop_PF_TM";
        public const string NPC_CAT_982XE2_Prop_PF_AGX = "NPC_CAT_982XE2_Prop_PF_AGX_Variant";

        public const string NPC_CAT374_Prop_PF_TM = "NPC_CAT374_Prop_PF_Variant_TM";
        public const string NPC_CAT374_Prop_PF_AGX = "NPC_CAT374_Prop_PF_AGX_Variant";

        public const string NPC_Caterpillar775G_StaticPose_Prop_PF_TM = "NPC_Caterpillar775G_StaticPose_Prop_PF_TM";
        public const string NPC_Caterpillar775G_StaticPose_Prop_PF_AGX = "NPC_Caterpillar775G_StaticPose_Prop_PF_AGX_Variant";

        //modelo 3D Elementos AGX Con Carga
        public const string NPC_Caterpillar775G_StaticLoadProp_PF_TM = "NPC_Caterpillar775G_StaticLoadProp_PF Variant_TM";
        public const string NPC_Caterpillar775G_StaticLoadProp_PF_Variant = "NPC_Caterpillar775G_StaticLoadProp_PF AGX Variant";

        public const string DumperAD63_LoadProp_TM = "DumperAD63_LoadProp Variant_TM";
        public const string DumperAD63_LoadProp_Variant = "DumperAD63_LoadProp AGX Variant";

        public const string Chancadora_Prop_PF_TM = "Chancadora_Prop_PF_Variant_TM";
        public const string Chancadora_Prop_PF_AGX = "Chancadora_Prop_PF_AGX_Variant";

        public const string NPC_EX3600_Prop_PF_TM = "NPC_EX3600_Prop_PF_Variant_TM";
        public const string NPC_EX3600_Prop_PF_AGX_Variant = "NPC_EX3600_Prop_PF_AGX_Variant";


        public const string ConstructionTruck_TM = "Truck_PF Variant_TM";
        public const string ConstructionTruck_AGX = "Truck_PF AGX Variant";

        public const string TolvaRamp_TM = "tolvaRamp_PF Variant_TM";
        public const string TolvaRamp_AGX = "tolvaRamp_PF AGX Variant";

        /// <summary>
        /// Gantry values write the height with a comma decimal separator inside the string, while
        /// the constant names spell it in metres and centimetres; HeightGantry_3m60cm holds "3,6m".
        /// </summary>
        public const string HeightGantry_3m60cm_TM = "heightLimitGantry_3,6m_PF_Variant_TM";
        public const string HeightGantry_3m60cm_AGX = "heightLimitGantry_3,6m_PF_AGX_Variant";

        public const string HeightGantry_6m50cm_TM = "heightLimitGantry_6,5m_PF_Variant_TM";
        public const string HeightGantry_6m50cm_AGX = "heightLimitGantry_6,5m_PF_AGX_Variant";

        public const string HeightGantry_8m_TM = "heightLimitGantry_8m_PF_Variant_TM";
        public const string HeightGantry_8m_AGX = "heightLimitGantry_8m_PF_AGX_Variant";

        public const string HeightGantry_14m50cm_TM = "heightLimitGantry_14,5m_PF_Variant_TM";
        public const string HeightGantry_14m50cm_AGX = "heightLimitGantry_14,5m_PF_AGX_Variant";

        /// <summary>
        /// Rod_AGX has no _TM constant of its own in this class; its value shares the
        /// SMB_Exercise_PF base with POSTAGX_NAME_TM.
        /// </summary>
        public const string BigCone_TM = "BigCone_PF";
        public const string BigCone_AGX = "BigCone_PF_Base_AGX_Variant";
        public const string Rod_AGX = "SMB_Exercise_PF_AGX_Variant";

        //CRUSHER TRAIN AGX
        public const string CrusherTrain_TM = "TrenDeMachaqueo_PF_Variant_TM";
        public const string CrusherTrain_AGX = "TrenDeMachaqueo_PF_AGX_Variant";

        //Small Truck
        public const string ConstructionTruckSmall_TM = "Truck_Small_PF Variant_TM";
        public const string ConstructionTruckSmall_AGX = "Truck_Small_PF AGX Variant";

        public const string TolvaSmall_TM = "tolvaSmall_PF Variant_TM";
        public const string TolvaSmall_AGX = "tolvaSmall_PF AGX Variant";

        public const string PriorityOverOncomingSign_TM = "Sig_PriorityOverOnComing_PF_Variant_TM";
        public const string PriorityOverOncomingSign_AGX = "Sig_PriorityOverOnComing_PF_AGX_Variant";

        public const string PriorityOverOncomingSignRound_TM = "Sig_PriorityOverOnComingRound_PF_Variant_TM";
        public const string PriorityOverOncomingSignRound_AGX = "Sig_PriorityOverOnComingRound_PF_AGX_Variant";

        public const string CAT993_TM = "CAT_993_PF_TM";
        public const string CAT993_AGX = "CAT_993_PF_AGX_Variant";

        public const string LiebherR9300_TM = "LiebherrR9300_Prop_PF_TM";
        public const string LiebherR9300_AGX = "LiebherrR9300_Prop_PF_AGX_Variant";

        public const string Pipeline_TM = "PipelineBasic_PF_TM";
        public const string Pipeline_AGX = "PipelineBasic_PF Variant_AGX";

        public const string DeformableMound_TM = "DeformableMound_Small_TM";
        public const string DeformableMound_AGX = "DeformableMound_Small_AGX";

        //Debe ser sobreescrito por los hijos
        public virtual string PrefabName => string.Empty;
        /// <summary>
        /// Every subclass that does not override this reports the empty-AGX-pallet _TM name.
        /// </summary>
        public virtual string TMPlaceholderName => PALLETAGX_NAME_TM;
        /// <summary>
        /// Set in the Inspector. IconVisibility dereferences it without a check, so toggling the
        /// icon throws on a descriptor whose image was left unset.
        /// </summary>
        [SerializeField] private Image image = null;

        /// <summary>
        /// Unity calls this for every descriptor in the Scene view, selected or not, so all
        /// descriptors show the gray stub.
        /// </summary>
        private void OnDrawGizmos() {
            Gizmos.color = Color.gray;
            Gizmos.DrawLine(transform.position + _offSet, transform.position);
        }

        /// <summary>
        /// Redraws the same segment in green while the object is selected, so selection shows by
        /// colour alone.
        /// </summary>
        private void OnDrawGizmosSelected() {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position + _offSet, transform.position);
        }

        /// <summary>
        /// Toggles the GameObject that holds the Image rather than the Image component, so any
        /// children of that object are shown or hidden with it.
        /// </summary>
        public void IconVisibility(bool activate) {
            image.gameObject.SetActive(activate);
        }
    }
}
