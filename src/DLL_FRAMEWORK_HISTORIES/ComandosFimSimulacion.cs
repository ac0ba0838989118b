using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenject;
using TellaDor.Services.Replay;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using TellaDor.Services.Registry;

namespace TellaDor.Services.Replay
{
    /*---------------NUEVOS PLAYERS/RECORDERS-------------------*/

    // Player de las luces del vehículo integrada en el ReplayService
    public class ReplayUserVehicleLightsPlayer : ReplayBasePlayer<ReplayMultipleBoolData>
    {
        [Inject] private ISceneReplayService replayService;
        // Descriptores:
        public event Action<DataBusObject> OnDipLights;              // Nos interesa que se encienda/apaguen las luces de cruce y del panel, en el recorder de las luces no se estaba guardando, en replay se llama a este evento para encender/apagar las del panel.

        public event Action<DataBusObject> OnBeamLights;             // Nos interesa que se encienda/apaguen las luces de carretera y del panel (sino se encienden las del panel no hay un feedback de que estén encendidas las de carretera).
        public event Action<DataBusObject> OnFrontFogLights;         // Nos interesa que se enciendan/apaguen las luces antiniebla delanteras y del panel, con utiliza el mismo sistema que las dos anteriores.
        private VehicleLightsDescriptor descriptor;                                 // Contiene la info de las luces del vehículo
        private int length; // Longitud de los datos del recorder (Para las luces no va a variar nunca).
        private MaterialPropertyBlock _block;
        private SkinnedMeshRenderer _skinnedMeshRenderer;
        private Renderer[] renderers;
        private GameObject piecesParentDescriptorGO = null; //Variable para guardar el GameObject donde buscar los componentes a habilitar desde PiecesParentDescriptor


        // [FAE-1212] Identificador del vehículo para el que aplican las luces
        private int vehicleId;


        /// <summary>
        /// Se arranca el Player (MonoBehaviour)
        /// </summary>
        public override void InitPlayer()
        {
            //Inicializamos los descriptores
            descriptor = GetComponent<VehicleLightsDescriptor>();

            _block = new MaterialPropertyBlock();
        }

        /// <summary>
        /// Leemos la longitud de los datos del recorder
        /// </summary>
        /// <param name="reader"></param>
        public override void LoadDefaultData(BinaryReader reader)
        {
            // [FAE-1212] Leer el id del vehículo al que están asociadas estas luces...
            vehicleId = reader.ReadInt32();

            // The recorder writes this as an Int16 right after the id. It is the number of light
            // flags per sample, 13 with the current list.
            length = reader.ReadInt16();
        }

        /// <summary>
        /// Leemos los datos del recorder (todo menos ld la longitud)
        /// </summary>
        /// <param name="reader"></param>
        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            // The header is read here too, because LoadData consumes this player's whole stream.
            // GraphicVehicleReady needs vehicleId, so it must run after this.
            LoadDefaultData(reader);

            GraphicVehicleReady();

            // Each sample is an Int32 frame index followed by its flags. The loop only stops when
            // it reads an index of -1.
            for (int i = reader.ReadInt32(); i != -1; i = reader.ReadInt32())
            {
                // Every sample is sized from the header length, so all samples in one recording
                // carry the same number of flags.
                ReplayMultipleBoolData multBoolData = new ReplayMultipleBoolData(length);
                multBoolData.Read(reader);
                RecordData.Add(i, multBoolData);
            }

            RecordData.FinishTimeline(lastIndex);
        }

        // Función agregada aquí ya que, a diferencia de la arquitectura original (donde las luces se recordaban desde LightsController), ahora me interesa que los grafics vehicle ya estén iniciados para poder "enganchar" las luces al gv (las luces del panel, por ejemplo).
        private void GraphicVehicleReady()
        {
            // If the graphic vehicles are not available yet, attaching waits for
            // OnGraphicVehicleReplay. Otherwise it happens now.
            if (ObjectUtil.IsNull(replayService.GraphicVehicles))
            {
                replayService.OnGraphicVehicleReplay += OnGraphicVehicleReplay;
            }
            else
            {
                AttachToGraphicVehicle();
            }
        }

        private void OnGraphicVehicleReplay()
        {
            // Unsubscribes before attaching, so the attach runs only once even if the event fires
            // again.
            replayService.OnGraphicVehicleReplay -= OnGraphicVehicleReplay;

            AttachToGraphicVehicle();
        }

