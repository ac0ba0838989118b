/*
 * Scene service contract for infraction scoring. Maximum points are settable per category, while
 * current points are read-only, and counts can be queried by category or by id. Subscriptions for
 * any infraction and for point updates come in subscribe and unsubscribe pairs, alongside a
 * display toggle.
 */
using System;

namespace TellaDor.Services.Infraction
{
    public interface IInfractionService : ISceneService
    {
        int SecurityMaxPoints { get; set; }
        int EfficiencyMaxPoints { get; set; }
        int SecurityCurrentPoints { get; }
        int EfficiencyCurrentPoints { get; }

        int Count(Category category);
        int Count(InfractionId id);

        void SubscribeAnyInfraction(Action<InfractionEventData> callback);
        void UnSubscribeAnyInfraction(Action<InfractionEventData> callback);
        void SubscribeInfractionPoints(Action<InfractionPointsData> onInfractionPoints);
        void UnSubscribeInfractionPoints(Action<InfractionPointsData> onInfractionPoints);

        void SetDisplayInfractions(bool display);
        bool GetDisplayInfractions();
    }
}
