/*
 * Mirrors windshield shader state across the network. The copy with authority reads twenty floats
 * and one color from the main skinned mesh's MaterialPropertyBlock into a SyncGlass snapshot and
 * sends it through a Command. The server relays the snapshot as a ClientRpc, and each copy without
 * authority writes the same properties back into its own block. NetStart must run first, because
 * it picks the renderer and creates the block. Without a mainSkinnedMesh both stay null, and
 * NetUpdate and ApplyGlassStatus return early. Copies without authority also call Init on the
 * child WindshieldManager.
 */
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.Networking;

public class VehicleGlassSync : NetAuthorityBehaviour
{

    #region GlassProperties

    /// <summary>
    /// Passed by value as the Command and Rpc argument, so each send carries a full copy of every
    /// property.
    /// </summary>
    struct SyncGlass
    {
        public float brokenValue;
        public float mudValue;
        public float shotValue;
        public float rainRefractionIntensity;
        public float staticRainIntensity;
        public float rainDropIntensity;
        internal float customBrokenValue;
        public float timeSpeed;
        public float distortion;
        public float dynamicDropsGrid;
        public float dynamicDropSize;
        public float vaho;
        public float staticDropsGrid;
        public float staticDropsSize;
        public float blur;
        public float speedBlur;
        public float wiperRange;
        public Color mudColor;
        public float wiperPosition;
        public float wiperIntensityForward;
        public float wiperIntensityReverse;
    }

    /// <summary>
    /// Holds the snapshot most recently sent, copied field by field at the end of NetUpdate.
    /// </summary>
    private SyncGlass glassStatus;
    /// <summary>
    /// Holds the latest values read from the block by CurrentStatus.
    /// </summary>
    private  SyncGlass currentGlassStatus;
    #endregion

    public VehicleMeshDescriptor descriptor;

    private SkinnedMeshRenderer _meshRenderer ;
    private MaterialPropertyBlock _block;
    private WindshieldManager _windshieldManagers;

    protected override void NetStart()
    {
        glassStatus = new SyncGlass();
        currentGlassStatus = new SyncGlass();

        // The Unity object check is false when nothing is assigned; descriptor itself must be set
        // already, or this line throws.
        if (descriptor.mainSkinnedMesh)
        {
            _meshRenderer = descriptor.mainSkinnedMesh;
            _block = new MaterialPropertyBlock();
            _windshieldManagers = GetComponentInChildren<WindshieldManager>();
            // Only copies that receive glass state call Init; the sending copy skips it.
            if (_windshieldManagers && !hasAuthority)
            {
                _windshieldManagers.Init(gameObject);
            }
        }
    }

    public override void OnNetworkDestroy()
    {
        // Clearing and dropping the block makes later NetUpdate calls return early.
        if (ObjectUtil.IsNotNull(_block)){
            _block.Clear();
            _block = null;
         }
    }

