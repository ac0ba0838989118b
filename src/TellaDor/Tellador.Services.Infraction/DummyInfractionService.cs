/*
 * Stands in for an infraction service without recording anything. InitializeInScene marks it ready
 * and raises OnServiceReady with itself, and OnExerciseEndInScene clears the ready flag;
 * FinalizeInScene does nothing and OnServiceFailed is never raised. Both Count overloads return
 * zero, the display flag always reads true, and any-infraction subscriptions are dropped. The
 * max-points properties, the points subscription pair and GetInfractionList throw
 * NotImplementedException. ServiceName and the current-points properties have no setter and keep
 * their defaults, null and zero.
 */
using Sirenix.OdinInspector;
using TellaDor.Exercise.Config;
using TellaDor.Services;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class DummyInfractionService : IInfractionService
    {
        public string ServiceName { get; }

        public bool IsServiceReady { get; private set; }

        public int SecurityMaxPoints 
        { 
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }
        public int EfficiencyMaxPoints 
        { 
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }
        public int SecurityCurrentPoints { get; }
        public int EfficiencyCurrentPoints { get; }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // The flag is set before the event fires, so a handler that checks IsServiceReady
            // already sees true.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        public int Count(Category category)
        {
            return 0;
        }

        public void SubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
        }

        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
        }

        public void SubscribeInfractionPoints(Action<InfractionPointsData> OnInfractionPoints)
        {
            throw new System.NotImplementedException();
        }

        public void UnSubscribeInfractionPoints(Action<InfractionPointsData> OnInfractionPoints)
        {
            throw new System.NotImplementedException();
        }

        public int Count(InfractionId id)
        {
            return 0;
        }

        public void SetDisplayInfractions(bool display)
        {
        }

        public bool GetDisplayInfractions()
        {
            // SetDisplayInfractions stores nothing, so this value never changes.
            return true;
        }

        public List<InfractionEventData> GetInfractionList()
        {
            throw new System.NotImplementedException();
        }
    }
}
