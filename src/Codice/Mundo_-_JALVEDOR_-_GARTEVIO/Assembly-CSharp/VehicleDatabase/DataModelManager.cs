/*
 * ScriptableObject asset holding a UserData instance that starts empty.
 */
using UnityEngine;
using VehicleDatabase.DataModel;

namespace VehicleDatabase
{
    public class DataModelManager : ScriptableObject
    {
        public UserData userData = new UserData();
    }
}
