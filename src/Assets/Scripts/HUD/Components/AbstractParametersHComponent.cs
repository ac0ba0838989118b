/*
 * Base for HUD components that collect parameter edits as string pairs and pass them to the
 * context service. Edits accumulate in _modifiedParameters through StoreParameter, and
 * SaveParameters then publishes exerciseConfiguration and the edited set to the injected context.
 */
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public abstract class AbstractParametersHComponent : AbstractHComponent, ICanStoreParameters
    {
        private const string LOG_TAG = "AbstractParametersHComponent";

        [Inject]
        protected IContextService _context;

        [Inject]
        protected IConfiguration _configuration;

        protected IExerciseConfiguration exerciseConfiguration;

        public VerticalLayoutGroup MenuGrid { get; protected set; }

        protected ConfigurationParamDB _configDB;

        protected ResultDB _resultDB;

        protected Dictionary<string, string> _modifiedParameters = new Dictionary<string, string>();

        public Dictionary<string, string> ModifiedParameters
        {
            get
            {
                return _modifiedParameters;
            }
        }

        /// <summary>
        /// Repeating an ID overwrites the earlier value instead of adding a second entry.
        /// </summary>
        public void StoreParameter(string paramID, string paramValue)
        {
            _modifiedParameters[paramID] = paramValue;
        }

        /// <summary>
        /// Returns null for an ID that was never stored, so callers must handle that case.
        /// </summary>
        public string GetParameter(string paramID)
        {
            if (_modifiedParameters.ContainsKey(paramID))
            {
                return _modifiedParameters[paramID];
            }

            return null;
        }

        public void SaveParameters()
        {
            // Published first, so the context already holds this component's configuration when
            // ValidateParameters is called.
            _context.CurrentExerciseConfiguration = exerciseConfiguration;
            _context.ValidateParameters(_modifiedParameters);
            Debug.Log("AbstractParametersHComponentStored parameters in context");
        }

        /// <summary>
        /// Asks the grid to recompute its vertical layout input; does nothing when MenuGrid has not
        /// been assigned.
        /// </summary>
        protected void RefreshGridPosition()
        {
            if (ObjectUtil.IsNotNull(MenuGrid))
            {
                MenuGrid.CalculateLayoutInputVertical();
            }
        }
    }
}
