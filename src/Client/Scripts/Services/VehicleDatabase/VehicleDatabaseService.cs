/*
 * Builds, at global initialization, the list of user vehicles whose keys appear among the menu
 * keys and answers lookups by key or id. GlobalInitialization must run first: it fills
 * UserVehicles from the data model, takes the pieces collection from the same GameObject, then
 * reports ready.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using VehicleDatabase;
using VehicleDatabase.DataModel;

namespace TellaDor.Services
{
    public class VehicleDatabaseService : MonoBehaviour, IVehicleDatabaseService
    {
        [SerializeField]
        DataModelManager dataModelManager;

       

        #region IService Implementation
        public string ServiceName { get { return GetType().Name; } }
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        #endregion

        public List<UserVehicleHelper> UserVehicles { get; private set; }
        public VehicleFactory.VehiclePiecesCollection PiecesCollection { get; private set; }

        #region IGlobalService Implementation

        /// <summary>
        /// The list and pieces collection are set before ready is reported, so listeners can use
        /// them at once.
        /// </summary>
        public void GlobalInitialization()
        {
            CreateCollection();
            PiecesCollection = GetComponent<VehicleFactory.VehiclePiecesCollection>();
            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        #endregion

		/// <summary>
		/// Creates the collection of vehicles.
		/// </summary>
        void CreateCollection()
        {
            UserVehicles = new List<UserVehicleHelper>();

            // Vehicles whose key is not a menu key are left out; each kept one gets its own helper
            // initialized from the user data and its id.
            foreach (UserVehicle userVehicle in FilterUserVehicleByKeys(VehicleDatabaseHelper.GetAllMenuKeys(), dataModelManager.userData.userVehicles))
            {
                UserVehicleHelper menuVehicle = new UserVehicleHelper();
                menuVehicle.Init(dataModelManager.userData, userVehicle.id);
                UserVehicles.Add(menuVehicle);
            }
        }

		/// <summary>
		/// Gets the name of the user vehicle by key from a collection.
		/// </summary>
		/// <returns>The user vehicle by key from.</returns>
		/// <param name="menuKeys">Keys of vehicles the user owns.</param>
		/// <param name="userVehicles">User vehicles.</param>
		IEnumerable<UserVehicle> FilterUserVehicleByKeys(IEnumerable<string> menuKeys, IEnumerable<UserVehicle> userVehicles)
        {
            // Each vehicle is checked against the whole key sequence, and results are produced
            // lazily as the caller iterates.
            return userVehicles.Where(us => menuKeys.Contains(us.key));
        }

		/// <summary>
		/// Gets the by menu key.
		/// </summary>
		/// <returns>The by menu key.</returns>
		/// <param name="menuKey">Menu key.</param>
		public VehicleDatabase.UserVehicleHelper GetByMenuKey(string menuKey)
        {
           // Returns null when no listed vehicle has the key.
           return UserVehicles.FirstOrDefault(helper => helper.UserVehicle.key == menuKey );
        }

        public VehicleDatabase.UserVehicleHelper GetById(int id)
        {
            // Returns null when no listed vehicle has the id.
            return UserVehicles.FirstOrDefault(helper => helper.UserVehicle.id == id);
        }

        public string GetMenuKeyFromId(int id)
        {
            // Reads the full data model rather than the filtered list, so it also covers vehicles
            // that are not menu keys.
            VehicleDatabase.DataModel.UserVehicle userVehicle = dataModelManager.userData.userVehicles.GetById(id);
            return userVehicle.key;
        }
    }
}