        private void AttachToGraphicVehicle()
        {
            var graphicVehicles = replayService.GraphicVehicles;

            // Matches on InstanceID, the id the recorder stored in its header. With two vehicles
            // loaded, the lights go to the one that recorded them.
            GameObject parent = graphicVehicles.Find(s => s.GetComponent<RegistrableIdentity>().InstanceID.Equals(vehicleId));

            // [FAE-1212] Buscar el PiecesParentDescriptor en los GraphicalVehicle de la escena
            // Si no hay ningún elemento con este componente, entonces estamos en un simulador convencional...
            piecesParentDescriptorGO = graphicVehicles.Find(s => s.GetComponent<PiecesParentDescriptor>());

            // No se ha encontrado el vehículo en replayService.GraphicVehicles (Modo simulador)... Entonces se busca por comp. y se agrega el parent.
            if (ObjectUtil.IsNull(parent))
            {
                // Fallback when no graphic vehicle has the recorded id. It assumes a PIDescriptor
                // exists in the scene.
                parent = FindObjectOfType<PIDescriptor>().gameObject;
            }

            // Renderers and the skinned mesh are read from the vehicle before parent may be
            // swapped to the pieces parent below. Moving these lines after the swap would read
            // them from another object.
            renderers = parent.GetComponent<VehicleMeshDescriptor>().MainMeshes;

            // Buscamos el SkeenedMeshRendered en el PIGamespace o VehicleMeshDescriptor si son MotorCycle
            _skinnedMeshRenderer = parent.GetComponent<VehicleMeshDescriptor>().mainSkinnedMesh;

            if (piecesParentDescriptorGO != null)
            {
                parent = piecesParentDescriptorGO.GetComponent<PiecesParentDescriptor>().piecesParent.gameObject;
            }

            // The world pose is zeroed after reparenting. In the pieces case the local position is
            // also zeroed, so the lights sit at the pieces parent's origin.
            transform.parent = parent.transform;
            transform.position = Vector3.zero;
            transform.rotation = Quaternion.identity;

            if (piecesParentDescriptorGO != null)
            {
                transform.localPosition = Vector3.zero;
            }

            // Runs after reparenting. Here parent is the pieces parent whenever one was found.
            PositionHandlebarLights(parent);

            if (piecesParentDescriptorGO != null)
            {
                // The multiple-handlebar lookup uses the GameObject that holds
                // PiecesParentDescriptor, not the reassigned parent.
                PositionMultipleHandlebarLights(piecesParentDescriptorGO);
            }
        }


        private void PositionHandlebarLights(GameObject vehicle)
        {
            // Method groups are passed, so the GetComponent calls happen inside
            // VehicleLightsUtils.
            Func<HandlebarDescriptor> f1 = vehicle.GetComponent<HandlebarDescriptor>;
            Func<HandlebarElementsDescriptor> f2 = descriptor.GetComponent<HandlebarElementsDescriptor>;

            VehicleLightsUtils.PositionHandlebarLights(f1, f2);
        }

        private void PositionMultipleHandlebarLights(GameObject vehicle)
        {
            Func<MultipleHandlebarDescriptor> f1 = vehicle.GetComponent<MultipleHandlebarDescriptor>;
            Func<MultipleHandlebarElementsDescriptor> f2 = descriptor.GetComponent<MultipleHandlebarElementsDescriptor>;

            VehicleLightsUtils.PositionHandlebarLights(f1, f2);
        }

        protected override void DoDestroy()
        {
            // Drops every subscriber so the destroyed player keeps no listeners.
            OnFrontFogLights = null;
            OnBeamLights = null;
            OnDipLights = null;
        }

        /// <summary>
        /// Función que se llama cada vez que el player tiene que animar un objeto (lo que hagamos en este
        /// método va a tener el rate que indiquemos en el recorder)
        /// </summary>
        /// <param name="index"></param>
        public override void Play(int index)
        {
            ReplayMultipleBoolData multipleBoolData = RecordData.Get(index);

            // Panel events are raised before the lights themselves are applied.
            CheckLights(multipleBoolData.Status);

            // Indices 0 to 12 and the shader keys must match the order and keys in the recorder's
            // CurrentStatus.
            ApplyLight(descriptor.PositionLights, multipleBoolData, 0, "_Position");
            ApplyLight(descriptor.BeamLights, multipleBoolData, 1, "_Dips");
            ApplyLight(descriptor.FullBeamLights, multipleBoolData, 2, "_Beams");
            ApplyLight(descriptor.RearFogLights, multipleBoolData, 3, "_BFog");
            ApplyLight(descriptor.FrontFogLights, multipleBoolData, 4, "_FFog");
            ApplyLight(descriptor.LeftBlinkerLights, multipleBoolData, 5, "_LBlinker");
            ApplyLight(descriptor.RightBlinkerLights, multipleBoolData, 6, "_RBlinker");
            ApplyLight(descriptor.RearGearLights, multipleBoolData, 7, "_BackGear");
            ApplyLight(descriptor.BrakeLights, multipleBoolData, 8, "_Brakes");
            ApplyLight(descriptor.RearEmergencyLights, multipleBoolData, 9, "_Emergency");
            ApplyLight(descriptor.RotatingLights, multipleBoolData, 10, "_R");
            ApplyLight(descriptor.FrontWorkLights, multipleBoolData, 11, "_B");
            ApplyLight(descriptor.BackWorkLights, multipleBoolData, 12, "_G");
        }

