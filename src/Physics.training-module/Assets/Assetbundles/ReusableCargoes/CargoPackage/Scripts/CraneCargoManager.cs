/*
 * Collects every cargo and download-zone descriptor in the scene when Initialize is called, marks
 * the cargoes as initialized and indexes the zones by GameObject name. It tracks the hooked cargo
 * through the hook controller's events: hooking selects a cargo and a release attempt clears it.
 * Initialize must run before GetDownloadZone, because the dictionary is null until then. Dispose
 * unsubscribes and clears the index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manager responsible for generating, controlling and destroying
/// all instances of cargoes and download zones.
/// </summary>
public class CraneCargoManager : MonoBehaviour, ICraneCargoManager
{
    [SerializeField]
    private CraneCargoDescriptor[] _craneCargoDescriptors;

    [SerializeField]
    private DownloadCargoZoneDescriptor[] _downloadCargoZoneDescriptors;

    private Dictionary<string, DownloadCargoZoneDescriptor> _downloadCargoZoneDict;
    
    // Reference of the current cargo descriptor selected to download
    private CraneCargoDescriptor _currentCargoDescriptor;
    private IHookCargoController _hookCargoController;

    #region Getters and Setters
    public CraneCargoDescriptor[] CraneCargoDescriptors
    {
        get { return _craneCargoDescriptors; }
    }
    #endregion

    #region Public API Methods
    public void Initialize(IHookCargoController hookCargoController)
    {
        _hookCargoController = hookCargoController;

        // The true argument includes inactive objects, and the results replace any arrays
        // serialized in the inspector.
        _craneCargoDescriptors = FindObjectsOfType<CraneCargoDescriptor>(true);
        _downloadCargoZoneDescriptors = FindObjectsOfType<DownloadCargoZoneDescriptor>(true);

        foreach (CraneCargoDescriptor craneCargo in _craneCargoDescriptors)
        {
            craneCargo.Initialize();
            Debug.Log("[CraneCargoManager] " + craneCargo.ToString());
        }

        _downloadCargoZoneDict = new Dictionary<string, DownloadCargoZoneDescriptor>();
        foreach (DownloadCargoZoneDescriptor zone in _downloadCargoZoneDescriptors)
        {
            // Dictionary.Add throws on a repeated key, so every zone GameObject name must be
            // unique.
            _downloadCargoZoneDict.Add(zone.name, zone);
        }

        // Each call adds another subscription, so Initialize should run once per controller.
        hookCargoController.OnCargoHooked += SetCurrentCargo;
        hookCargoController.OnCargoReleaseAttempt += TryReleaseCargo;
    }

    public DownloadCargoZoneDescriptor GetDownloadZone(string name)
    {
        // Unknown names yield null instead of an exception.
        if (!_downloadCargoZoneDict.ContainsKey(name))
        {
            return null;
        }

        return _downloadCargoZoneDict[name];
    }
    #endregion

    #region Private Methods
    private void SetCurrentCargo(CraneCargoDescriptor craneCargoDescriptor)
    {
        _currentCargoDescriptor = craneCargoDescriptor;
    }

    private void TryReleaseCargo(bool isReleasing)
    {
        // A false flag keeps the current selection.
        if (isReleasing)
        {
            // We are already releasing, or just released the cargo, so deselect it
            _currentCargoDescriptor = null;
        }
    }

    public void Dispose()
    {
        // Null when Initialize never ran, in which case there is nothing to unsubscribe.
        if (_hookCargoController != null)
        {
            _hookCargoController.OnCargoHooked -= SetCurrentCargo;
            _hookCargoController.OnCargoReleaseAttempt -= TryReleaseCargo;
        }

        _downloadCargoZoneDict?.Clear();
    }
    #endregion
}
