/*
 * Carries one infraction occurrence: its id, category, count, locution key, time and points.
 * Values arrive only through the six-argument constructor. Only Points can be changed afterwards,
 * so points can be revised on an event that already exists. ToString joins all six into one
 * labelled line.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using Telecabina;
using Sirenix.OdinInspector;

namespace TellaDor.Services.Infraction
{
    //Class Data
    [Serializable]
    public class InfractionEventData
    {
        InfractionId id;
        Category category;
        int count;
        string locutionkey;
        float time;
        int points;

        /// <summary>
        /// Leaves every field at its default value, with a null locution key.
        /// </summary>
        public InfractionEventData() { }

        public InfractionEventData(InfractionId id, Category category, int count, string locutionKey, float time, int points)
        {
            this.id = id;
            this.category = category;
            this.count = count;
            locutionkey = locutionKey;
            this.time = time;
            this.points = points;
        } 

        public override string ToString()
        {
            return string.Format("InfractionId: {0}, Category: {1}, Count: {2}, LocutionKey: {3}, Time: {4}, InfractionPoints: {5}", id.ToString(), category.ToString(), count.ToString(), locutionkey, time.ToString(), points.ToString());
        }

        public InfractionId Id { get => id; }
        public Category Category { get => category; }
        public int Count { get => count; }
        public string LocutionKey { get => locutionkey; }
        public float Time { get => time; }

        public int Points { get { return points; } set { points = value; } }
    }
}
