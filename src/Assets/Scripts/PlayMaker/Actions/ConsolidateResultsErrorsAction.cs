using TellaDor.Configuration;
using TellaDor.Services.Infraction;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// At the end of the exercise: the errors of the exercise by kind, the infractions that the infraction service
    /// counted, into the results' parameters that the results screen shows (RESULTS_SECURITY_ERROR, RESULTS_EFFICIENCY_ERROR).
    /// </summary>
    public class ConsolidateResultsErrorsAction : HutongGames.PlayMaker.FsmStateAction
    {
        [Inject] private IInfractionService _infractionService;
        [Inject] private IConfiguration _configuration;

        public override void OnEnter()
        {
            base.OnEnter();
            SetErrors(ParameterKey.RESULTS_SECURITY_ERROR, Category.Security);
            SetErrors(ParameterKey.RESULTS_EFFICIENCY_ERROR, Category.Efficiency);
            Finish();
        }

        private void SetErrors(string key, Category category)
        {
            ResultsParam param = _configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals(key));
            if (param != null)
            {
                param.value = _infractionService.Count(category).ToString();
                Debug.Log("Results: " + key + " " + param.value);
            }
        }
    }
}
