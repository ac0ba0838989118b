/*
 * A PlayMaker state action that, on entering its state, writes the security and efficiency
 * infraction counts as strings into the matching results parameters. It then finishes the state at
 * once.
 */
using TellaDor.Configuration;
using TellaDor.Services.Infraction;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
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
            // Find returns null when no parameter has this key; that category is then skipped and
            // nothing is logged.
            ResultsParam param = _configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals(key));
            if (param != null)
            {
                param.value = _infractionService.Count(category).ToString();
                Debug.Log("Results: " + key + " " + param.value);
            }
        }
    }
}
