/*
 * Declares the inspector-serialized groupings that HUD descriptor components use to hand their UI
 * references (images, texts, needle pivots, sliders) to the components that drive them. It also
 * holds the shared selection state and the root panel. Each nested struct only holds references
 * and limits set in the Unity inspector and contains no logic. Concrete descriptors derive from
 * the abstract class, expose fields of these struct types, and get RootPanel filled from their own
 * RectTransform when Unity calls Awake.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public abstract class AbstractHComponentDescriptor : MonoBehaviour, IHComponentDescriptor
    {
        /// <summary>
        /// Groups the opening image, the button and the option objects of one category so they can
        /// be assigned together as a single inspector field.
        /// </summary>
        [Serializable]
        public struct InstructorCategoryComponent
        {
            [SerializeField]
            public Image OpeningSprite;

            [SerializeField]
            public Button CategoryButton;

            [SerializeField]
            public GameObject[] CategoryOptions;
        }

        /// <summary>
        /// Numeric range paired with the images that make up one bar; the struct stores the limits
        /// but does no scaling itself.
        /// </summary>
        [Serializable]
        public struct Bar
        {
            public float MinValue;

            public float MaxValue;

            public Image[] BarComponents;
        }

        /// <summary>
        /// Needle setup: the Transform that gets rotated, a speed value, and a value range mapped
        /// onto a z-rotation range. HCOM_PI_140_ArticulationPositionNorm passes this struct by
        /// value to its needle coroutines, so changes made to such a copy do not reach the
        /// descriptor.
        /// </summary>
        [Serializable]
        public struct Needle
        {
            public Transform Pivot;

            public float Velocity;

            [Header("These values may be overwritten")]
            public int MinValue;

            public int MaxValue;

            [Header(" ")]
            public float MinValueRotation;

            public float MaxValueRotation;
        }

        /// <summary>
        /// Digit positions held as arrays of legacy Text, one array per decimal place.
        /// </summary>
        [Serializable]
        public struct Percent
        {
            [SerializeField]
            public Text[] NumbersHundred;

            public Text[] NumbersTen;

            public Text[] NumbersUnit;
        }

        /// <summary>
        /// Value and unit label shown as two separate TextMeshPro texts.
        /// </summary>
        [Serializable]
        public struct UnitsDisplay
        {
            public TMP_Text ValueText;

            public TMP_Text UnitsText;
        }

        [Serializable]
        public struct VehicleGroup
        {
            [SerializeField]
            public Image vehicleImage;

            public Image[] vehicleDoors;

            public Image FrontWheel;

            public Image Ramp;
        }

        [Serializable]
        public struct ImagesArray
        {
            [SerializeField]
            public Image[] totalImages;
        }

        /// <summary>
        /// Digit positions as image arrays plus three RectTransforms named per place; the struct
        /// only holds references, so how the sliders move is decided by the component that uses it.
        /// </summary>
        [Serializable]
        public struct LedBikeKilometer
        {
            [SerializeField]
            public Image[] NumbersUnitThousand;

            public Image[] NumbersHundred;

            public Image[] NumbersTen;

            public Image[] NumbersUnit;

            public RectTransform UnitSlider;

            public RectTransform TenSlider;

            public RectTransform HundredSlider;
        }

        [Serializable]
        public struct LedExtendedBikeKilometer
        {
            [SerializeField]
            public Image[] NumbersHundredThousand;

            public Image[] NumbersTenThousand;

            public Image[] NumbersUnitThousand;

            public Image[] NumbersHundred;

            public Image[] NumbersTen;

            public Image[] NumbersUnit;

            public RectTransform UnitSlider;

            public RectTransform TenSlider;

            public RectTransform HundredSlider;
        }

        [Serializable]
        public struct LedExtendedKilometer
        {
            [SerializeField]
            public Image[] NumbersHundred;

            public Image[] NumbersTen;

            public Image[] NumbersUnit;

            public Image[] NumbersHundredThousand;

            public Image[] NumbersTenThousand;

            public Image[] NumbersUnitThousand;

            public Image[] NumbersMillion;
        }

        /// <summary>
        /// The three gear variants share the same two arrow images and differ only in how the gear
        /// is shown: an image array, a legacy Text or a TextMeshPro text.
        /// </summary>
        [Serializable]
        public struct LedGear
        {
            public Image LongGearArrow;

            public Image ShortGearArrow;

            [SerializeField]
            public Image[] Numbers;
        }

        [Serializable]
        public struct LedGearText
        {
            public Image LongGearArrow;

            public Image ShortGearArrow;

            [SerializeField]
            public Text Gear;
        }

        [Serializable]
        public struct LedGearTMPText
        {
            public Image LongGearArrow;

            public Image ShortGearArrow;

            [SerializeField]
            public TMP_Text Gear;
        }

        [Serializable]
        public struct LedKilometer
        {
            public Image KilometerUnit;

            [SerializeField]
            public Image[] NumbersHundred;

            public Image[] NumbersTen;

            public Image[] NumbersUnit;
        }

        [Serializable]
        public struct LedLitres
        {
            public Image DecimalPoint;

            [SerializeField]
            public Image[] NumbersHundred;

            public Image[] NumbersTen;

            public Image[] NumbersUnit;

            public Image[] NumbersDecimal;
        }

        [Serializable]
        public struct LedLoaderTachometer
        {
            [SerializeField]
            public Image[] NumbersUnitThousand;

            public Image[] NumbersHundred;

            public Image[] NumbersTen;

            public Image[] NumbersUnit;

            public Image Point;

            public Image RPMIndicator;
        }

        [Serializable]
        public struct LedLoaderVelocimeter
        {
            [SerializeField]
            public Image[] NumbersTen;

            public Image[] NumbersUnit;

            public Image KmhIndicator;
        }

        /// <summary>
        /// Clock display with one Image per digit and separator; ArrayLedTimer below holds the same
        /// slots as image arrays instead.
        /// </summary>
        [Serializable]
        public struct LedTimer
        {
            public Image MinuteSecondPoints;

            public Image HourMinutePoints;

            [SerializeField]
            public Image NumbersTenMinute;

            public Image NumbersUnitMinute;

            public Image NumbersTenHour;

            public Image NumbersUnitHour;

            public Image NumbersTenSecond;

            public Image NumbersUnitSecond;
        }

        [Serializable]
        public struct ArrayLedTimer
        {
            public Image MinuteSecondPoints;

            public Image HourMinutePoints;

            [SerializeField]
            public Image[] NumbersTenMinute;

            public Image[] NumbersUnitMinute;

            public Image[] NumbersTenHour;

            public Image[] NumbersUnitHour;

            public Image[] NumbersTenSecond;

            public Image[] NumbersUnitSecond;
        }

        [Serializable]
        public struct TonsCargo
        {
            [SerializeField]
            public Text[] NumbersUnitThousand;

            public Text[] NumbersHundred;

            public Text[] NumbersTen;

            public Text[] NumbersUnit;
        }

        /// <summary>
        /// Serialized backing field for CategoryComponent, assigned in the inspector.
        /// </summary>
        public InstructorCategoryComponent categoryComponent;

        /// <summary>
        /// Settable by any caller; nothing in this class reads or writes the two selection
        /// properties.
        /// </summary>
        public GameObject SelectedGUIElement { get; set; }

        public GameObject PreviousGUIElement { get; set; }

        public RectTransform RootPanel { get; set; }

        /// <summary>
        /// Returns a copy because the type is a struct, so setting fields on the returned value
        /// leaves categoryComponent unchanged; write to the field itself to change it.
        /// </summary>
        public InstructorCategoryComponent CategoryComponent
        {
            get
            {
                return categoryComponent;
            }
        }

        /// <summary>
        /// Caches this object's RectTransform as RootPanel. Subclasses that override Awake must
        /// call base.Awake or RootPanel stays unset; on an object without a RectTransform,
        /// GetComponent finds nothing and RootPanel compares equal to null.
        /// </summary>
        protected virtual void Awake()
        {
            RootPanel = gameObject.GetComponent<RectTransform>();
        }
    }
}
