/*
 * Zenject installer that picks and binds the environment service for the current scene, then binds
 * the physics environment service. InstallBindings first resolves an EnvironmentType and switches
 * on it to one of three install paths. Outside instructor mode the type comes from the exercise's
 * SCENARIO parameter, and in instructor mode from the Scene context variable. The Unity path binds
 * the real or training-manager service, the environment components, the bridge managers
 * (environment, sky, post-processing, shadow) and the weather and surface modifier managers, all
 * scoped to IEnvironmentService, plus the Settings instance. The Debug and Fake paths bind a
 * DebugEnvironmentService from different prefabs, and the physics step then chooses the AGX or
 * standard physics service from configuration.
 */
using TellaDor.Configuration;
using TellaDor.Exercise;
using TellaDor.Services;
using TellaDor.Services.VR;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentInstaller : SMKMonoInstaller
    {
        /// <summary>
        /// Inspector data for the installer: prefabs for each service variant, sky prefabs for
        /// desktop and VR, and the environment type used when no exercise parameter overrides it.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            public GameObject _enviroSky;
            public GameObject _enviroSkyVR;
            public GameObject _envEvents;
            public GameObject _deformableSurface;
            public bool hasDeformableSurface;

            /// <summary>
            /// Default install path; InstallService may overwrite it before the switch reads it.
            /// </summary>
            public EnvironmentType environmentType;
            [Tooltip("This prefab will be instantiated only if Prefab Environment is selected")]
            public GameObject environmentService;
            [Tooltip("This prefab will be instantiated only if Prefab Environment is selected")]
            public GameObject debugEnvironmentService;
            public GameObject tmEnvironmentService;
            public GameObject fakeEnvironmentService;


            public PhysicEnvironmentService physicEnvironmentServicePrefab;
            public VehicleDynamics.ExtendedGroundMaterialManager extendedGroundManagerPrefab;
            public AGXPhysicEnvironmentService AGXphysicEnvironmentServicePrefab;

            /// <summary>
            /// Values are parsed from numeric DebugEnvironment strings, so declaration order
            /// matters: 0 is Unity, 1 is DebugUnity, 2 is FakeEnvironment.
            /// </summary>
            public enum EnvironmentType
            {
                Unity,
                DebugUnity,
                FakeEnvironment
            }
        }

        [Inject] private IGlobalVRService _globalVrService;
        [Inject] private IConfiguration _configuration;
        [Inject] private IContextService _contextService;
        [Inject] private TellaDor.SimulatorModes.ISimulatorModes _simMode;

        /// <summary>
        /// This same instance is bound into the container on the Unity path, so consumers see any
        /// values written here during install.
        /// </summary>
        public Settings environmentSettings = new Settings();

        private GameObject ManagerPrefab       => environmentSettings.environmentService;
        private GameObject DebugManagerPrefab  => environmentSettings.debugEnvironmentService;
        private GameObject tmManagerPrefab     => environmentSettings.tmEnvironmentService;
        private GameObject FakeEnvironmentManagerPrefab => environmentSettings.fakeEnvironmentService;

        /// <summary>
        /// The environment service is installed first and the physics environment second; the
        /// physics step runs whatever environment type was chosen.
        /// </summary>
        public override void InstallBindings()
        {

            InstallService();
            InstallPhysicEnvironment();
        }
        
        /// <summary>
        /// Instala el EnvironmentService que corresponde
        /// </summary>
        private void InstallService()
        {
            // Outside instructor mode, the inspector value is kept if the SCENARIO parameter is
            // absent or its matching value has no DebugEnvironment.
            if (!_simMode.IsInstructorMode())
            {
                //Se obtiene el original
                if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out string ValueSCEN))
                {
                    //Se busca el configurado actualmente y se obtienen los parámetros para este nuevo cambio
                    ExerciseParamValue valueExercise = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(ValueSCEN));
                    if (ObjectUtil.IsNotNull(valueExercise.DebugEnvironment))
                    {
                        // int.Parse throws FormatException on non-numeric text; a number outside
                        // 0–2 casts without error but matches no case below, so no environment
                        // service is bound.
                        environmentSettings.environmentType = (Settings.EnvironmentType)int.Parse(valueExercise.DebugEnvironment);
                    }
                }
            }
            else
            {
                // In instructor mode the Scene variable can hold several exercise names separated
                // by null characters; only the first name is used.
                string newStringSelectedExercises = _contextService.GetVariableValue<string>("Scene");
                if (newStringSelectedExercises != "")
                {
                    string[] filesArray = new string[] { "\0" };
                    string[] selectedExercisesAuxArray = newStringSelectedExercises.Split(filesArray, System.StringSplitOptions.None);
                    List<ExerciseParamValue> allParams = new List<ExerciseParamValue>(_configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values);
                    // Every SCENARIO value equal to that first name is checked, so with duplicates
                    // the last one carrying a DebugEnvironment decides the type.
                    foreach (ExerciseParamValue _param in allParams)
                    {
                        if (_param.Value == selectedExercisesAuxArray[0])
                        {
                            ExerciseParamValue Exercise = new ExerciseParamValue();
                            // Reads DebugEnvironment from the copy returned by
                            // CopyExerciseParamValue rather than from the DB entry itself.
                            Exercise = Exercise.CopyExerciseParamValue(_param);
                            if (ObjectUtil.IsNotNull(Exercise.DebugEnvironment))
                            {
                                environmentSettings.environmentType = (Settings.EnvironmentType)int.Parse(Exercise.DebugEnvironment);
                            }
                        }
                    }
                }
                else
                {
                    // With no selected scene in instructor mode, the full Unity environment is
                    // used.
                    environmentSettings.environmentType = EnvironmentInstaller.Settings.EnvironmentType.Unity;

                }
            }

            switch (environmentSettings.environmentType)
            {
                case Settings.EnvironmentType.Unity:
                    InstallEnvironmentService();
                    break;
                case Settings.EnvironmentType.DebugUnity:
                    InstallDebugEnvironmentService();
                    break;
                case Settings.EnvironmentType.FakeEnvironment:
                    InstallFakeEnvironmentService();
                    break;
            }

        }

        private void InstallEnvironmentService()
        {

            // SimMode here is not the injected _simMode field; in training manager mode
            // TMEnvironmentService is built from its own prefab instead.
            if (SimMode.IsTrainingManagerMode())
            {
                Container.BindInterfacesTo<TMEnvironmentService>()
                    .FromComponentInNewPrefab(tmManagerPrefab)
                    .AsSingle();
            }
            else
            {
                Container.BindInterfacesTo<EnvironmentService>()
                    .FromComponentInNewPrefab(ManagerPrefab)
                    .AsSingle();
            }

            Container.Bind<IEnvironmentComponents>().To<EnvironmentComponents>().AsSingle();

            // The bridge managers share the IEnvironmentBridgeManager contract, and
            // WhenInjectedInto restricts each one to injection into IEnvironmentService
            // implementations.
            Container.Bind<IEnvironmentBridgeManager>().To<EnvironmentManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IEnvironmentBridgeManager>().To<EnviroSkyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();

            // Both sky bindings use the same prefab, chosen by VR state, and are visible only to
            // EnviroSkyManager.
            if (!_globalVrService.IsVR())
            {
                Container.Bind<EnviroSkyMgr>().FromComponentInNewPrefab(environmentSettings._enviroSky).AsSingle().WhenInjectedInto<EnviroSkyManager>();
                Container.Bind<EnviroSky>().FromComponentInNewPrefab(environmentSettings._enviroSky).AsSingle().WhenInjectedInto<EnviroSkyManager>();
            }
            else
            {
                Container.Bind<EnviroSkyMgr>().FromComponentInNewPrefab(environmentSettings._enviroSkyVR).AsSingle().WhenInjectedInto<EnviroSkyManager>();
                Container.Bind<EnviroSky>().FromComponentInNewPrefab(environmentSettings._enviroSkyVR).AsSingle().WhenInjectedInto<EnviroSkyManager>();
            }



            Container.Bind<IEnvironmentBridgeManager>().To<TellaDor.Services.EnvironmentService.PostProcessing.PostProcessingManager>()
                .AsSingle().WhenInjectedInto<IEnvironmentService>();

            // ShadowManager is bound both as IShadowManager, for callers outside the environment
            // service, and below as a bridge manager for the service.
            Container.Bind<TellaDor.Services.EnvironmentService.Shadow.IShadowManager>().To<TellaDor.Services.EnvironmentService.Shadow.ShadowManager>().AsCached();

            Container.Bind<IEnvironmentBridgeManager>().To<TellaDor.Services.EnvironmentService.Shadow.ShadowManager>().AsCached()
                .WhenInjectedInto<IEnvironmentService>();

            BindManagers();

            // Product_Has_DeformableSurface from the installer configuration is written into the
            // settings flag just before the settings object is bound.
            SMKMonoInstaller.Configuration.TryGetValue("Product_Has_DeformableSurface", out environmentSettings.hasDeformableSurface);

            // Only this Unity path binds Settings; the Debug and Fake paths do not.
            Container.BindInstance(environmentSettings);
        }

        /// <summary>
        /// Weather, road-surface and daytime modifiers, each bound as IModifiersManager and
        /// restricted to injection into IEnvironmentService.
        /// </summary>
        private void BindManagers()
        {
            Container.Bind<IModifiersManager>().To<SunnyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<CloudyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<AquaplaningManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<DegradedAsphaltManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<FogManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<HailManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<IcyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<OilManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<RainyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<SnowManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<WindManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<DaytimeManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<IcyAdherenceManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
        }


        /// <summary>
        /// Debug path: DebugEnvironmentService from the debug prefab, with
        /// DebugEnvironmentComponents and no bridge or modifier managers.
        /// </summary>
        private void InstallDebugEnvironmentService()
        {
            Container.BindInterfacesTo<DebugEnvironmentService>()
                .FromComponentInNewPrefab(DebugManagerPrefab)
                .AsSingle();

            Container.Bind<IEnvironmentComponents>().To<DebugEnvironmentComponents>().AsSingle();
        }

        /// <summary>
        /// Fake path reuses the DebugEnvironmentService type and debug components, but instantiates
        /// the fake-environment prefab instead.
        /// </summary>
        private void InstallFakeEnvironmentService()
        {
            Container.BindInterfacesTo<DebugEnvironmentService>()
               .FromComponentInNewPrefab(FakeEnvironmentManagerPrefab)
               .AsSingle();

            Container.Bind<IEnvironmentComponents>().To<DebugEnvironmentComponents>().AsSingle();
        }

        private void InstallPhysicEnvironment()
        {
            Debug.Log("Installing PhysicEnvironmentService");


            // Algorix_Enabled set to true selects the AGX physics service; a missing key or false
            // falls back to PhysicEnvironmentService.
            if (SMKMonoInstaller.Configuration.TryGetValue("Algorix_Enabled", out bool AGXenabled) && AGXenabled)
            {
                Container.BindInterfacesTo<AGXPhysicEnvironmentService>().FromComponentInNewPrefab(environmentSettings.AGXphysicEnvironmentServicePrefab).AsSingle();
            }
            else
            {

                Container.BindInterfacesTo<PhysicEnvironmentService>().FromComponentInNewPrefab(environmentSettings.physicEnvironmentServicePrefab).AsSingle();
                // Only the standard physics service gets a GroundFactory, which instantiates the
                // extended ground manager prefab on each Create call.
                Container
                    .BindFactory<VehicleDynamics.ExtendedGroundMaterialManager, PhysicEnvironmentService.GroundFactory>()
                    .FromComponentInNewPrefab(environmentSettings.extendedGroundManagerPrefab.gameObject)
                    .WhenInjectedInto<PhysicEnvironmentService>();
            }

        }
    }
}
