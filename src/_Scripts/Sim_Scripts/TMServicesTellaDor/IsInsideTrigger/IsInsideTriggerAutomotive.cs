/*
 * Decides whether the user vehicle, trailers included, lies wholly inside a named scene trigger.
 * Once the orchestrator reports load completion, the base helper builds four vertical planes per
 * SmartTrigger, and each vehicle body's local bounds centre and extents are recorded. Each query
 * recomputes four world corners per body from current transforms and tests them against the
 * trigger's planes. One corner on the wrong side of any plane makes the result false. Height plays
 * no part in either the corners or the planes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MojoSharp.Context;
using MojoSharp.SmartObjects;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using Zenject;

public class IsInsideTriggerAutomotive : IsInsideTriggerHelper, IIsInsideTriggerHelper, IInitializable
{
    [Inject]
    private IConfiguration configuration;

    /// <summary>
    /// Trailers from the vehicle service, in the same order their corners are stored in
    /// _uvWorldCorners.
    /// </summary>
    private IUserVehicle[] _trailers;
    private bool _hasTrailers;
    private int _trailerCount;

    /// <summary>
    /// Main vehicle corners occupy indices 0 to 3, then four per trailer; two trailers give 12
    /// entries, with the second trailer at 8 to 11.
    /// </summary>
    private Vector3[] _uvWorldCorners;
    /// <summary>
    /// Scratch buffer reused for each body's local corners on every update.
    /// </summary>
    private Vector3[] _localCornersPos = new Vector3[4];
    private Vector3 _uvMeshExtents;

    /// <summary>
    /// Parallel to _trailers: entry n holds trailer n's local extents, and _trailerCentres entry n
    /// its local centre.
    /// </summary>
    private Vector3[] _trailerMeshExtents;
    private Vector3 _uvBoundsCentre;
    private Vector3[] _trailerCentres;


    /// <summary>
    /// Setup waits for load completion, because triggers and vehicles are read from the loaded
    /// scene context.
    /// </summary>
    public void Initialize()
    {
        orchestrator.OnLoadComplete += Init;
    }

    private void Init()
    {
        IsInsideTriggerInit(tmSceneService.MojoManager.Context);
    }

    protected virtual void SetUserVehicleInitInfo()
    {
        GetCentreAndBounds(vehicleService.MainVehicle, out _uvBoundsCentre, out _uvMeshExtents);

        // Trailers need both a non-null collection and at least one entry; otherwise only four
        // corner slots are allocated.
        if (ObjectUtil.IsNotNull(vehicleService.Trailers) && vehicleService.Trailers.Count() > 0)
        {
            _trailers = vehicleService.Trailers;

            //Get number of trailers
            _trailerCount = _trailers.Length;

            //Four corners for the uv, plus four corners for each trailer attached
            _uvWorldCorners = new Vector3[4 + 4 * _trailerCount];

            _hasTrailers = true;

        }
        else
        {
            //Just four corners for the uv
            _uvWorldCorners = new Vector3[4];
        }

        if (_hasTrailers)
        {
            List<Vector3> trailerCentres = new List<Vector3>();
            List<Vector3> trailerMeshExtents = new List<Vector3>();
            foreach (var trailer in _trailers)
            {
                GetCentreAndBounds(trailer, out Vector3 trailerCenter, out Vector3 trailerExtents);
                trailerCentres.Add(trailerCenter);
                trailerMeshExtents.Add(trailerExtents);
            }
            _trailerCentres = trailerCentres.ToArray();
            _trailerMeshExtents = trailerMeshExtents.ToArray();
        }
    }

    /// <summary>
    /// Prefers EncapsulateColliderUtility's local bounds, then the main skinned mesh's local
    /// bounds. If neither is found, both outputs stay zero, which collapses that body's four
    /// corners onto its transform position.
    /// </summary>
    private void GetCentreAndBounds(IUserVehicle vehicle, out Vector3 uvBoundsCentre, out Vector3 uvMeshExtents)
    {
        uvBoundsCentre = Vector3.zero;
        uvMeshExtents = Vector3.zero;

        // Get bounds from EncapsulateColliderUtility component
        EncapsulateColliderUtility encapsulateColliderUtility = vehicle.GetComponentInVehicle<EncapsulateColliderUtility>();
        if (encapsulateColliderUtility != null)
        {
            uvBoundsCentre = encapsulateColliderUtility.localBounds.center;
            uvMeshExtents = encapsulateColliderUtility.localBounds.extents;
            return; 
        }

        // If no EncapsulateColliderUtility component found, get bounds from main mesh (usually less accurate)
        Debug.LogWarning($"IsInsideTriggerAutomotive: Could not get EncapsulateColliderUtility component from '{vehicle}'. Trying to get main mesh instead.");
        VehicleMeshDescriptor vehicleMeshDescriptor = vehicle.GetComponentInVehicle<VehicleMeshDescriptor>();
        if (vehicleMeshDescriptor != null)
        {
            uvBoundsCentre = vehicleMeshDescriptor.mainSkinnedMesh.localBounds.center;
            uvMeshExtents = vehicleMeshDescriptor.mainSkinnedMesh.localBounds.extents;
            return;
        }

        // If no mesh found, error, and uvBoundsCenter and uvMeshExtends = (0, 0, 0)
        Debug.LogError($"IsInsideTriggerAutomotive: Could not get VehicleMeshDescriptor from '{vehicle}'. IsInsideTrigger method will not work.");
    }

    /// <summary>
    /// Trigger planes must be built first, because MineSim's override of SetUserVehicleInitInfo
    /// reads _sceneTriggers filled by SetTriggerInitInfo.
    /// </summary>
    public void IsInsideTriggerInit(MojoSharp.Context.Context context)
    {
        SetTriggerInitInfo(context);
        SetUserVehicleInitInfo();
    }

    /// <summary>
    /// A trailer's slots start after the main vehicle's four: trailerIndex 0 gives 4, 5, 6, 7 and
    /// trailerIndex 2 gives 12, 13, 14, 15.
    /// </summary>
    private int[] GetVertexIndices(int trailerIndex)
    {
        int[] vertexIndices = new int[4];

        for (int i = 0; i < 4; i++)
        {
            vertexIndices[i] = (trailerIndex + 1) * 4 + i;
        }

        return vertexIndices;
    }

    private void UvWorldCornersUpdate()
    {
        // TransformVector applies rotation and scale but not translation, so adding the transform
        // position yields the bounds centre in world space.
        Vector3 worldUvBoundsMiddle = vehicleService.MainVehicle.Model3D.transform.position + vehicleService.MainVehicle.Model3D.transform.TransformVector(_uvBoundsCentre);

        // Corners lie in the local XZ plane with y zero, so the footprint sits at the centre's
        // height.
        _localCornersPos[0] = new Vector3(-_uvMeshExtents.x, 0, _uvMeshExtents.z);
        _localCornersPos[1] = new Vector3(-_uvMeshExtents.x, 0, -_uvMeshExtents.z);
        _localCornersPos[2] = new Vector3(_uvMeshExtents.x, 0, -_uvMeshExtents.z);
        _localCornersPos[3] = new Vector3(_uvMeshExtents.x, 0, _uvMeshExtents.z);

        Vector3 forward = vehicleService.MainVehicle.Model3D.transform.forward;
        Vector3 right = vehicleService.MainVehicle.Model3D.transform.right;

        for (int i = 0; i < 4; i++)
        {
            // Offsets run along the unit forward and right axes, so extents are applied in local
            // units without the transform's scale.
            _uvWorldCorners[i] = worldUvBoundsMiddle + forward * _localCornersPos[i].z + right * _localCornersPos[i].x;
        }

        if (_hasTrailers)
        {
            for (int currentTrailer = 0; currentTrailer < _trailerCount; currentTrailer++)
            {
                worldUvBoundsMiddle = _trailers[currentTrailer].Model3D.transform.position + _trailers[currentTrailer].Model3D.transform.TransformVector(_trailerCentres[currentTrailer]);
                forward = _trailers[currentTrailer].Model3D.transform.forward;
                right = _trailers[currentTrailer].Model3D.transform.right;

                //If the UserVehicle has trailers, this needs to be added correctly to to the _UVCorners vector
                int[] vertexIndices = GetVertexIndices(currentTrailer);

                _localCornersPos[0] = new Vector3(-_trailerMeshExtents[currentTrailer].x, 0, _trailerMeshExtents[currentTrailer].z);
                _localCornersPos[1] = new Vector3(-_trailerMeshExtents[currentTrailer].x, 0, -_trailerMeshExtents[currentTrailer].z);
                _localCornersPos[2] = new Vector3(_trailerMeshExtents[currentTrailer].x, 0, -_trailerMeshExtents[currentTrailer].z);
                _localCornersPos[3] = new Vector3(_trailerMeshExtents[currentTrailer].x, 0, _trailerMeshExtents[currentTrailer].z);

                int j = 0;
                // Walks the trailer's four consecutive slots while j steps through local corners 0
                // to 3.
                for (int i = vertexIndices[0]; i <= vertexIndices[3]; i++)
                {
                    try
                    {
                        _uvWorldCorners[i] 
                            = worldUvBoundsMiddle 
                            + forward * _localCornersPos[j].z 
                            + right * _localCornersPos[j].x;
                        j++;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Corners are refreshed on every call. An unknown trigger name throws KeyNotFoundException
    /// inside the try, which is logged and returns false, as does any other exception.
    /// </summary>
    public virtual bool IsInsideTrigger(string triggerName, string pallet = "")
    {         
        try
        {
            UvWorldCornersUpdate();

            foreach (Plane plane in _sceneTriggerPlanes[triggerName])
            {
                foreach (Vector3 worldUvCorner in _uvWorldCorners)
                {
                    // Plane normals face the trigger's interior, so GetSide is true for a corner
                    // inside that boundary; a corner exactly on the plane counts as outside, since
                    // GetSide tests strictly positive distance.
                    if (!plane.GetSide(worldUvCorner))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("Could not finish IsInsideTrigger calculations. Exception:\n" + e);
            return false;
        }
    }

    /// <summary>
    /// Draws each cached corner as a green sphere of radius 0.2; Gizmos calls only draw from within
    /// a gizmo-drawing callback.
    /// </summary>
    private void PerimeterPointsDrawGizmosDebug()
    {
        foreach (var uvWorldCorner in _uvWorldCorners)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(uvWorldCorner, 0.2f);
        }
    }
}
