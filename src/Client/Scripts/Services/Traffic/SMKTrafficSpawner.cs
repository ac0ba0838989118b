/*
 * Places a pool of traffic cars onto the lanes of a TSMainManager and parks the rest. SetSettings
 * should run before InitializeMe, since it sets the car count and the parking position that
 * InitializeMe uses. InitializeMe spreads up to Amount cars round-robin over the lanes and
 * activates each one. Every other car is deactivated and moved to unusedCarsPosition.
 * RemoveAllCars parks the whole pool the same way.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class SMKTrafficSpawner : MonoBehaviour
    {
        private const string LogTag = "SMKTrafficSpawner";

        public TSMainManager manager;
        public Vector3 unusedCarsPosition;
        public bool initializeOnStart = true;
        public int totalAmountOfCars;

        public DiContainer Container { get; set; }

        private int _amount;

        public int Amount
        {
            get => _amount;
            set
            {
                _amount = value;
                Debug.Log($"{LogTag} {value} of {totalAmountOfCars} cars to have on the lanes");
            }
        }

        private readonly List<GameObject> _cars = new List<GameObject>();

        public IReadOnlyList<GameObject> Cars => _cars;

        public void SetSettings(TrafficSetting trafficSetting, SceneryService.BasicScenerySetting scenerySetting)
        {
            // A null traffic setting means no cars; Amount is reset to the full total, which the
            // setter logs.
            totalAmountOfCars = ObjectUtil.IsNull(trafficSetting) ? 0 : trafficSetting.TotalAmountOfCars;
            Amount = totalAmountOfCars;
            if (ObjectUtil.IsNotNull(scenerySetting))
            {
                unusedCarsPosition = scenerySetting.unusedAssetsPosition;
            }
        }

        public void InitializeMe(List<GameObject> cars)
        {
            _cars.Clear();
            _cars.AddRange(cars);
            // With no manager, lanes is 0 and every car is parked.
            int lanes = manager == null ? 0 : manager.lanes.Length;
            int spawned = 0;
            for (int i = 0; i < _cars.Count; i++)
            {
                GameObject car = _cars[i];
                TSTrafficAI ai = car.GetComponentInChildren<TSTrafficAI>(true);
                if (spawned < Amount && lanes > 0 && ai != null)
                {
                    // Round-robin example with three lanes and Amount 7: spawned 0 to 6 gives
                    // lanes 0,1,2,0,1,2,0 and start points 0,0,0,1,1,1,2, wrapped by the lane's
                    // point count.
                    int lane = spawned % lanes;
                    TSPoints[] points = manager.lanes[lane].points;
                    if (points.Length > 0)
                    {
                        ai.SetOnLane(manager, lane, (spawned / lanes) % points.Length);
                        car.transform.position = ai.transform.position;
                        car.SetActive(true);
                        spawned++;
                        continue;
                    }
                }

                // Reached for cars beyond Amount, cars without a TSTrafficAI, and cars whose lane
                // has no points.
                Park(car);
            }

            Debug.Log($"{LogTag} {spawned} of {_cars.Count} traffic cars on {lanes} lanes");
        }

        public void RemoveAllCars()
        {
            foreach (GameObject car in _cars)
            {
                Park(car);
            }

            Debug.Log($"{LogTag} The traffic is cleared");
        }

        private void Park(GameObject car)
        {
            car.SetActive(false);
            car.transform.position = unusedCarsPosition;
        }
    }
}
