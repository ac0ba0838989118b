using UnityEngine;
using VehicleDatabase.DataModel;

namespace VehicleDatabase
{
    /// <summary>The vehicle database asset: the data model that the vehicle database service reads.</summary>
    public class DataModelManager : ScriptableObject
    {
        public UserData userData = new UserData();
    }
}
