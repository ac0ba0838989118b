/*
 * Default values for a new route, plus an entity type worked out from the product configuration
 * each time it is read. The configuration field is filled by Container.Inject in
 * FreeRoutesInstaller's training manager branch.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using RouteCreator;
using System;
using Sockets.FreeRoutes;
using UnityEngine;
using Zenject;
using AssetType = RouteCreator.AssetType;

[Serializable]
public class RouteDefaultSettings
{
    /// <summary>
    /// Left unset unless the container injects this instance, and the FreeRouteEntityType getter
    /// depends on it.
    /// </summary>
    [Inject]
    IConfiguration configuration;

    //Tooltips attributes
    private const string baseNameTlTip = "Base name used for the default route name creation";
    private const string initSpeedTltip = "Entity speed in the first node when the route starts";
    private const string loopTltip = "Start the route once again when the route finishes";

    [Tooltip(baseNameTlTip)]
    public string baseName;

    [Tooltip(initSpeedTltip)]
    public float initialSpeedInKmh;

    [Tooltip(loopTltip)]
    public bool loop;

    /// <summary>
    /// Each read loads the product model for the configured base product and country. It returns
    /// logsimVehicle when Product_Root equals LOGSIM in any letter case, and vehicle otherwise,
    /// including when the entry is missing.
    /// </summary>
    [HideInInspector]
    public AssetType FreeRouteEntityType
    {
        get
        {
            configuration.TryGetValue("Configuration_TMBaseProduct", out string tMBaseProduct);
            configuration.TryGetValue("Configuration_Country", out string countryConfiguration);

            TellaDor.Configuration.ProductModelFromFile.Load(tMBaseProduct, countryConfiguration).ProductConfigParameters
                .TryGetValue("Product_Root", out var productRoot);

            isTMLogSim = productRoot != null && productRoot.value.Equals("LOGSIM", StringComparison.OrdinalIgnoreCase);

            if (!isTMLogSim)
            {
                return AssetType.vehicle;
            }
            return AssetType.logsimVehicle;
        }
    }

    /// <summary>
    /// Written by the FreeRouteEntityType getter, so it holds the result of the most recent read.
    /// </summary>
    private bool isTMLogSim;
}
