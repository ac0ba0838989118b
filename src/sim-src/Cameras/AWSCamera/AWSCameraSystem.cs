/*
 * Keeps a registry of camera behaviour data, indexed both by behaviour kind and by ID, and applies
 * render settings, pivots and behaviours to logic cameras. Behaviours are registered once in the
 * constructor. The apply and change methods then either look a behaviour up or take one directly,
 * and push it to the camera. Camera creation is passed to an injected factory, and each
 * render-mode change asks the camera to re-enable its instanced cameras once the switch completes.
 */
using TellaDor.Exceptions;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class AWSCameraSystem : IAWSCameraSystem
    {
        private static readonly string logTag = typeof(AWSCameraSystem).ToString();

        IFactory<LogicCameraSetting, CamParams, ILogicCamera> _logicCameraFactory;

        /// <summary>
        /// Both maps hold the same instances. When two entries share a behaviour kind or an ID, the
        /// later one in the array overwrites the earlier.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData> registeredBehaviours;
        readonly System.Collections.Generic.Dictionary<string, AbstractCameraBehaviourData> registeredBehavioursByID;

        public AWSCameraSystem(IFactory<LogicCameraSetting, CamParams, ILogicCamera> logicCameraFactory, AbstractCameraBehaviourData[] data)
        {
            _logicCameraFactory = logicCameraFactory;

            registeredBehaviours = new System.Collections.Generic.Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>(data.Length);
            registeredBehavioursByID = new System.Collections.Generic.Dictionary<string, AbstractCameraBehaviourData>(data.Length);

            Debug.Log(string.Format("Registering {0} camera behaviours", data.Length));

            for (int i = 0; i < data.Length; i++)
            {
                Debug.Log(string.Format("Registered id [{0}] behaviour", data[i].ID));

                registeredBehaviours[data[i].Behaviour] = data[i];
                registeredBehavioursByID[data[i].ID] = data[i];
            }
        }

        public void ApplyUsing(ILogicCamera camera, Pivot pivot, CAMERA_BEHAVIOUR cameraBehaviour, GameObject cameraBehaviourTarget, LogicCameraSetting setting)
        {
            // The indexer throws KeyNotFoundException for a kind that was never registered. The
            // target is written onto the shared registered instance, so it stays set for every
            // later use of that behaviour until it is overwritten.
            var behaviour = registeredBehaviours[cameraBehaviour];
            behaviour.Target = cameraBehaviourTarget;

            ApplyUsing(camera, pivot, behaviour, setting);
        }

        public void ApplyUsing(ILogicCamera camera, Pivot pivot, ICameraBehaviourData behaviour, LogicCameraSetting setting)
        {
            // Render mode is set first, then the pivot, then the behaviour. The pivot type comes
            // from the behaviour data.
            camera.ChangeRenderMode(setting, EnableWhenCompleted);
            camera.ChangePivot(pivot, behaviour.PivotType);
            camera.ChangeBehaviour(behaviour);
        }

        public void ApplyUsing(GameObject camera, Pivot pivot, ICameraBehaviourData behaviour, LogicCameraSetting setting)
        {
            // Throws SMKException when the GameObject has no ILogicCamera component, rather than
            // passing null on.
            var logicCamera = camera.GetComponent<ILogicCamera>();
            if (logicCamera == null)
            {
                throw new SMKException(27, 5, "Logic Camera component not found!!");
            }

            ApplyUsing(logicCamera, pivot, behaviour, setting);
        }

        public void ChangePivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type)
        {
            camera.ChangePivot(pivot, type);
        }

        public void ChangeRenderMode(ILogicCamera camera, LogicCameraSetting setting)
        {
            // Skips the switch when the camera already uses this setting, so no re-enable callback
            // runs in that case.
            if (camera.Setting != setting)
            {
                camera.ChangeRenderMode(setting, EnableWhenCompleted);
            }
        }

        void EnableWhenCompleted(ILogicCamera logicCamera)
        {
            logicCamera.EnableInstancedCameras(true);
        }

        public ILogicCamera CreateCamera(LogicCameraSetting setting, CamParams camParams)
        {
            return _logicCameraFactory.Create(setting, camParams);
        }

        public T CreateCamera<T>(LogicCameraSetting setting, CamParams camParams) where T : class, ILogicCamera
        {
            // The cast throws InvalidCastException if the camera the factory returns is not a T.
            return (T)CreateCamera(setting, camParams);
        }

        public void ChangeBehaviour(ILogicCamera camera, ICameraBehaviourData behaviour)
        {
            camera.ChangeBehaviour(behaviour);
        }

        public void ChangeBehaviour(ILogicCamera camera, string id)
        {
            // An unknown ID only logs a message and leaves the camera's behaviour as it was.
            if (registeredBehavioursByID.TryGetValue(id, out AbstractCameraBehaviourData behaviour))
            {
                camera.ChangeBehaviour(behaviour);
            }
            else
            {
                Debug.Log(string.Format("Failed to change behaviour with id [{0}]. Behaviour not found", id));
            }
        }
    }
}