    private void CurrentStatus()
    {
        // Loads the renderer's current overrides into _block before reading them.
        _meshRenderer.GetPropertyBlock(_block);
        currentGlassStatus.brokenValue = _block.GetFloat("_BrokenIntensity");
        // Reads the same property as brokenValue, so the two fields always hold equal values here.
        currentGlassStatus.customBrokenValue = _block.GetFloat("_BrokenIntensity");
        currentGlassStatus.mudValue = _block.GetFloat(GlassHelper.MudGlassShaderProperty);
        currentGlassStatus.shotValue = _block.GetFloat(GlassHelper.RefractionShaderProperty);
        currentGlassStatus.rainRefractionIntensity = _block.GetFloat("_RainRefractionIntensity");
        currentGlassStatus.staticRainIntensity = _block.GetFloat(JALTALORGlassHelper.StaticRainIntensityShaderProperty);
        currentGlassStatus.rainDropIntensity  = _block.GetFloat("_RainDropIntensity");
        currentGlassStatus.timeSpeed = _block.GetFloat("_TimeSpeed");
        currentGlassStatus.distortion = _block.GetFloat("_Distortion");
        currentGlassStatus.dynamicDropsGrid = _block.GetFloat("_DynamicDropsGrid");
        currentGlassStatus.dynamicDropSize = _block.GetFloat("_DynamicDropSize");
        currentGlassStatus.vaho  = _block.GetFloat("_Vaho");
        currentGlassStatus.staticDropsGrid  = _block.GetFloat("_StaticDropsGrid");
        currentGlassStatus.staticDropsSize  = _block.GetFloat("_StaticDropSize");
        currentGlassStatus.blur  = _block.GetFloat("_Blur");
        currentGlassStatus.speedBlur  = _block.GetFloat("_SpeedBlur");
        currentGlassStatus.wiperRange  = _block.GetFloat("_WiperRange");
        currentGlassStatus.mudColor  = _block.GetColor("_MudColor");
        currentGlassStatus.wiperPosition  = _block.GetFloat("_WiperPosition");
        currentGlassStatus.wiperIntensityForward  = _block.GetFloat("_WiperIntensityForward");
        currentGlassStatus.wiperIntensityReverse  = _block.GetFloat("_WiperIntensityReverse");
    }
    /// <summary>
    /// True only when every field matches exactly; float.Equals has no tolerance, so 0.5 against
    /// 0.5000001 counts as different.
    /// </summary>
    private bool EqualStatus()
    {
        return currentGlassStatus.brokenValue.Equals(glassStatus.brokenValue) &&
        currentGlassStatus.customBrokenValue.Equals(glassStatus.customBrokenValue) &&
        currentGlassStatus.mudValue.Equals(glassStatus.mudValue)  &&
        currentGlassStatus.shotValue.Equals(glassStatus.shotValue) &&
        currentGlassStatus.rainRefractionIntensity.Equals(glassStatus.rainRefractionIntensity)  &&
        currentGlassStatus.staticRainIntensity.Equals(glassStatus.staticRainIntensity)  &&
        currentGlassStatus.rainDropIntensity.Equals(glassStatus.rainDropIntensity)  &&
        currentGlassStatus.timeSpeed.Equals(glassStatus.timeSpeed)  &&
        currentGlassStatus.distortion.Equals(glassStatus.distortion)  &&
        currentGlassStatus.dynamicDropsGrid.Equals(glassStatus.dynamicDropsGrid)  &&
        currentGlassStatus.dynamicDropSize.Equals(glassStatus.dynamicDropSize)  &&
        currentGlassStatus.vaho.Equals(glassStatus.vaho)  &&
        currentGlassStatus.staticDropsGrid.Equals(glassStatus.staticDropsGrid)  &&
        currentGlassStatus.staticDropsSize.Equals(glassStatus.staticDropsSize)  &&
        currentGlassStatus.blur.Equals(glassStatus.blur)  &&
        currentGlassStatus.speedBlur.Equals(glassStatus.speedBlur)  &&
        currentGlassStatus.wiperRange.Equals(glassStatus.wiperRange)  &&
        currentGlassStatus.mudColor.Equals(glassStatus.mudColor)  &&
        currentGlassStatus.wiperPosition.Equals(glassStatus.wiperPosition)  &&
        currentGlassStatus.wiperIntensityForward.Equals(glassStatus.wiperIntensityForward) &&
        currentGlassStatus.wiperIntensityReverse.Equals(glassStatus.wiperIntensityReverse) ;
    }

    protected override void NetUpdate()
    {
        // Only the copy with authority reads and sends, and only while the renderer and block both
        // exist.
        if (!_initialized || !hasAuthority || ObjectUtil.IsNull(_meshRenderer) || ObjectUtil.IsNull(_block))
        {
            return;
        }

        CurrentStatus();
   
     
        // Sends the full snapshot on every call, whether or not it changed.
        CmdSendGlass(currentGlassStatus);
     
        
        // After this copy, glassStatus equals the snapshot just sent.
        glassStatus.brokenValue  = currentGlassStatus.brokenValue;
        glassStatus.customBrokenValue = currentGlassStatus.customBrokenValue;
        glassStatus.mudValue  = currentGlassStatus.mudValue;
        glassStatus.shotValue = currentGlassStatus.shotValue;
        glassStatus.rainRefractionIntensity = currentGlassStatus.rainRefractionIntensity;
        glassStatus.staticRainIntensity = currentGlassStatus.staticRainIntensity;
        glassStatus.rainDropIntensity  = currentGlassStatus.rainDropIntensity;
        glassStatus.timeSpeed = currentGlassStatus.timeSpeed;
        glassStatus.distortion = currentGlassStatus.distortion;
        glassStatus.dynamicDropsGrid = currentGlassStatus.dynamicDropsGrid;
        glassStatus.dynamicDropSize = currentGlassStatus.dynamicDropSize;
        glassStatus.vaho  = currentGlassStatus.vaho;
        glassStatus.staticDropsGrid  = currentGlassStatus.staticDropsGrid;
        glassStatus.staticDropsSize  = currentGlassStatus.staticDropsSize;
        glassStatus.blur  = currentGlassStatus.blur;
        glassStatus.speedBlur  = currentGlassStatus.speedBlur;
        glassStatus.wiperRange  = currentGlassStatus.wiperRange;
        glassStatus.mudColor  = currentGlassStatus.mudColor;
        glassStatus.wiperPosition  = currentGlassStatus.wiperPosition;
        glassStatus.wiperIntensityForward  = currentGlassStatus.wiperIntensityForward;
        glassStatus.wiperIntensityReverse  = currentGlassStatus.wiperIntensityReverse;

    }

