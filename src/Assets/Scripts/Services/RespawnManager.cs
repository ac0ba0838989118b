/*
 * Respawns the user vehicle whenever it drives into a restricted area. The constructor takes a
 * one-time snapshot of every RigidBodyObservable in the scene, builds the popup data, and
 * subscribes to the trigger events of those tagged RestrictedArea. When such an area is entered by
 * a trigger collider on the "P_UserVehicle" layer, the handler shows an auto-closing popup and
 * asks the spawner service to move the vehicle to the nearest spawn point. Release unsubscribes
 * and drops the references.
 */
using TellaDor.HUD;
using Zenject;
using UnityEngine;
using UnityEngine.AI;

namespace TellaDor.Services
{
    public class RespawnManager
    {
        private IVehicleSpawnerService vehicleSpawnerService;

        private IGUIService guiService;

        private RigidBodyObservable[] rigidBodyObservables;

        private PopUpData pdata;

        public RespawnManager(IVehicleSpawnerService vehicleSpawner, IGUIService gService)
        {
            vehicleSpawnerService = vehicleSpawner;
            guiService = gService;

            // Objects created after construction are not watched.
            rigidBodyObservables = Object.FindObjectsOfType<RigidBodyObservable>();

            InitManagerMessages();

            SubscribeToRestrictedAreas();
        }

        private void SubscribeToRestrictedAreas()
        {
            for(int i = 0; i < rigidBodyObservables.Length; i++)
            {
                MultiTag multitag = rigidBodyObservables[i].gameObject.GetComponent<MultiTag>();

                // Objects without a MultiTag, or without the RestrictedArea tag, are skipped.
                if (multitag.IsNotNull() && rigidBodyObservables[i].gameObject.GetComponent<MultiTag>().ContainsTag(Tags.RestrictedArea))
                {
                    rigidBodyObservables[i].OnTriggerEnterObserver += OnTriggerEnterToRestrictedArea;
                }
            }
        }

        private void OnTriggerEnterToRestrictedArea( Collider col, GameObject self )
        {
            // Both conditions must hold, so non-trigger colliders on the vehicle and other layers
            // never cause a respawn.
            if( col.gameObject.layer == LayerMask.NameToLayer( "P_UserVehicle" ) && col.isTrigger )
            {
                ShowRespawnPopup();
                vehicleSpawnerService.SpawnToTheNearestPoint();
            }
        }

        private void UnsubscribeToRestrictedAreas()
        {
            // Release clears the array, so a second Release returns here.
            if (rigidBodyObservables == null)
            {
                return;
            }

            for( int i = 0; i < rigidBodyObservables.Length; i++ )
            {
                // Destroyed observables compare equal to null under Unity's equality rules and are
                // skipped.
                if( rigidBodyObservables[i] == null || rigidBodyObservables[i].gameObject == null)
                {
                    continue;
                }

                MultiTag multitag = rigidBodyObservables[i].gameObject.GetComponent<MultiTag>();
                if ( multitag.IsNotNull() && rigidBodyObservables[i].gameObject.GetComponent<MultiTag>().ContainsTag( Tags.RestrictedArea ) )
                {
                    rigidBodyObservables[i].OnTriggerEnterObserver -= OnTriggerEnterToRestrictedArea;
                }
            }
        }

        public void Release()
        {
            UnsubscribeToRestrictedAreas();
            rigidBodyObservables = null;
            pdata = null;
        }





        private void InitManagerMessages()
        {
            // Title and message are locution keys; the popup closes by itself with closeAt set to
            // 4 and autoClose on, and does not hide the screen.
            pdata = ScriptableObject.CreateInstance<PopUpData>();
            pdata.title = "Locution_0074";
            pdata.message = "Locution_1572";
            pdata.closeAt = 4f;
            pdata.hideScreenOnShow = false;
            pdata.autoClose = true;
        }

        private void ShowRespawnPopup()
        {
            guiService.ShowPopup(pdata, EDefaultPopupPrefabs.DefaultBlockSmallPopupPrefab.ToString(), POPUP_CLOSE_MODE.LAST);
        }
    }
}
