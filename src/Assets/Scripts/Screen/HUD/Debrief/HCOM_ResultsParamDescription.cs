using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.ZMS;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Shows the Parameters of the Exercise and Results
    /// visually in the HUD panel (DescriptionPanaelGP)
    /// </summary>
    public class HCOM_ResultsParamDescription : AbstractParametersHComponent
    {
        #region Private Fields

        /// <summary>
        /// The Descriptor for the
        /// ResultsParamDescription HUD Panel
        /// Components
        /// </summary>
        private HDES_ResultsParamDescription resultsParamDescription;

        /// <summary>
        /// The common Atlas for different icons
        /// </summary>
        private UnityEngine.U2D.SpriteAtlas commonAtlas;

        /// <summary>
        /// Scenario value whose icon was requested before the common atlas finished loading.
        /// OnCommonAtlasReady applies it and then clears it. Only the latest pending request is
        /// kept.
        /// </summary>
        ExerciseParamValue loadParamSprite;

        // Multi-param display properties
        private string scene;
        /// <summary>
        /// TryGetValue leaves these null when the key is missing from the original exercise
        /// parameters, and that null is what later reaches GetValue.
        /// </summary>
        private string vehicle;
        private string sessionTime;
        private ParamDB _paramDB;
        
        // Object used to communicate between objects
        private IEventHUB _eventHub;
        // Parameter changing
        private ResultsParam _currentParam;

        /// <summary>
        /// Kept so OnDisable can remove exactly the handlers registered in InitializeComponent.
        /// </summary>
        private Subscription<ResultsParam> paramResultSubscription;
        private Subscription<ResultsParamValue> paramValueSubscription;
        private Subscription<ButtonDescriptionInfo> controlButtonsSubscription;
        #endregion
        #region Subscription Methods

        /// <summary>
        /// Injection with Zenject of the Event Hub
        /// </summary>
        /// <param name="eventHub"> The EventHub that is injected</param>
        [Inject]
        void PostInject(IEventHUB eventHub)
        {
            _eventHub = eventHub;
            _paramDB = _configuration.OriginalSimParametersDB;
            _resultDB = _configuration.ResultsParametersDB;
        }

        #endregion
        #region Initialisation Methods

        /// <summary>
        /// Injection of the vehicle database service
        /// </summary>
        [Inject]
        private IVehicleDatabaseService vehicleDb;

        /// <summary>
        /// HUD component initialization method to initialize the description paramater panel for the screen
        /// </summary>
        /// <param name="screen"> The screen the component is part of </param>
        /// <param name="descriptor"> The descriptor of the HUD component</param>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            resultsParamDescription = (HDES_ResultsParamDescription)descriptor;

            _context.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene);
            _context.OriginalExerciseParameteres.TryGetValue("VEHICLE_TYPE", out vehicle);
            _context.OriginalExerciseParameteres.TryGetValue("SESSION_TIME", out sessionTime);
            
            
            
            paramResultSubscription = _eventHub.Subscribe<ResultsParam>(OnParamChange);
            paramValueSubscription = _eventHub.Subscribe<ResultsParamValue>(OnParamValueChange);
            controlButtonsSubscription = _eventHub.Subscribe<ButtonDescriptionInfo>(OnControlButtonChange);
            commonAtlas = _guiService.GetSpriteAtlas("HUD_GP_CommonAtlas.spriteatlas", OnCommonAtlasReady);
        }

        /// <summary>
        /// Method to be called when the panel is shown carrying the given data
        /// </summary>
        /// <param name="screenData">The data the screen was called with</param>
        public override void ShowComponent(object screenData)
        {
            // Titles are resolved on every show rather than at init, so they use the localization
            // active when the panel opens. They are upper-cased after localization.
            resultsParamDescription.DescriptionRowHeaderLabel.text = Localization.Get(_paramDB.GetParamByID("VEHICLE_TYPE").GetValue(vehicle).Title).ToUpper();
            resultsParamDescription.DescriptionsRowSceneText.text = Localization.Get(_paramDB.GetParamByID("SCENARIO").GetValue(scene).Title).ToUpper();
            resultsParamDescription.DescriptionsRowExerciseTimeText.text = Localization.Get(_paramDB.GetParamByID("SESSION_TIME").GetValue(sessionTime).Title).ToUpper();

            // Until the atlas arrives, this only records the scenario value. The sprite is set
            // later in OnCommonAtlasReady.
            LoadCurrentIcon(resultsParamDescription.ParamSprite, _paramDB.GetParamByID("SCENARIO").GetValue(scene));

            string errorSecurity = _configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals("RESULTS_SECURITY_ERROR")).value;
            string errorEfficiency = _configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals("RESULTS_EFFICIENCY_ERROR")).value;

            // A null result value shows "x0", and a value of "3" shows "x3".
            resultsParamDescription.SecurityErrorText.text = "x" + (ObjectUtil.IsNull(errorSecurity) ? "0" : errorSecurity);
            resultsParamDescription.EfficiencyErrorText.text = "x" + (ObjectUtil.IsNull(errorEfficiency) ? "0" : errorEfficiency);
        }
        #endregion

        // Disable MSG
        public void OnDisable()
        {
            // Releases the three handlers subscribed in InitializeComponent so events stop
            // reaching this panel while it is disabled.
            _eventHub.UnSubscribe<ResultsParam>(paramResultSubscription);
            _eventHub.UnSubscribe<ResultsParamValue>(paramValueSubscription);
            _eventHub.UnSubscribe<ButtonDescriptionInfo>(controlButtonsSubscription);
        }

        #region Event Callback Handlers
        
        /// <summary>
        /// Shows a control button's title and description. The mini icon fades in over 1.8 s when
        /// one is named and fades out otherwise. The main icon changes only when one is named.
        /// While the atlas is still loading, sprite changes are skipped, not deferred.
        /// </summary>
        private void OnControlButtonChange(ButtonDescriptionInfo info)
        {
            resultsParamDescription.ParamTitle.text = Localization.Get(info.Title);
            resultsParamDescription.ParamDescription.text = Localization.Get(info.Description);

            if (commonAtlas != null)
            {
                if (ObjectUtil.IsNotNull(info.MiniIcon) && !info.MiniIcon.Equals(string.Empty))
                {
                    resultsParamDescription.ParamMiniSprite.sprite = commonAtlas.GetSprite(info.MiniIcon);
                    resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(1.0f, 1.8f, false);
                }
                else
                {
                    resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(0.0f, 1.8f, false);
                }
                if (ObjectUtil.IsNotNull(info.Icon) && !info.Icon.Equals(string.Empty))
                    resultsParamDescription.ParamSprite.sprite = commonAtlas.GetSprite(info.Icon);
            }
        }

        /// <summary>
        /// Method called when a parameter data is changing
        /// </summary>
        /// <param name="param">The selected results parameter</param>
        private void OnParamChange(ResultsParam param)
        {
            // Null events are ignored, so _currentParam always holds the last non-null parameter.
            // OnParamValueChange relies on it for the mini icon.
            if (ObjectUtil.IsNull(param))
                return;

            _currentParam = param;


            resultsParamDescription.ParamTitle.text = Localization.Get(param.Title);
            resultsParamDescription.ParamDescription.text = Localization.Get(param.Description);

            // Fade-out (0.4 s) is quicker than fade-in (1.8 s). With an icon set but no atlas yet,
            // the mini sprite is left as it was.
            if (!string.IsNullOrEmpty(param.Icon))
            {
                if (commonAtlas != null)
                {
                    resultsParamDescription.ParamMiniSprite.sprite = commonAtlas.GetSprite(param.Icon);
                    resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(1.0f, 1.8f, false);
                }
            }
            else
            {
                resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(0.0f, 0.4f, false);
            }

            // Puts the scenario icon back in the main sprite, replacing any icon a control button
            // set there.
            if (ObjectUtil.IsNotNull(_paramDB.GetParamByID("SCENARIO").GetValue(scene)))
                LoadCurrentIcon(resultsParamDescription.ParamSprite, _paramDB.GetParamByID("SCENARIO").GetValue(scene));
        }

        /// <summary>
        /// Method called when a parameter value is changing
        /// </summary>
        /// <param name="paramValue">The selected results parameter value</param>
        private void OnParamValueChange(ResultsParamValue paramValue)
        {
            if (ObjectUtil.IsNull(paramValue))
                return;

            // A value selection clears both texts. It keeps the current parameter's mini icon, or
            // fades the mini icon out when there is none.
            resultsParamDescription.ParamTitle.text = string.Empty;
            resultsParamDescription.ParamDescription.text = string.Empty;


            if (_currentParam != null && !string.IsNullOrEmpty(_currentParam.Icon))
            {

                if (commonAtlas != null)
                {
                    resultsParamDescription.ParamMiniSprite.sprite = commonAtlas.GetSprite(_currentParam.Icon);
                    resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(1.0f, 1.8f, false);
                }
            }
            else
            {
                resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(0.0f, 0.4f, false);
            }

            LoadCurrentIcon(resultsParamDescription.ParamSprite, _paramDB.GetParamByID("SCENARIO").GetValue(scene));
        }

        #endregion
        #region BG Sprites


        /// <summary>
        /// Set a current sprite with the sprite from the common atlas, or keep the value until the atlas is loaded
        /// </summary>
        /// <param name="paramSprite">the Image object that needs to be loaded</param>
        /// <param name="paramValue">the exercise parameter value</param>
        private void LoadCurrentIcon(UnityEngine.UI.Image paramSprite, ExerciseParamValue paramValue)
        {
            // Before the atlas loads, only the value is stored, and a later call before loading
            // replaces it.
            if (commonAtlas == null)
            {
                loadParamSprite = paramValue;
                return;
            }

            paramSprite.sprite = commonAtlas.GetSprite(paramValue.Icon);
        }

        /// <summary>
        /// Callback for when the common atlas is loaded asynchronously
        /// </summary>
        /// <param name="atlas">The loaded sprite atlas</param>
        private void OnCommonAtlasReady(Object atlas)
        {
            // The loaded object is cast directly, so the asset at that path must be a SpriteAtlas.
            commonAtlas = (SpriteAtlas)atlas;

            // Applies the deferred scenario icon once, then clears it so it is not applied again.
            if (loadParamSprite != null)
            {
                LoadCurrentIcon(resultsParamDescription.ParamSprite, loadParamSprite);
                loadParamSprite = null;
            }
        }

        #endregion
    }
}
