/*
 * Holds the inspector references of one crane cargo and exposes them through properties, along
 * with hooked and initialized flags that other code sets. Awake stores the hook trigger mesh's
 * starting material color as the default color and looks up the CargoColliderRelay on the same
 * object. Weight is read live from the rigidbody mass.
 */
using UnityEngine;

/// <summary>
/// Class used to describe a cargo in a crane,
/// containing its data and references.
/// </summary>
[System.Serializable]
public class CraneCargoDescriptor : MonoBehaviour
{
    [Header("Data")]
    [SerializeField]
    private int _id; // Unique cargo id

    [SerializeField]
    private Color _hookInTriggerColor;

    [Header("Cargo Refs")]
    [SerializeField]
    private Transform _cargoTransform;

    [SerializeField]
    private Rigidbody _cargoRigidbody;

    [SerializeField]
    private Collider _cargoCollider;

    [SerializeField]
    private Collider _cargoTrigger;

    [SerializeField]
    private GameObject _ropesGO;

    [SerializeField]
    private MeshRenderer _hookTriggerMesh;
    
    [SerializeField]
    private Transform _base;

    private CargoColliderRelay _cargoColliderRelay;
    private Color _triggerDefaultColor;
    /// <summary>
    /// Not computed here; it stays 0 until something assigns Height.
    /// </summary>
    private float _cargoHeight;
    private bool _isHooked; // If the cargo is currently hooked in the crane
    private bool _isInitialized; // If the cargo has been initialized with its data

    #region Getters and Setters
    public int ID
    {
        get { return _id; }
    }

    public float Weight
    {
        // Reads the mass on every access, so it follows later mass changes and CargoRigidbody
        // reassignments.
        get { return _cargoRigidbody.mass; }
    }

    public float Height
    {
        get { return _cargoHeight; }
        set { _cargoHeight = value; }
    }

    public Transform CargoTransform
    {
        get { return _cargoTransform; }
    }

    public Rigidbody CargoRigidbody
    {
        get { return _cargoRigidbody; }
        set { _cargoRigidbody = value; }
    }

    public Collider CargoCollider
    {
        get { return _cargoCollider; }
    }

    public Collider CargoTrigger
    {
        get { return _cargoTrigger; }
    }

    public GameObject RopesGO
    {
        get { return _ropesGO; }
    }

    public Transform Base
    {
        get { return _base; }
    }

    public bool IsHooked
    {
        get { return _isHooked; }
        set { _isHooked = value; }
    }

    public bool IsInitialized
    {
        get { return _isInitialized; }
    }

    public Color TriggerDefaultColor
    {
        get { return _triggerDefaultColor; }
    }

    public Color HookInTriggerColor
    {
        get { return _hookInTriggerColor; }
    }

    public MeshRenderer HookTriggerMesh 
    { 
        get { return _hookTriggerMesh; }
    }

    public CargoColliderRelay CargoColliderRelay
    {
        get { return _cargoColliderRelay; }
    }
    #endregion

    #region Public API Methods
    /// <summary>
    /// Initializes the cargo setting its data.
    /// </summary>
    public void Initialize()
    {
        // Only raises the flag; CraneCargoManager.Initialize calls this for each cargo it finds.
        _isInitialized = true;
    }

    public override string ToString()
    {
        return $"[Cargo] ID {_id} (Initialized {_isInitialized}): Weight {Weight} - IsHooked {_isHooked}";
    }
    #endregion

    #region Unity Methods
    private void Awake()
    {
        // Reading .material gives this renderer its own material instance, so later color changes
        // do not affect other renderers sharing the asset. The relay is null if the component is
        // absent.
        _triggerDefaultColor = _hookTriggerMesh.material.color;
        _cargoColliderRelay = GetComponent<CargoColliderRelay>();
    }
    #endregion
}
