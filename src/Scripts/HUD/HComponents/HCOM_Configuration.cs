/*
 * Creates one selection widget per configuration parameter ID listed under
 * "Product_ConfigurationParams", and on accept writes the changed values back into the
 * configuration. Initialize, called by Zenject, stores the services and requests the common sprite
 * atlas once. ShowComponent creates the widgets, links explicit up and down navigation from the
 * cancel button through the widgets to the accept button, sets edge sprites and selects the first
 * widget. OnValidateChanges reads menuButtons, the key-to-widget map filled by ShowComponent. It
 * passes the changed parameters to the configuration and forwards a language change to the
 * localization service.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using System.Collections.Generic;
using UnityEngine.U2D;
using System;
using UnityEngine;
using Zenject;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TellaDor.HUD
{
    ///<summary>
    ///HCOM_Configuration : Lists the configuration parameters and applies the changed ones.
    ///</summary> 
    ///
    /// @ingroup g_hudComponent
    /// <para>
    /// ID: HCOM_Configuration
    /// Ingroup: Publics, HandlingComponents
    /// Inherit: AbstractParametersHComponent
    /// @n @n
    /// <b> Descriptor </b> @n @n
    /// Name: None @n @n
    /// <para>
    /// <b> Secuence Diagram </b> @n @n
    /// \image html HCOM_Configuration.jpg "HCOM_Configuration.cs" width=100% @n @n
    /// </para>
    /// </para>
    /// 
    public class HCOM_Configuration : AbstractParametersHComponent
    {
        /// <summary>
        /// Set only in Initialize. Used by OnValidateChanges to switch the language.
        /// </summary>
        ILocalizationService _localizationService;

        /// <summary>
        /// Maps each ConfigurationParam.key to its widget. It is cleared and refilled on each
        /// ShowComponent. A repeated key makes Add throw ArgumentException, which the
        /// KeyNotFoundException catch does not handle.
        /// </summary>
        Dictionary<string, HWidget> menuButtons;

        //Indica si es necesario
        bool initialized = false;

        private HDES_Configuration configurationDescriptor;

        //Nombre del atlas para este componente.
        SpriteAtlas atlas;

        /// <summary>
        /// Type.ToString gives the full name, for example "TellaDor.HUD.HCOM_Configuration".
        /// </summary>
        public override string ComponentID { get { return this.GetType().ToString(); } }

        private ScrollRect _cachedUIDragScrollView;

        private void Awake()
        {
            _cachedUIDragScrollView = GetComponent<ScrollRect>();
        }

        /// <summary>
        /// The initialized flag makes any later call do nothing. The atlas field takes the returned
        /// value now and is overwritten by HandleOnAtlasReady when loading finishes. Until then it
        /// may be null, and ShowComponent then skips the sprite changes.
        /// </summary>
        [Inject]
        void Initialize(IConfiguration configuration, ILocalizationService localizationService)
        {
            if (!initialized)
            {
                initialized = true;
                _configuration = configuration;
                _configDB = _configuration.ConfigurationParametersDB;
                _localizationService = localizationService;
                menuButtons = new Dictionary<string, HWidget>();
                this.atlas = _guiService.GetSpriteAtlas("HUD_GP_CommonAtlas.spriteatlas", HandleOnAtlasReady);
            }
        }

        private void HandleOnAtlasReady(UnityEngine.Object commonAtlas)
        {
            this.atlas = (SpriteAtlas)commonAtlas;
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            configurationDescriptor = (HDES_Configuration)descriptor;
            MenuGrid = configurationDescriptor.GridGameObject;

            MenuGrid.SetLayoutHorizontal();
            MenuGrid.SetLayoutVertical();

            configurationDescriptor.AcceptButton.GetComponent<Button>().onClick.AddListener(OnValidateChanges);
        }

        public override void ShowComponent(object screenData)
        {
            try
            {
                //Recuperar la lista de parámetros a mostrar del ConfigurationDB.
                string[] config;
                // With the key missing, the method warns and returns before creating anything. No
                // selection is set and base.ShowComponent is not called.
                if (!_configuration.TryGetValue("Product_ConfigurationParams", out config))
                {
                    Debug.LogWarning(string.Format("{0} No está configurada la variable {1}", this, "Product_ConfigurationParams"));
                    return;
                }

                //Instanciar cada parámetro de la lista.
                HWidget previousHWidget = null;
                HWidget firstHWidget = null;

                Button firstButton = null;
                Button lastButton = null;

                menuButtons.Clear();
                // A null list skips the loop. previousHWidget then stays null, and only the accept
                // button is selected.
                if (config != null)
                {
                    for (int i = 0; i < config.Length; i++)
                    {
                        // A KeyNotFoundException raised from here on jumps to the catch, which
                        // logs it and selects the accept button. Widgets created before the
                        // exception stay in the grid.
                        ConfigurationParam cParam = _configDB.GetParamByID(config[i]);

                        // The element is chosen by the parameter's runtime type name, so each
                        // ConfigurationParam subclass can map to its own widget.
                        HWidget hWidget = _guiService.CreateHUDElement(cParam.GetType().ToString(), MenuGrid.gameObject);
                        hWidget.ParentComponent = this;

                        if (firstButton == null)
                        {
                            firstButton = hWidget.GetComponent<Button>();
                        }

                        if (firstHWidget == null)
                        {
                            firstHWidget = hWidget;

                            // The cancel button keeps its own up target and now goes down to the
                            // first widget. The first widget goes up to cancel and has no down
                            // target until the next widget or the accept button links it.
                            Navigation n1 = new Navigation();
                            n1.mode = Navigation.Mode.Explicit;
                            n1.selectOnDown = hWidget.GetComponent<Button>();
                            n1.selectOnUp = configurationDescriptor.CancelButton.navigation.selectOnUp;
                            configurationDescriptor.CancelButton.navigation = n1;

                            // Navigation is a struct, so the assignment above copied n1. Reusing
                            // it here for the widget leaves the cancel button's settings
                            // unchanged.
                            n1.selectOnDown = null;
                            n1.selectOnUp = configurationDescriptor.CancelButton;
                            hWidget.GetComponent<Button>().navigation = n1;
                            hWidget.KeyNavegation = n1;

                        }
                        else {

                            // The previous widget keeps its up target and gains this widget as its
                            // down target. This widget goes up to the previous one. Example for A,
                            // B, C: Cancel↓A, A↑Cancel↓B, B↑A↓C, C↑B.
                            Navigation n1 = new Navigation();
                            n1.mode = Navigation.Mode.Explicit;
                            n1.selectOnDown = hWidget.GetComponent<Button>();
                            n1.selectOnUp = previousHWidget.GetComponent<Button>().navigation.selectOnUp;
                            previousHWidget.GetComponent<Button>().navigation = n1;
                            previousHWidget.KeyNavegation = n1;

                            n1.selectOnDown = null;
                            n1.selectOnUp = previousHWidget.GetComponent<Button>();
                            hWidget.GetComponent<Button>().navigation = n1;
                            hWidget.KeyNavegation = n1;

                        }

                        hWidget.ApplyData(cParam);

                        lastButton = hWidget.GetComponent<Button>();
                        previousHWidget = hWidget;

                        menuButtons.Add(cParam.key, hWidget);
                    }
                }

                // Closes the chain: the last widget goes down to accept, and accept goes up to the
                // last widget while keeping its own down target. With A, B, C this adds C↓Accept
                // and Accept↑C.
                if (previousHWidget != null)
                {
                    Navigation n1 = new Navigation();
                    n1.mode = Navigation.Mode.Explicit;
                    n1.selectOnDown = configurationDescriptor.AcceptButton;
                    n1.selectOnUp = previousHWidget.GetComponent<Button>().navigation.selectOnUp;
                    previousHWidget.GetComponent<Button>().navigation = n1;
                    previousHWidget.KeyNavegation = n1;

                    n1.selectOnDown = configurationDescriptor.AcceptButton.navigation.selectOnDown; ;
                    n1.selectOnUp = previousHWidget.GetComponent<Button>();
                    configurationDescriptor.AcceptButton.navigation = n1;
                }

                //Actualizar las sprites de los IHUD_E_OptionsButtons.
                if (firstButton != null && atlas != null)
                {
                    Button b = firstButton.GetComponent<Button>();

                    // Two or more IDs give the first widget the FIRST sprite. A single ID gives it
                    // ALONE.
                    if (config.Length > 1)
                    {
                        HSelectionButton.ChangeSprite(b, BUTTON_POSITION_SPRITE.FIRST, atlas);
                    }
                    else {
                        HSelectionButton.ChangeSprite(b, BUTTON_POSITION_SPRITE.ALONE, atlas);
                    }
                }

                if (lastButton != null && atlas != null)
                {
                    Button b = lastButton.GetComponent<Button>();
                    // With a single widget, last and first are the same, so its ALONE sprite is
                    // not replaced by LAST. Middle widgets keep their default sprite.
                    if (lastButton != firstButton)
                    {
                        HSelectionButton.ChangeSprite(b, BUTTON_POSITION_SPRITE.LAST, atlas);

                    }
                }

                //Manualte el layout groups.
                MenuGrid.SetLayoutHorizontal();
                // Runs again after the widgets are added, so the grid positions account for them.
                MenuGrid.SetLayoutVertical();

                if (firstHWidget != null)
                {
                    EventSystem.current.SetSelectedGameObject(firstHWidget.gameObject);
                }
                else
                {
                    EventSystem.current.SetSelectedGameObject(configurationDescriptor.AcceptButton.gameObject);
                }

                // Calls the parameterless base overload, which is reached only on the success
                // path.
                base.ShowComponent();

            }
            catch (KeyNotFoundException e)
            {
                Debug.LogError("Product without label for configuration parameters. " + e);
                EventSystem.current.SetSelectedGameObject(configurationDescriptor.AcceptButton.gameObject);
            }
        }

        private void OnDestroy()
        {
            // Removes the accept listener added in InitializeComponent.
            configurationDescriptor.AcceptButton.GetComponent<Button>().onClick.RemoveListener(OnValidateChanges);
        }

        private void OnValidateChanges()
        {
            //Contar los parámetros modificados.
            Dictionary<string, Param> param = new Dictionary<string, Param>();
            // Each widget in menuButtons is expected to be an
            // HWID_ConfigurationParameterHSelectionButton. The as-cast gives null for any other
            // type.
            foreach (KeyValuePair<string, HWidget> kvp in menuButtons)
            {
                //Un botón de selección cuya acción en "1" significa que se trata de un cambio.
                if ((menuButtons[kvp.Key] as HWID_ConfigurationParameterHSelectionButton).CurrentParameter.ButtonAction.Equals("1"))
                {
                    HWID_ConfigurationParameterHSelectionButton widget = menuButtons[kvp.Key] as HWID_ConfigurationParameterHSelectionButton;
                    // The result is keyed by the parameter's Argument, not by the menuButtons key.
                    // Two changed widgets with the same Argument make Add throw.
                    param.Add(widget.CurrentParameter.Argument, new Param(widget.CurrentParameter.Argument, widget.CurrentParameterValue.Value, Param.ParamAccesibleType.PUBLIC));
                }
            }
            // Called even when nothing changed, with an empty dictionary.
            _configuration.LoadConfigurationParams(param);

            //Chequear si el idioma cambió.
            if (param.ContainsKey("Configuration_Language"))
            {
                // Runs after the configuration has loaded, and only when a widget whose Argument
                // is "Configuration_Language" reported a change.
                _localizationService.SetCurrentLanguage(param["Configuration_Language"].value);
            }
        }
    }
}