  [Command (channel = 2)]
    private void CmdSendGlass(SyncGlass fullStatus)
    {
        // Runs on the server and passes the snapshot on unchanged to all clients.
        RpcReceiveGlass(fullStatus);
    }

    [ClientRpc(channel = 2)]
    private void RpcReceiveGlass(SyncGlass fullStatus)
    {
        if (hasAuthority)
        {
            // The copy with authority is the source of the values, so it does not apply them
            // again.
            return;
        }

        ApplyGlassStatus(fullStatus);
    }

    private void ApplyGlassStatus(SyncGlass status)
    {

        if (ObjectUtil.IsNull(_meshRenderer))
        {
            return;
        }

        // Reading first keeps any overrides not held in SyncGlass when the block is written back.
        _meshRenderer.GetPropertyBlock(_block);
        _block.SetFloat("_BrokenIntensity", status.brokenValue);
        // Overwrites the value written by the line above, so customBrokenValue is the one that
        // lands.
        _block.SetFloat("_BrokenIntensity", status.customBrokenValue);
        _block.SetFloat(GlassHelper.MudGlassShaderProperty, status.mudValue);
        _block.SetFloat(GlassHelper.RefractionShaderProperty, status.shotValue);
        _block.SetFloat("_RainRefractionIntensity", status.rainRefractionIntensity);
        _block.SetFloat(JALTALORGlassHelper.StaticRainIntensityShaderProperty, status.staticRainIntensity);
        _block.SetFloat("_RainDropIntensity", status.rainDropIntensity);
        _block.SetFloat("_TimeSpeed", status.timeSpeed);
        _block.SetFloat("_Distortion", status.distortion);
        _block.SetFloat("_DynamicDropsGrid", status.dynamicDropsGrid);
        _block.SetFloat("_DynamicDropSize", status.dynamicDropSize);
        _block.SetFloat("_Vaho", status.vaho);
        _block.SetFloat("_StaticDropsGrid", status.staticDropsGrid);
        _block.SetFloat("_StaticDropSize", status.staticDropsSize);
        _block.SetFloat("_Blur", status.blur);
        _block.SetFloat("_SpeedBlur", status.speedBlur);
        _block.SetFloat("_WiperRange", status.wiperRange);
        _block.SetColor("_MudColor", status.mudColor);
        _block.SetFloat("_WiperPosition", status.wiperPosition);
        _block.SetFloat("_WiperIntensityForward", status.wiperIntensityForward);
        _block.SetFloat("_WiperIntensityReverse", status.wiperIntensityReverse);
        // Nothing is visible on the renderer until the edited block is pushed back here.
        _meshRenderer.SetPropertyBlock(_block);
    }
    protected override bool ShouldAddBehaviour()
    {
        var component = GetComponent<VehicleMeshDescriptor>();
        // Requires a VehicleMeshDescriptor whose main skinned mesh yields a glass material.
        return ObjectUtil.IsNotNull(component) && ObjectUtil.IsNotNull(WindshieldManager.GetGlassMaterial(component.mainSkinnedMesh));
    }
    protected override void AddBehaviourToGameObject()
    {
        descriptor = GetComponent<VehicleMeshDescriptor>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 3;
    }
}