        // Chequea las luces que se están reproduciendo...
        private void CheckLights(List<bool> status)
        {
            // At most one event is sent per frame, with priority front fog, then full beam, then
            // dipped. When a higher one is on, the lower ones are not sent that frame.
            if (status[4].Equals(true) && ObjectUtil.IsNotNull(OnFrontFogLights))
            {
                OnFrontFogLights.Invoke(new DataBusObject(DataBusKey.FrontFogLights, true));
                return;
            }

            if (status[2].Equals(true) && ObjectUtil.IsNotNull(OnBeamLights))
            {
                OnBeamLights.Invoke(new DataBusObject(DataBusKey.FullBeamLights, true));
                return;
            }

            if (status[1].Equals(true) && ObjectUtil.IsNotNull(OnDipLights))
            {
                OnDipLights.Invoke(new DataBusObject(DataBusKey.BeamLights, true));
                return;
            }

            // When none of the three is on, only a front fog "off" event is sent. Beam and dipped
            // get no "off" event here.
            if (ObjectUtil.IsNotNull(OnFrontFogLights))
            {
                OnFrontFogLights.Invoke(new DataBusObject(DataBusKey.FrontFogLights, false));
            }
        }

        /// <summary>
        /// Sets the Light components and writes the shader flag as 1 or 0. Without a skinned mesh
        /// renderer the flag is never written, even in the pieces-parent branch that uses renderers
        /// instead.
        /// </summary>
        private void ApplyLight(Light[] lights, ReplayMultipleBoolData data, int index, string keyForShader)
        {
            // Recordings with fewer flags than this index leave the light untouched instead of
            // throwing.
            if (data.Status.Count <= index)
                return;

            bool isEnabled = data.Status[index];

            if (lights.Any())
            {
                foreach (var light in lights)
                    light.enabled = isEnabled;
            }

            // Si _skinnedMeshRenderer y _block son null, salimos...
            if (ObjectUtil.IsNull(_skinnedMeshRenderer) || ObjectUtil.IsNull(_block))
                return;

            // [FAE-1212] Si hay un GameObject con la información del PiecesParentDescriptor
            // aplicamos el enable en todos los childs y no solo en los que se especifican en MainMeshes (de esta forma se habilitan los tubos al mostrarse la luz del panel)
            if (piecesParentDescriptorGO != null)
            {
                // On pieces-parent vehicles every MainMeshes renderer gets the flag, not just the
                // skinned mesh.
                foreach (var element in renderers)
                {
                    // Reading the block first keeps the renderer's other properties. Only
                    // keyForShader changes.
                    element.GetPropertyBlock(_block);
                    _block.SetFloat(keyForShader, isEnabled ? 1 : 0);
                    element.SetPropertyBlock(_block);
                }
            }
            else
            {
                _skinnedMeshRenderer.GetPropertyBlock(_block);
                _block.SetFloat(keyForShader, isEnabled ? 1 : 0);
                _skinnedMeshRenderer.SetPropertyBlock(_block);
            }
        }
    }

    // Recorder de las luces del vehículo.
    public class ReplayUserVehicleLightsRecorder : ReplayBaseRecorder
    {
        [Inject] private IVehicleLightsController vehicleLights;
        // Descriptores:
        private VehicleLightsDescriptor descriptor; // Contiene la info de las luces del vehículo
        private ReplayMultipleBoolData data;        // Variable que contiene lo que se graba.
        private ReplayMultipleBoolData currentData; // Variable que contiene el estado de las luces en el momento de grabación.
        private MaterialPropertyBlock _block;       // Necesario para saber cuando las luces están encendidas o no
        private SkinnedMeshRenderer _skinnedMeshRenderer;
        private MeshRenderer _meshRenderer;
        private PiecesParentDescriptor piecesParentDescriptor;

        public override RecorderID ID => RecorderID.USERVEHICLE_LIGHTS;

        protected override void Init()
        {
            // Stays NotReady until DefaultData has written the header.
            Status = RecordStatus.NotReady;

            descriptor = GetComponent<VehicleLightsDescriptor>();

            _block = new MaterialPropertyBlock();

            // Both start from the same state, so HasToRecord finds no change at first. The first
            // sample is written through FirstFrame.
            data = CurrentStatus();
            currentData = CurrentStatus();

            // The header needs descriptor.Vehicle. If the lights controller is not ready yet, the
            // header waits for OnReady.
            if (vehicleLights.IsReady)
            {
                _skinnedMeshRenderer = descriptor.Vehicle.mainSkinnedMesh;
                piecesParentDescriptor = descriptor.Vehicle.GetComponent<PiecesParentDescriptor>();

                if (piecesParentDescriptor != null)
                {
                    // Pieces-parent vehicles keep their shader flags on the body MeshRenderer, not
                    // on the skinned mesh.
                    _meshRenderer = piecesParentDescriptor.body.GetComponent<MeshRenderer>();
                }

                DefaultData();
            }
            else
            {
                vehicleLights.OnReady += OnVehicleLightsReady;
            }
        }

        private void OnVehicleLightsReady()
        {
            vehicleLights.OnReady -= OnVehicleLightsReady;

            _skinnedMeshRenderer = descriptor.Vehicle.mainSkinnedMesh;

            piecesParentDescriptor = descriptor.Vehicle.GetComponent<PiecesParentDescriptor>();

            if (piecesParentDescriptor != null)
            {
                _meshRenderer = piecesParentDescriptor.body.GetComponent<MeshRenderer>();
            }

            DefaultData();
        }

        private void DefaultData()
        {
            // [FAE-1212] Nos interesa guardar el id del vehículo...
            // De esta forma, luego al reproducir las luces en el replay, podemos asociarlas al graficVehicle correcto...
            // Usamos el id y no el nombre porque pueden estar los dos vehículos cargados...
            int vehicleId = descriptor.Vehicle.GetComponent<RegistrableIdentity>().InstanceID;
            // Header layout is an Int32 id, then an Int16 count. The player's LoadDefaultData
            // reads them in this order.
            Writer.Write(vehicleId);

            // The count comes from a fresh CurrentStatus, so it always equals the flags per sample
            // (13).
            Writer.Write((Int16)CurrentStatus().Status.Count);
            Status = RecordStatus.Ready;
        }

        /// <summary>
        /// The header is written in DefaultData once the lights are ready, so nothing is written
        /// here.
        /// </summary>
        protected override void WriteDefaultData()
        {
        }

        protected override void DoRecord()
        {
            // Writes the currentData that HasToRecord computed, so HasToRecord must run before
            // DoRecord in the same frame.
            data = currentData;
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // Si no hemos empezado a grabar
            currentData = CurrentStatus();
            // A sample is written only when some flag changed, plus on the first frame.
            return !data.Equals(currentData) || FirstFrame;
        }

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<VehicleLightsDescriptor>());
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            Rate = 8;
        }

        private ReplayMultipleBoolData CurrentStatus()
        {
            // This order defines the flag index the player uses. Appending new lights at the end
            // keeps older recordings readable, since the player skips indices beyond a sample's
            // count.
            List<bool> boolStatus = new List<bool>
            {
                // Nota: no existe la posibilidad,  mediante SetLightStatus, que se guarde "brake light" "emergency lights" "work lights" "rotating lights" "front work light" "back work light"
                CurrentLightStatus(descriptor.PositionLights, "_Position"),
                CurrentLightStatus(descriptor.BeamLights, "_Dips"),
                CurrentLightStatus(descriptor.FullBeamLights, "_Beams"),
                CurrentLightStatus(descriptor.RearFogLights, "_BFog"),
                CurrentLightStatus(descriptor.FrontFogLights, "_FFog"),
                CurrentLightStatus(descriptor.LeftBlinkerLights, "_LBlinker"),
                CurrentLightStatus(descriptor.RightBlinkerLights, "_RBlinker"),
                CurrentLightStatus(descriptor.RearGearLights, "_BackGear"),
                CurrentLightStatus(descriptor.BrakeLights, "_Brakes"),
                CurrentLightStatus(descriptor.RearEmergencyLights, "_Emergency"),
                CurrentLightStatus(descriptor.RotatingLights, "_R"),
                CurrentLightStatus(descriptor.FrontWorkLights, "_B"),
                CurrentLightStatus(descriptor.BackWorkLights, "_G")
            };

            return new ReplayMultipleBoolData(boolStatus);
        }

        private bool CurrentLightStatus(Light[] lights, string keyForShader)
        {
            // Any enabled Light counts as on, without checking the shader flag.
            for (int i = 0; i < lights.Length; i++)
            {
                if (lights[i].enabled)
                {
                    return true;
                }
            }

            // Si tenemos un PiecesParentDescriptor en el vehículo (MotoCicloBase)...
            if (piecesParentDescriptor != null)
            {
                // ... comprobamos si tenemos referencia al meshrenderer (lo seteamos en Init)
                if (_meshRenderer != null)
                {
                    _meshRenderer.GetPropertyBlock(_block);
                    // The player writes 1 or 0, so anything above 0.9 counts as on. A key never
                    // set in the block reads 0, which means off.
                    return (_block.GetFloat(keyForShader) > 0.9f);
                }
            }
            else
            {
                if (_skinnedMeshRenderer != null)
                {
                    _skinnedMeshRenderer.GetPropertyBlock(_block);
                    return (_block.GetFloat(keyForShader) > 0.9f);
                }
            }

            // No enabled light and no renderer to query means off.
            return false;
        }
    }

    /*------------------------------------------------------------*/

    /// <summary>
    /// Player de los GameObjects opcionales: es posible que en el futuro se puedan derribar
    /// objetos externos del entorno (grúas, carteles, etc.}
    /// </summary>
    public class ReplayUserVehicleOptionalGoPlayer : ReplayBasePlayer<ReplayMultipleBoolData>
    {
        private int length; // Longitud de los datos del recorder (El número de elementos opcionales/caidos que se han añadido al OptionalGameObjectsDescriptor)
        // Descriptores
        private OptionalGameObjectsDescriptor descriptor;
        /// <summary>
        /// Se arranca el Player (MonoBehaviour)
        /// </summary>
        public override void InitPlayer()
        {
            descriptor = GetComponent<OptionalGameObjectsDescriptor>();
        }

        /// <summary>
        /// Leemos la longitud de los datos del recorder
        /// </summary>
        /// <param name="reader"></param>
        public override void LoadDefaultData(BinaryReader reader)
        {
            // Int16 count written by the recorder's WriteDefaultData, one flag per optional
            // object.
            length = reader.ReadInt16();
        }

        /// <summary>
        /// Leemos los datos del recorder (todo menos ld la longitud)
        /// </summary>
        /// <param name="reader"></param>
        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);

            for (int i = reader.ReadInt32(); i != -1; i = reader.ReadInt32())
            {
                ReplayMultipleBoolData multBoolData = new ReplayMultipleBoolData(length);
                multBoolData.Read(reader);
                RecordData.Add(i, multBoolData);
            }

            RecordData.FinishTimeline(lastIndex);
        }

        /// <summary>
        /// Función que se llama cada vez que el player tiene que animar un objeto (lo que hagamos en este
        /// método va a tener el rate que indiquemos en el recorder)
        /// </summary>
        /// <param name="index"></param>
        public override void Play(int index)
        {
            ReplayMultipleBoolData multipleBoolData = RecordData.Get(index);

            // optionalGameObjects must still have at least length entries, in the same order as
            // when recorded.
            for (int i = 0; i < length; i++)
            {
                // The recorder stored activeInHierarchy, which is also false when a parent is
                // inactive. SetActive here sets only the object's own flag.
                descriptor.optionalGameObjects[i].SetActive(multipleBoolData.Status[i]);
            }
        }
    }

    /// <summary>
    /// Recorder del OptionalGameObjects
    /// </summary>
    public class ReplayUserVehicleOptionalGoRecorder : ReplayBaseRecorder
    {
        private OptionalGameObjectsDescriptor descriptor;
        private ReplayMultipleBoolData data;        // Variable que contiene lo que se graba (matriz con el número de elementos habilitados)
        private ReplayMultipleBoolData currentData; // Variable que contiene el estado de los elementos opcionales en el momento de grabación.
        public override RecorderID ID => RecorderID.USERVEHICLE_OPTIONALGO;

        protected override void Init()
        {
            descriptor = GetComponent<OptionalGameObjectsDescriptor>();

            data = CurrentStatus();
            currentData = CurrentStatus();
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)CurrentStatus().Status.Count);
        }

        protected override void DoRecord()
        {
            data = currentData;
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // Si no hemos empezado a grabar
            currentData = CurrentStatus();
            return !data.Equals(currentData) || FirstFrame;
        }

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<OptionalGameObjectsDescriptor>());
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            Rate = 15;
            MemoryReservationInKiloBytes = 1;
        }

        private ReplayMultipleBoolData CurrentStatus()
        {
            // One flag per optional object, in descriptor order.
            return new ReplayMultipleBoolData(descriptor.optionalGameObjects.Select((go) => go.activeInHierarchy).ToList<bool>());
        }
    }

    public class ReplayUserVehicleWheelPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        [Inject] ISceneReplayService replayService;

        private List<Transform> axles = new List<Transform>();

        private int length;
        public override void InitPlayer()
        {
            // The order from GetAllTransformWheels must be the same as in the recorder, because
            // samples are applied by position.
            foreach (Transform wheel in GetComponent<WheelsDescriptor>().GetAllTransformWheels())
                axles.Add(wheel);
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            // Int16 count of wheels written by the recorder's WriteDefaultData.
            length = reader.ReadInt16();
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);

            for (int i = reader.ReadInt32(); i != -1; i = reader.ReadInt32())
            {
                ReplayMultipleTransformData multBoolData = new ReplayMultipleTransformData(length);
                multBoolData.Read(reader);
                RecordData.Add(i, multBoolData);
            }

            RecordData.FinishTimeline(lastIndex);
        }

        public override void Play(int index)
        {
            ReplayMultipleTransformData multipleBoolData = RecordData.Get(index);

            for (int i = 0; i < length; i++)
            {
                // Applied in world space through position and eulerAngles.
                axles[i].position = multipleBoolData.Transforms[i].Position;
                axles[i].eulerAngles = multipleBoolData.Transforms[i].Rotation;
            }
        }

        protected override void DoDestroy()
        {
            axles.Clear();
            axles = null;
        }
    }

    public class ReplayUserVehicleWheelRecorder : ReplayBaseRecorder
    {
        private List<Transform> axles = new List<Transform>();

        private ReplayMultipleTransformData data;

        public override RecorderID ID => RecorderID.USERVEHICLE_WHEELS;


        protected override void Init()
        {
            foreach (Transform wheel in GetComponent<WheelsDescriptor>().GetAllTransformWheels())
                axles.Add(wheel);

            data = new ReplayMultipleTransformData(axles);
        }

        protected override void WriteDefaultData()
        {
            // The 16-bit count lets the player size and loop each sample.
            Writer.Write((Int16)axles.Count);
        }

        protected override void DoRecord()
        {
            data = new ReplayMultipleTransformData(axles);
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // Written only when a wheel moved. Unlike the other recorders, there is no FirstFrame
            // check.
            return ReplayUtils.AnyHasMoved(axles);
        }

        public override bool ShouldAddRecorder()
        {
            // Uses Unity's implicit bool conversion, true only when the component is present.
            return GetComponent<WheelsDescriptor>();
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            Rate = 1;
            MemoryReservationInKiloBytes = 2500;
        }
    }

    /*---------------------------------------------------------------*/

    // Se usa un recorder general para reproducir/grabar luces y limpiaparabrisas. Algo que hay que tener en cuenta es que las luces YA SE HAN REPRODUCIDO
    // en un recorder/player anterior, entonces no hay que aplicarlas de nuevo... A este recorder simplemente le hacemos un "enganche" al player de las luces, del cual
    // nos fiamos de que el lightStatus ya está asignado...

    public class ReplayUserVehicleWipersPlayer : ReplayBasePlayer<ReplayAnimatorData>
    {
        [Inject] private ISceneReplayService replayService;

        private Animator _animator;

        private GameObject vehicle;
        private int vehicleId;
        private ReplayAnimatorData lastStatus = new ReplayAnimatorData();

        public override void InitPlayer()
        {
            _animator = GetComponent<Animator>();
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            // The header holds only the vehicle id, written by the recorder's DefaultData.
            vehicleId = reader.ReadInt32();
        }

        public override void Play(int index)
        {
            if (ObjectUtil.IsNull(vehicle))
            {
                // Resolved on the first Play. The animator from InitPlayer is replaced by the one
                // on the vehicle with the recorded id.
                vehicle = replayService.GetReplayObjectById(vehicleId);
                _animator = vehicle.GetComponent<Animator>();
            }

            ReplayAnimatorData animatorData = RecordData.Get(index);

            // The animator is touched only when the sample differs from the last one applied.
            if (lastStatus.Equals(animatorData))
                return;

            lastStatus = animatorData;

            SetLocalAnimator(animatorData.Velocity, animatorData.IsPlaying);
        }

        /// <summary>
        /// Relaciona la animación del prefab local con los datos del recorder.
        ///
        /// Fuente: VehicleLightsController
        /// </summary>
        /// <param name="speed"></param>
        /// <param name="isPlaying"></param>
        private void SetLocalAnimator(float speed, bool isPlaying)
        {
            _animator.speed = speed;
            // The controller must define an "Animate" bool parameter.
            _animator.SetBool("Animate", isPlaying);
        }

        protected override void DoDestroy()
        {
            // Nothing to do here
        }
    }

    // Recorder que solo se usa para grabar el estado de las luces del vehículo a lo largo del tiempo (y por tanto,
    // podemos definir también el ciclo de wipers animation)
    public class ReplayUserVehicleWipersRecorder : ReplayBaseRecorder
    {
        [Inject] private IVehicleLightsController _vehicleLights;
        private Animator _animator;

        private ReplayAnimatorData data;

        /// <summary>
        /// Representa en el estado de grabación
        /// </summary>
        private ReplayAnimatorData currentData;

        public override RecorderID ID => RecorderID.USERVEHICLE_WIPERS;

        protected override void Init()
        {
            // Stays NotReady until DefaultData has written the vehicle id.
            Status = RecordStatus.NotReady;

            _animator = GetComponent<Animator>();

            data = CurrentStatus();
            currentData = CurrentStatus();

            if (_vehicleLights.IsReady)
            {
                DefaultData();
            }
            else
            {
                _vehicleLights.OnReady += OnVehicleLightsReady;
            }
        }

        /// <summary>
        /// Devuelve la información del estado del Animator en la escena en este fotograma
        /// </summary>
        /// <returns></returns>
        private ReplayAnimatorData CurrentStatus()
        {
            ReplayAnimatorData animatorStatus;

            if (_animator != null)
            {
                // IsPlaying is true only while the current state on the "Wipers" layer is named
                // "Wipers". Speed is the whole animator's speed.
                animatorStatus = new ReplayAnimatorData(_animator.speed, _animator.GetCurrentAnimatorStateInfo(_animator.GetLayerIndex("Wipers")).IsName("Wipers"));
            }
            else
            {
                // Without an animator the wipers are recorded as stopped with speed 0.
                animatorStatus = new ReplayAnimatorData(0, false);
            }

            return animatorStatus;
        }

        private void OnVehicleLightsReady()
        {
            _vehicleLights.OnReady -= OnVehicleLightsReady;

            DefaultData();
        }

        private void DefaultData()
        {
            if (ObjectUtil.IsNotNull(_vehicleLights))
            {
                _vehicleLights.OnReady -= DefaultData;
            }

            // [FAE-1212] Nos interesa guardar el id del vehículo...
            // De esta forma, luego al reproducir en el replay, podemos asociarlas al graficVehicle correcto...
            // Usamos el id y no el nombre porque pueden estar dos vehículos cargados...
            int vehicleId = GetComponent<RegistrableIdentity>().InstanceID;
            // This Int32 is the entire header. The player's LoadDefaultData reads only this.
            Writer.Write(vehicleId);

            // Nota: no se cuenta con un recorder generico para saber cuando estamos grabando "front work" o "back work".
            // Para lograrlo podría ser necesario buscar información del tipo de VehicleType (en descriptorHandler o VehicleGlobalDescriptor) y buscar controllers en la escena que estén
            // definidos únicamente para vehículos de trabajo...

            Status = RecordStatus.Ready;
        }

        protected override void DoRecord()
        {
            data = currentData;
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            currentData = CurrentStatus();

            // Floats are compared exactly, so any speed change produces a sample.
            if (data.IsPlaying.Equals(currentData.IsPlaying) && data.Velocity.Equals(currentData.Velocity))
                return FirstFrame;

            return true;
        }

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<WiperDescriptor>());
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            Rate = 6;
            MemoryReservationInKiloBytes = 500;
        }

        protected override void WriteDefaultData()
        {
        }
    }

    public class ReplayVehicleSkinPlayer : ReplayBasePlayer<ReplayEnumData>
    {
        private VehicleMeshDescriptor descriptor;

        public override void InitPlayer()
        {
            descriptor = GetComponent<VehicleMeshDescriptor>();
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            // Do nothing
        }

        public override void Play(int index)
        {
            ReplayEnumData data = RecordData.Get(index);

            // The current id is compared as a short against the stored value. SetSkinById is
            // skipped when that skin is already shown.
            if ((short)descriptor.CurrentSkin.id == data.Value)
                return;

            descriptor.SetSkinById((VehicleMeshDescriptor.Skin.Id)data.Value);
        }
    }

    public class ReplayVehicleSkinRecorder : ReplayBaseRecorder
    {
        private VehicleMeshDescriptor descriptor;
        private ReplayEnumData data;

        public override RecorderID ID => RecorderID.VEHICLE_SKIN;

        protected override void Init()
        {
            descriptor = GetComponent<VehicleMeshDescriptor>();

            data = new ReplayEnumData();
        }

        protected override void WriteDefaultData()
        {
            // Do nothing
        }

        protected override void DoRecord()
        {
            // Stores 0 when there is no current skin.
            data = new ReplayEnumData(ObjectUtil.IsNotNull(descriptor.CurrentSkin) ? (int)descriptor.CurrentSkin.id : 0);
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // While CurrentSkin is null, nothing is recorded after the first frame.
            return (ObjectUtil.IsNotNull(descriptor.CurrentSkin) && ((short)descriptor.CurrentSkin.id) != data.Value) || FirstFrame;
        }

        public override bool ShouldAddRecorder()
        {
            VehicleMeshDescriptor vehicleMeshDescriptor = GetComponent<VehicleMeshDescriptor>();
            // Only vehicles with at least one skin get this recorder.
            return ObjectUtil.IsNotNull(vehicleMeshDescriptor) && vehicleMeshDescriptor.skins.Count > 0;
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            Rate = 15;
            MemoryReservationInKiloBytes = 1;
        }
    }

    /*------------------BUCKET EXTRACTION MACHINE-------------------*/

    public class ReplayWheelLoaderRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.WHEELLOADER_TRANSFORMS;

        private List<Transform> _wheelLoaderComponents = new List<Transform>();
        private ReplayMultipleTransformData _data;
        private ReplayMultipleTransformData _lastCompared;

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<WheelLoaderDescriptor>());
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            Rate = 6;
            MemoryReservationInKiloBytes = 500;
        }

        protected override void WriteDefaultData()
        {
            // Int16 count of transforms. It is 13 with steering and bellcrank, 8 without either.
            Writer.Write((Int16)_wheelLoaderComponents.Count);
        }

        protected override void Init()
        {
            WheelLoaderDescriptor wheelLoaderDescriptor = GetComponent<WheelLoaderDescriptor>();

            // The order and conditions must match ReplayWheelLoaderPlayer.InitPlayer exactly,
            // because the player maps sample entries by position.
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.boomAxis);
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.bucketAxis);

            if (wheelLoaderDescriptor.steeringAxis != null)
            {
                _wheelLoaderComponents.Add(wheelLoaderDescriptor.steeringAxis);
            }

            // The four bellcrank transforms are included only when bellcrankLength is positive.
            if (wheelLoaderDescriptor.bellcrank.bellcrankLength > 0)
            {
                _wheelLoaderComponents.Add(wheelLoaderDescriptor.bellcrank.axis);
                _wheelLoaderComponents.Add(wheelLoaderDescriptor.bellcrank.front);
                _wheelLoaderComponents.Add(wheelLoaderDescriptor.bellcrank.bucketAxis);
                _wheelLoaderComponents.Add(wheelLoaderDescriptor.bellcrank.bucketLink);
            }

            _wheelLoaderComponents.Add(wheelLoaderDescriptor.boomCylinder.axis);
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.boomCylinder.link);
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.boomCylinder.piston);

            _wheelLoaderComponents.Add(wheelLoaderDescriptor.bucketCylinder.axis);
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.bucketCylinder.piston);
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.bucketCylinder.link);

            _data = new ReplayMultipleTransformData(_wheelLoaderComponents);
            _lastCompared = new ReplayMultipleTransformData(_wheelLoaderComponents);
        }

        protected override void DoRecord()
        {
            _data = new ReplayMultipleTransformData(_wheelLoaderComponents);
            _data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return ReplayUtils.AnyHasMoved(_wheelLoaderComponents);
        }

        protected override void Dispose()
        {
            // Guards against a second Dispose after the list was set to null.
            if (_wheelLoaderComponents != null)
            {
                _wheelLoaderComponents.Clear();
                _wheelLoaderComponents = null;
            }

            base.Dispose();
        }

    }


    public class ReplayWheelLoaderPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        private List<Transform> _wheelLoaderComponents = new List<Transform>();
        private int _length;

        public override void InitPlayer()
        {
            WheelLoaderDescriptor wheelLoaderDescriptor = GetComponent<WheelLoaderDescriptor>();

            // Mirrors the recorder's Init, in the same order and with the same conditions.
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.boomAxis);
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.bucketAxis);

            if (wheelLoaderDescriptor.steeringAxis != null)
            {
                _wheelLoaderComponents.Add(wheelLoaderDescriptor.steeringAxis);
            }

            if (wheelLoaderDescriptor.bellcrank.bellcrankLength > 0)
            {
                _wheelLoaderComponents.Add(wheelLoaderDescriptor.bellcrank.axis);
                _wheelLoaderComponents.Add(wheelLoaderDescriptor.bellcrank.front);
                _wheelLoaderComponents.Add(wheelLoaderDescriptor.bellcrank.bucketAxis);
                _wheelLoaderComponents.Add(wheelLoaderDescriptor.bellcrank.bucketLink);
            }

            _wheelLoaderComponents.Add(wheelLoaderDescriptor.boomCylinder.axis);
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.boomCylinder.link);
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.boomCylinder.piston);

            _wheelLoaderComponents.Add(wheelLoaderDescriptor.bucketCylinder.axis);
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.bucketCylinder.piston);
            _wheelLoaderComponents.Add(wheelLoaderDescriptor.bucketCylinder.link);
        }

        public override void Play(int index)
        {
            ReplayMultipleTransformData multipleTransformData = RecordData.Get(index);

            // _length comes from the header. The loop assumes this list has at least _length
            // entries.
            for (int i = 0; i < _length; i++)
            {
                _wheelLoaderComponents[i].position = multipleTransformData.Transforms[i].Position;
                _wheelLoaderComponents[i].eulerAngles = multipleTransformData.Transforms[i].Rotation;
            }
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            _length = reader.ReadInt16();
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            for (int i = reader.ReadInt32(); i != -1; i = reader.ReadInt32())
            {
                ReplayMultipleTransformData multBoolData = new ReplayMultipleTransformData(_length);
                multBoolData.Read(reader);
                RecordData.Add(i, multBoolData);
            }

            RecordData.FinishTimeline(lastIndex);
        }

        protected override void DoDestroy()
        {
            _wheelLoaderComponents.Clear();
            _wheelLoaderComponents = null;
        }
    }

    /*--------------------------------------------------------------*/
}
