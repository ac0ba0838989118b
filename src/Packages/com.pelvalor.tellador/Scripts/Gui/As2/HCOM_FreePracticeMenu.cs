/*
 * Builds a free-practice menu. For each parameter in the chosen exercise template it creates a
 * widget in a grid and adds one header per category. It narrows the offered values to what both
 * the template and the selected vehicle allow, and chains explicit up/down navigation between the
 * widgets and the Cancel and Accept buttons. PostInject subscribes to the event hub and runs the
 * one-time Initialize. ShowComponent fills menuButtons and sets capability flags through the
 * selection-logic methods. Later value changes reach OnParamValueChange, which reruns that logic
 * and the Refresh methods to hide or show widgets, rewrite value lists and reroute navigation
 * around hidden entries.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TellaDor.Configuration;
using TellaDor.Controllers.DataCollection;
using TellaDor.Controllers.DataCollection.Aar;
using TellaDor.Controllers.StandAlone.DataCollection.Aar;
using TellaDor.Controllers.StandAlone.DataCollection.Feedback;
using TellaDor.Controllers.StandAlone.DataCollection.Measurement;
using TellaDor.Controllers.StandAlone.Replay;
using TellaDor.Controllers.TimeControl;
using TellaDor.Controllers.Weather;
using TellaDor.Controllers.WorldEvents;
using TellaDor.Core;
using TellaDor.Core.Hud;
using TellaDor.Services;
using TellaDor.Services.Gui;
using TellaDor.Utils;
using TellaDor.ZMS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;
using Zenject;
using VehicleType = TellaDor.Services.VOT.VehicleType;

namespace TellaDor.HUD
{
    /// <summary>
    /// State here lives across one ShowComponent call and the value-change events that follow it.
    /// The has* flags describe the currently selected vehicle and weather, and every Refresh method
    /// reads them. The Refresh methods look widgets up by parameter key, so they only work after
    /// ShowComponent has filled menuButtons for the current exercise.
    /// </summary>
    public class HCOM_FreePracticeMenu : AbstractParametersHComponent
    {


        /******************************************/
        #region Fields
        /*****************************************/
        private Dictionary<string, HWidget> menuButtons;


        /// <summary>
        /// The template's parameter list for the exercise being shown. Every loop in this class
        /// walks it in this order, so its order is the order of the widgets in the grid and of the
        /// initial navigation chain. Each entry's values also limit which values its widget offers.
        /// </summary>
        private Param[] exerciseParameters;


        /// <summary>
        /// The full charge-type list read from the original database when a CHARGE_TYPE parameter
        /// is shown. RefreshComponent refilters it against chargeTypeParam whenever the vehicle
        /// changes, so it must have been captured before that refresh runs.
        /// </summary>
        private List<ExerciseParamValue> allChargeTypes;
        /// <summary>
        /// All transmission values from the original database. They may be reversed so that the
        /// first entry matches the template's first value. RefreshComponent iterates this list on
        /// every call, so the template is expected to contain TRANSMISSION_TYPE whenever that
        /// branch is reached.
        /// </summary>
        private List<ExerciseParamValue> allTransmissionTypes;
        /// <summary>
        /// The transmission values the template allows, in template order. It is used as the second
        /// filter next to transmissionTypeByVehicle, so a value must pass both lists to be offered.
        /// </summary>
        private List<ExerciseParamValue> allTransmissionTypesExercise;
        /// <summary>
        /// The full snow-thickness list from the original database. RefreshWeatherComponents either
        /// offers all of it or narrows it to the single "0.0" entry, depending on
        /// hasThicknessOfSnow.
        /// </summary>
        private List<ExerciseParamValue> allThicknessOfSnow;
        /// <summary>
        /// The full traffic-intensity list from the original database, captured while the
        /// TRAFFIC_INTENSITY widget is built.
        /// </summary>
        private List<ExerciseParamValue> allTrafficLevels;
        /// <summary>
        /// The scenario copies in template order, including "OffRoadLand" and "UnderMine".
        /// RefreshScenario offers this list only to OFF_ROAD, MILITARY and UNDER_GROUND vehicles.
        /// </summary>
        private List<ExerciseParamValue> allScenarios;
        /// <summary>
        /// The same copies as allScenarios, without "OffRoadLand" and "UnderMine" and without empty
        /// slots. Every other vehicle type gets this list.
        /// </summary>
        private List<ExerciseParamValue> filteredScenarios;
        /// <summary>
        /// All dumper load-position values from the original database. The list may be reversed so
        /// that its first entry matches the vehicle's first supported position.
        /// </summary>
        private List<ExerciseParamValue> allDumperLoadPositionTypes;
        /// <summary>
        /// The dumper load-position values taken from the parameter as it stood before refiltering.
        /// It acts as the second filter next to dumperLoadPositionTypeByVehicle.
        /// </summary>
        private List<ExerciseParamValue> allDumperLoadPositionTypesExercise;
        /// <summary>
        /// All loadable-vehicle values from the original database. The list may be reversed so that
        /// its first entry matches the vehicle's first listed loadable vehicle.
        /// </summary>
        private List<ExerciseParamValue> allLoadableVehicles;
        /// <summary>
        /// The loadable-vehicle values taken from the parameter as it stood before refiltering. It
        /// is the second filter next to loadableVehicleByVehicle.
        /// </summary>
        private List<ExerciseParamValue> allLoadableVehiclesExercise;

        /// <summary>
        /// String forms of the load types the current vehicle accepts. When charge type is disabled
        /// it holds just DIVISIBLE_SOLID, so the charge-type filter never runs against an empty
        /// list.
        /// </summary>
        private List<string> chargeTypeParam;
        /// <summary>
        /// Created empty in Initialize and not filled anywhere in this class.
        /// </summary>
        private List<string> thicknessOfSnowParam;
        /// <summary>
        /// String forms of the transmission types the selected vehicle supports. It is cleared and
        /// rebuilt on every vehicle selection before any transmission list is refiltered.
        /// </summary>
        private List<string> transmissionTypeByVehicle;
        /// <summary>
        /// Whether the traffic-intensity widget is shown. Two methods write it: SelectionLogicScene
        /// (the scene's HasTraffic is "1") and selectionLogicThicknessOfSnow (the thickness is
        /// "0.0"). Whichever ran last decides.
        /// </summary>
        private bool trafficParameterVisibility;
        /// <summary>
        /// True when the selected weather's HasIntensity is "1". It decides whether the
        /// WEATHER_INTENSITY widget is shown and whether the weather-type and daytime links step
        /// over it.
        /// </summary>
        private bool weatherIntensity;
        /// <summary>
        /// True when the selected weather's AllowsChains is "1". It is combined with the vehicle's
        /// chain capability to form hasChainsForCurrentWeather.
        /// </summary>
        private bool weatherAllowsChains;

        // Features to take into account when creating components
        private bool hasChargeType;
        /// <summary>
        /// Vehicle capabilities are copied from the vehicle database record in
        /// selectionLogicTypeOfVehicle. RefreshComponent uses them to hide widgets and to route
        /// navigation past hidden ones.
        /// </summary>
        private bool hasSpeedLimiter;
        private bool hasParkingSensor;
        private bool hasBrakeAssistant;
        private bool hasCruiseSpeed;
        private bool hasBlindSpot;
        private bool hasChargeViscosity;
        /// <summary>
        /// Driven by weather, not by the vehicle. It is false only for the upper-cased Icy weather
        /// name, and in that case the snow widget is narrowed to the "0.0" thickness.
        /// </summary>
        private bool hasThicknessOfSnow;
        /// <summary>
        /// Vehicle-only chain capability. It does not decide on its own whether the CHAINS widget
        /// is shown.
        /// </summary>
        private bool hasChainsAvailable;
        private bool hasInclinometer;
        private bool hasLoadLevel;
        private bool hasLoadType;
        /// <summary>
        /// The AND of hasChainsAvailable and weatherAllowsChains. Both the vehicle and the weather
        /// selection recompute it, so the value stays correct whichever of the two changed last.
        /// </summary>
        private bool hasChainsForCurrentWeather;

        /// <summary>
        /// Category of the selected vehicle. RefreshScenario uses it to choose between allScenarios
        /// and filteredScenarios, and OnParamValueChange compares it before and after a vehicle
        /// change.
        /// </summary>
        private VehicleType _vehicleType;

        /// <summary>
        /// The three load-position flags start true in Initialize. They are overwritten from the
        /// vehicle record on each vehicle selection.
        /// </summary>
        private bool hasChargeVerticalPosition;
        private bool hasChargeLongitudinalPosition;
        private bool hasChargeLateralPosition;
        /// <summary>
        /// True when the selected vehicle lists at least one dumper load position. The
        /// DUMPER_LOAD_POSITION branches and navigation fallbacks check it.
        /// </summary>
        private bool hasDumperLoadPosition;
        /// <summary>
        /// True when the selected vehicle lists at least one loadable vehicle. It gates the
        /// LOADABLE_VEHICLE filtering in ShowComponent as well as the widget's visibility.
        /// </summary>
        private bool hasLoadableVehicle;
        /// <summary>
        /// String forms of the vehicle's dumper load positions. The first entry decides whether the
        /// full list is reversed, so it is only indexed while hasDumperLoadPosition is true.
        /// </summary>
        private List<string> dumperLoadPositionTypeByVehicle;
        /// <summary>
        /// String forms of the vehicle's loadable vehicles. Its first entry drives the reversal
        /// check, so it is only indexed while hasLoadableVehicle is true.
        /// </summary>
        private List<string> loadableVehicleByVehicle;

        /// <summary>
        /// True when the template includes WEIGHT_CHARGE. hasChargeType requires it, so it must be
        /// set before any vehicle selection runs in ShowComponent.
        /// </summary>
        private bool exerciseWithLoadParams;

        // subscription on initialization flag
        private bool subscribed;

        /// <summary>
        /// For make an initialization
        /// </summary>
        private bool initialized;

        /// <summary>
        /// The configuration's parameter database. It is read here, never modified, and serves as
        /// the source of every full value list used for refiltering.
        /// </summary>
        private ParamDB _originalParamDB;

        /// <summary>
        /// A working database built by CreateSimulationParameters. The value arrays that this class
        /// narrows and assigns live on these parameters, while full lists are always re-read from
        /// _originalParamDB.
        /// </summary>
        private ParamDB _paramDB;

        /// <summary>
        /// Menu key of the selected vehicle. OnParamValueChange compares incoming values against it
        /// so that a repeated value does not rerun the vehicle logic.
        /// </summary>
        private string currentVehicleType;

        /// <summary>
        /// The selected scene's value, written by SelectionLogicScene and RefreshScenario. Note
        /// that ShowComponent declares a local with the same name.
        /// </summary>
        private string currentScene;

        /// <summary>
        /// The selected snow thickness. OnParamValueChange uses it to skip repeated values.
        /// </summary>
        private string currentThicknessOfSnow;

        /// <summary>
        /// The selected weather value, written by selectionLogicWeatherType. ShowComponent declares
        /// a local with the same name.
        /// </summary>
        private string currentWeatherType;


        /// <summary>
        /// Screen data passed to ShowComponent; it carries the exercise configuration.
        /// </summary>
        private FreePracticeScreenData freePracticeScreenData;
        /// <summary>
        /// The descriptor cast in InitializeComponent. It provides the grid plus the Cancel and
        /// Accept buttons that the navigation chain starts and ends on.
        /// </summary>
        private HDES_FreePracticeMenu freePracticeDescriptor;
        /// <summary>
        /// Hub stored by PostInject. OnDestroy uses it to unsubscribe, so it must have been
        /// injected before destruction.
        /// </summary>
        private IEventHUB _eventHub;

        /// <summary>
        /// Handle returned by the hub for value changes. It is kept so that OnDestroy can remove
        /// exactly this subscription.
        /// </summary>
        private Subscription<ExerciseParamValue> paramValueSubscription;
        /// <summary>
        /// Handle for the selection-button events that move focus to Accept. OnDestroy removes it.
        /// </summary>
        private Subscription<HWID_ExerciseParameterHSelectionButton> subsExerParamHSelectionButton;

        /// <summary>
        /// Common sprite atlas. It is set from the return of GetSpriteAtlas and again by
        /// HandleOnAtlasReady. While it is null, ShowComponent skips the first/last sprite changes.
        /// </summary>
        private SpriteAtlas atlas;


        /// <summary>
        /// Zenject field injection. Vehicle records are looked up by menu key, and every capability
        /// flag comes from these records.
        /// </summary>
        [Inject]
        private IVehicleDatabaseService vehicleDb;

        #endregion


        /// <summary>
        /// The ScrollRect on this GameObject, or null if there is none. ShowComponent hands it to
        /// each widget's drag helper.
        /// </summary>
        private ScrollRect _cachedUIDragScrollView;


        /// <summary>
        /// Caches the ScrollRect once so that ShowComponent does not call GetComponent for every
        /// widget it builds.
        /// </summary>
        private void Awake()
        {
            _cachedUIDragScrollView = GetComponent<ScrollRect>();
        }

        #region Initialize

        /******************************************/
        #region Properties
        /******************************************/
        public override string ComponentID
        {
            // The full type name, which also appears in the show logs.
            get { return GetType().ToString(); }
        }

        #endregion

        /// <summary>
        /// Runs its body only once, no matter how often PostInject fires. The lists and dictionary
        /// it creates must exist before ShowComponent or the selection logic touch them.
        /// </summary>
        private void Initialize()
        {
            if (initialized == false)
            {
                initialized = true;
                // _originalParamDB has to be assigned first because CreateSimulationParameters
                // iterates it.
                _originalParamDB = _configuration.OriginalSimParametersDB;
                _paramDB = CreateSimulationParameters();
                menuButtons = new Dictionary<string, HWidget>();
                chargeTypeParam = new List<string>();
                transmissionTypeByVehicle = new List<string>();
                dumperLoadPositionTypeByVehicle = new List<string>();
                loadableVehicleByVehicle = new List<string>();
                allTransmissionTypesExercise = new List<ExerciseParamValue>();
                allDumperLoadPositionTypesExercise = new List<ExerciseParamValue>();
                allLoadableVehiclesExercise = new List<ExerciseParamValue>();
                thicknessOfSnowParam = new List<string>();


                // All three position flags start true until a vehicle is selected.
                hasChargeVerticalPosition = hasChargeLongitudinalPosition = hasChargeLateralPosition = true;
                // The callback may also assign the atlas later, so both paths end with the same
                // field set.
                atlas = _guiService.GetSpriteAtlas("HUD_GP_CommonAtlas.spriteatlas", HandleOnAtlasReady);


            }
        }

        /// <summary>
        /// Builds a separate ParamDB from the original. For each parameter key it takes
        /// GetClonedParamByID, registers that parameter with AddParameter, and collects it in a
        /// list in the original order.
        /// </summary>
        private ParamDB CreateSimulationParameters()
        {
            var paramDb = new ParamDB();

            List<ExerciseParam> actualParameters = new List<ExerciseParam>();

            foreach (var param in _originalParamDB.Parameters)
            {
                ExerciseParam p = _originalParamDB.GetClonedParamByID(param.key);
                paramDb.AddParameter(p);
                actualParameters.Add(p);
            }

            // Parameters is set to the same objects that AddParameter received, so keyed lookups
            // and the ordered array refer to identical parameters.
            paramDb.Parameters = actualParameters.ToArray();
            return paramDb;
        }

        /// <summary>
        /// Zenject calls Inject-marked methods after injection and resolves the hub. The subscribed
        /// flag stops a second call from registering the handlers twice.
        /// </summary>
        [Inject]
        private void PostInject(IEventHUB eventHub)
        {
            if (!subscribed)
            {
                subscribed = true;

                _eventHub = eventHub;


                // Every ExerciseParamValue published on the hub reaches OnParamValueChange. That
                // handler ignores events until menuButtons has entries.
                paramValueSubscription = _eventHub.Subscribe<ExerciseParamValue>(OnParamValueChange);

                // Any published selection button triggers OnClickFromOkButton, which moves focus
                // to Accept.
                subsExerParamHSelectionButton =
                    _eventHub.Subscribe<HWID_ExerciseParameterHSelectionButton>(OnClickFromOkButton);
            }

            // Initialize runs after the subscriptions, but events can only act once ShowComponent
            // has filled menuButtons.
            Initialize();
        }

        #endregion

        /// <summary>
        /// The callback receives a plain Object and casts it; the cast throws if the loaded asset
        /// is not a SpriteAtlas.
        /// </summary>
        private void HandleOnAtlasReady(Object commonAtlas)
        {
            atlas = (SpriteAtlas) commonAtlas;
        }

        #region Exercise section

        /// <summary>
        /// Calls the base first, then casts the descriptor to HDES_FreePracticeMenu; the cast
        /// throws for any other descriptor type.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            freePracticeDescriptor = (HDES_FreePracticeMenu) descriptor;

            //*********Set the grid******************
            MenuGrid = freePracticeDescriptor.GridGameObject;
            MenuGrid.SetLayoutHorizontal();
            MenuGrid.SetLayoutVertical();
            //*******************************************//

            //************Set Play Button*************
            freePracticeDescriptor.AcceptButton.GetComponent<HButtonAcceptExerciseAction>()
                .ExerciseParametersComponent = this;
            //***********************************//



        }


        /// <summary>
        /// Expects a FreePracticeScreenData and rebuilds the whole menu from its exercise template.
        /// For each parameter it adds an optional category header, creates the widget, links the
        /// widget into the navigation chain, filters its values and runs the per-key setup. The
        /// order of the template matters: VEHICLE_TYPE must come before the transmission, charge,
        /// loadable-vehicle and dumper entries, and SCENARIO must come before SPAWN_POINT and
        /// VEHICLE_TYPE, because those branches read state the earlier ones set.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
            Debug.Log("Showing component [" + ComponentID + "] data [" + screenData.GetType().ToString() + "]");

            freePracticeScreenData = (FreePracticeScreenData) screenData;
            exerciseConfiguration = freePracticeScreenData.ExerciseConfiguration;
            Debug.Log("ExerciseConfiguration [" + exerciseConfiguration + "]");
            exerciseParameters = freePracticeScreenData.ExerciseConfiguration.ExerciseTemplate.Parameters;

            // This is computed before the loop because selectionLogicTypeOfVehicle reads it to
            // decide hasChargeType.
            exerciseWithLoadParams = exerciseParameters.ToList().Exists(x => x.key.Equals(ExerciseParams.WEIGHT_CHARGE));

            // lastComponent and firstComponentComponent track widgets in the navigation chain.
            // Category headers are never part of that chain.
            HWidget lastComponent = null;
            HWidget firstComponentComponent = null;
            
            // firstParamButton is the first header's button, and lastParamButton is the last
            // parameter widget's button. They receive the edge sprites after the loop.
            Button firstParamButton = null;
            Button lastParamButton = null;
            // Records which categories already have a header. Each category gets exactly one,
            // placed where its first parameter appears, so a category that shows up again later in
            // the template gets no second header.
            ArrayList categoryHasDecoratorComponent = new ArrayList();

            //******Clear Screen********
            menuButtons.Clear();


            // This local shadows the field of the same name inside this method. The SPAWN_POINT
            // branch filters on this local, while SelectionLogicScene writes the field, and both
            // receive the same value.
            string currentScene = string.Empty;
            // Also shadows the field. selectionLogicWeatherType sets the field to the same first
            // weather value.
            string currentWeatherType = string.Empty;

            //********* For each param needed in the exercise create a HUD Component*********
            for (int i = 0, length = exerciseParameters.Length; i < length; i++)
            {
                //*********Set param [ComponentType, Value] to be used in the component********
                ExerciseParam currentExerciseParameter = _paramDB.GetParamByID(exerciseParameters[i].key);
                // Logs the key, the current value and the value count before any filtering.
                Debug.Log("Param [" + currentExerciseParameter.key + "] value [" + currentExerciseParameter.value +
                          "] values [" + currentExerciseParameter.Values.Length + "]\n");

                // The header is an unselectable widget that receives only the category object.
                if (!categoryHasDecoratorComponent.Contains(currentExerciseParameter.Category))
                {
                    HWidget categoryHWidget = _guiService.CreateHUDElement(HWID_ExerciseParamHUnselectableButton.ToString(),
                        MenuGrid.gameObject);
                    categoryHWidget.ParentComponent = this;
                    categoryHWidget.ApplyData(currentExerciseParameter.Category);
                    // Only the very first header is kept; it later gets the FIRST or ALONE sprite.
                    if (firstParamButton == null)
                    {
                        firstParamButton = categoryHWidget.GetComponent<Button>();
                    }

                    categoryHasDecoratorComponent.Add(currentExerciseParameter.Category);
                }


                //****************Create the Component 
                HWidget hWidget = _guiService.CreateHUDElement(currentExerciseParameter.GetType().ToString(),
                    MenuGrid.gameObject);
                // Setting the parent lets the widget refer back to this menu.
                hWidget.ParentComponent = this;

                //*** The first and last element keep the reference
                if (firstComponentComponent == null)
                {
                    // First widget: it becomes the Cancel button's down target, and its own up
                    // points back at Cancel.
                    firstComponentComponent = hWidget;

                    Navigation navigation = new Navigation();
                    navigation.mode = Navigation.Mode.Explicit;
                    navigation.selectOnDown = hWidget.GetComponent<Button>();
                    // Keeps whatever up link Cancel already had.
                    navigation.selectOnUp = freePracticeDescriptor.CancelButton.navigation.selectOnUp;

                    // Navigation is a struct, so Cancel receives a copy. Changing the local
                    // afterwards does not affect Cancel.
                    freePracticeDescriptor.CancelButton.navigation = navigation;
                    // The widget's down stays null until the next widget's iteration fills it in.
                    navigation.selectOnDown = null;
                    navigation.selectOnUp = freePracticeDescriptor.CancelButton;
                    hWidget.GetComponent<Button>().navigation = navigation;
                    // KeyNavegation stores the template-order links. Refresh methods read it as
                    // the baseline when they reroute around hidden widgets, and only ShowComponent
                    // writes it.
                    hWidget.KeyNavegation = navigation;
                }
                else
                {
                    // Links the previous widget down to this one and this one up to the previous.
                    // For widgets A, B, C: after B, A.down is B; after C, B.down is C and C.up is
                    // B.
                    Navigation currentNavigation = new Navigation();
                    currentNavigation.mode = Navigation.Mode.Explicit;
                    currentNavigation.selectOnDown = hWidget.GetComponent<Button>();
                    // Keeps the previous widget's existing up link.
                    currentNavigation.selectOnUp = lastComponent.GetComponent<Button>().navigation.selectOnUp;

                    lastComponent.GetComponent<Button>().navigation = currentNavigation;
                    // The previous widget's stored baseline is updated as well, so later refreshes
                    // see the completed link.
                    lastComponent.KeyNavegation = currentNavigation;

                    // Since the struct was copied into the previous widget, reusing the local here
                    // does not change that widget's links.
                    currentNavigation.selectOnDown = null;
                    currentNavigation.selectOnUp = lastComponent.GetComponent<Button>();

                    // This widget's down stays null until the next iteration or the after-loop
                    // Accept link sets it.
                    hWidget.GetComponent<Button>().navigation = currentNavigation;
                    hWidget.KeyNavegation = currentNavigation;
                }

                // The template's own value list for this parameter, in template order.
                List<string> exercisePossibleValues =
                    exerciseParameters[i].values.ToList();

                // Keeps only the database values the template lists and orders them by their
                // template position. For example, template ["B","A"] and database [A,B,C] give
                // [B,A]; template values missing from the database are dropped.
                currentExerciseParameter.Values = currentExerciseParameter.Values
                    .Where(exerciseParamValue => exercisePossibleValues.Contains(exerciseParamValue.Value))
                    .OrderBy(exerciseParamValue => exercisePossibleValues.IndexOf(exerciseParamValue.Value))
                    .ToArray();

                // Reads the first value of VEHICLE_TYPE as it currently stands in _paramDB. If
                // VEHICLE_TYPE comes later in the template, that value has not yet been narrowed
                // by the template filter above.
                if (currentExerciseParameter.key.Equals(ExerciseParams.SCENARIO))
                {
                    _vehicleType = vehicleDb
                        .GetByMenuKey(_paramDB.GetParamByID(ExerciseParams.VEHICLE_TYPE).Values[0].Value).VehicleType();
                    // Both arrays are sized to the template count and filled by template position,
                    // so they keep the template's order. A slot whose value is missing from the
                    // database stays null.
                    var eParamValues =
                        new ExerciseParamValue[exercisePossibleValues.Count];
                    //This two arrays are exactly the same, one of them is the one that will be the available scenarios and the other one will be the all scenarios
                    var eParamValuesBak = new ExerciseParamValue[exercisePossibleValues.Count];

                    allScenarios = new List<ExerciseParamValue>(_originalParamDB
                        .GetParamByID(ExerciseParams.SCENARIO).Values);

                    foreach (var exerciseParamValue in allScenarios)
                    {
                        if (exercisePossibleValues.Contains(exerciseParamValue.Value))
                        {
                            int elementPosition = exercisePossibleValues.IndexOf(exerciseParamValue.Value);
                            ExerciseParamValue copied = new ExerciseParamValue();
                            // A single copy is placed in both arrays, so allScenarios and
                            // filteredScenarios share the same object for each scene.
                            copied = copied.CopyExerciseParamValue(exerciseParamValue);
                            eParamValuesBak[elementPosition] = copied; //cloned object
                            // "OffRoadLand" and "UnderMine" go only into the unfiltered array,
                            // which RefreshScenario reserves for OFF_ROAD, MILITARY and
                            // UNDER_GROUND vehicles.
                            if (!exerciseParamValue.Value.Equals("OffRoadLand") &&
                                !exerciseParamValue.Value.Equals("UnderMine"))
                            {
                                eParamValues[elementPosition] =
                                    copied; //cloned object
                            }
                        }
                    }

                    // This is now the template-ordered copy array; null slots are kept if the
                    // template named values missing from the database.
                    allScenarios = eParamValuesBak.ToList();

                    // The restricted list with empty slots removed.
                    filteredScenarios = eParamValues.Where(x => x != null).ToList();

                    // The first filtered value becomes the initial scene. It assumes at least one
                    // template value matched the database.
                    currentScene = currentExerciseParameter.Values[0].Value;
                    // Sets the scene field and traffic visibility from the initial scene.
                    SelectionLogicScene(currentExerciseParameter.Values[0]);
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.WEATHER_TYPE))
                {
                    // The first weather value is the initial selection. It sets intensity, snow
                    // and chain flags before the refresh calls after the loop.
                    currentWeatherType = currentExerciseParameter.Values[0].Value;
                    selectionLogicWeatherType(currentExerciseParameter.Values[0]);
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.SPAWN_POINT))
                {
                    // Spawn points are kept only if their Reference equals the scene chosen
                    // earlier in this loop. That scene is set only in the SCENARIO branch, so this
                    // depends on SCENARIO preceding SPAWN_POINT in the template.
                    currentExerciseParameter.Values = currentExerciseParameter.Values
                        .Where(exerciseParamValue => exerciseParamValue.Reference.Equals(currentScene))
                        .ToArray();
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.TRAFFIC_INTENSITY))
                {
                    // Only the full list is captured here; visibility is handled later by
                    // RefreshSceneComponents.
                    allTrafficLevels = new List<ExerciseParamValue>(_originalParamDB
                        .GetParamByID(ExerciseParams.TRAFFIC_INTENSITY).Values);
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.VEHICLE_TYPE))
                {
                    // Sets all vehicle-derived flags and lists from the first vehicle value. Every
                    // later branch that filters by vehicle depends on this having run first.
                    selectionLogicTypeOfVehicle(currentExerciseParameter.Values[0]);
                    // RefreshScenario reads allScenarios and filteredScenarios, so it expects
                    // SCENARIO to have been processed earlier in the template.
                    RefreshScenario();
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.TRANSMISSION_TYPE))
                {
                    // Starts a fresh list of transmission copies that pass both the vehicle filter
                    // and the template filter.
                    List<ExerciseParamValue> transmissionTypeValues = new List<ExerciseParamValue>();
                    allTransmissionTypes = new List<ExerciseParamValue>(_originalParamDB
                        .GetParamByID(ExerciseParams.TRANSMISSION_TYPE).Values);
                    // The template's transmission values, already filtered and ordered by the step
                    // above.
                    allTransmissionTypesExercise =
                        new List<ExerciseParamValue>(currentExerciseParameter.Values);
                    // If the database's first transmission differs from the template's first, the
                    // whole list is reversed. With database [X,Y] and template [Y,X] this yields
                    // [Y,X], so the template's preferred value leads. For longer lists only a full
                    // reversal can happen.
                    if (allTransmissionTypes[0].Value != currentExerciseParameter.Values[0].Value)
                    {
                        allTransmissionTypes.Reverse();
                    }

                    foreach (var exerciseParamValue in allTransmissionTypes)
                    {
                        // A value must be supported by the vehicle and allowed by the template.
                        if (transmissionTypeByVehicle.Contains(exerciseParamValue.Value)
                            && allTransmissionTypesExercise.Exists(x => x.Value == exerciseParamValue.Value))
                        {
                            // Builds a new value from the listed fields plus MiniIcon and
                            // HeadBackground, so assigning to it leaves the database entry
                            // untouched.
                            var exerciseParamValue1 = new ExerciseParamValue(exerciseParamValue.ID,
                                exerciseParamValue.Title, exerciseParamValue.Description,
                                exerciseParamValue.Value,
                                exerciseParamValue.ShowValueAs, exerciseParamValue.Icon, exerciseParamValue.Atlas,
                                exerciseParamValue.AdditionalInfo)
                            {
                                MiniIcon = exerciseParamValue.MiniIcon
                            };
                            exerciseParamValue1.HeadBackground = exerciseParamValue.HeadBackground;
                            transmissionTypeValues.Add(exerciseParamValue1);
                        }
                    }

                    // The offered values are now the intersection, in the order of the possibly
                    // reversed database list.
                    currentExerciseParameter.Values =
                        transmissionTypeValues.ToArray(); // we use only the supported transmission types
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.CHARGE_TYPE))
                {
                    // Charge types are filtered only by the vehicle's accepted load types, in
                    // database order; the template's list is not used here.
                    List<ExerciseParamValue> chargeTypeValues = new List<ExerciseParamValue>();
                    allChargeTypes = new List<ExerciseParamValue>(_originalParamDB
                        .GetParamByID(ExerciseParams.CHARGE_TYPE).Values);

                    foreach (var exerciseParamValue in allChargeTypes)
                    {
                        // When charge type is disabled, chargeTypeParam holds only
                        // DIVISIBLE_SOLID, so at most that entry survives.
                        if (chargeTypeParam.Contains(exerciseParamValue.Value))
                        {
                            var exerciseParamValue1 = new ExerciseParamValue(exerciseParamValue.ID,
                                exerciseParamValue.Title, exerciseParamValue.Description, exerciseParamValue.Value,
                                exerciseParamValue.ShowValueAs, exerciseParamValue.Icon, exerciseParamValue.Atlas,
                                exerciseParamValue.AdditionalInfo)
                            {
                                MiniIcon = exerciseParamValue.MiniIcon
                            };
                            exerciseParamValue1.HeadBackground = exerciseParamValue.HeadBackground;
                            chargeTypeValues.Add(exerciseParamValue1);
                        }
                    }

                    currentExerciseParameter.Values =
                        chargeTypeValues.ToArray(); // we use only the supported charge types
                }

                else if (currentExerciseParameter.key.Equals(ExerciseParams.SNOW_THICKNESS))
                {
                    // The full snow list is captured for later narrowing, and the first template
                    // value becomes the current thickness.
                    allThicknessOfSnow =
                        new List<ExerciseParamValue>(
                            _originalParamDB.GetParamByID(ExerciseParams.SNOW_THICKNESS).Values);
                    // This also sets trafficParameterVisibility from the thickness, overriding any
                    // value the scene set if SNOW_THICKNESS comes later in the template.
                    selectionLogicThicknessOfSnow(currentExerciseParameter.Values[0]);
                }

                else if (currentExerciseParameter.key.Equals(ExerciseParams.LOADABLE_VEHICLE) && hasLoadableVehicle)
                {
                    // This branch runs only when the vehicle lists loadable vehicles. Otherwise
                    // the parameter keeps its template-filtered values and falls through to
                    // ApplyData.
                    List<ExerciseParamValue> loadableVehicleValues = new List<ExerciseParamValue>();
                    allLoadableVehicles = new List<ExerciseParamValue>(_originalParamDB
                        .GetParamByID(ExerciseParams.LOADABLE_VEHICLE).Values);
                    // The template-filtered loadable values, used as the second filter below.
                    allLoadableVehiclesExercise =
                        new List<ExerciseParamValue>(currentExerciseParameter.Values);
                    // Compares the vehicle's first loadable vehicle with the template's first
                    // value, and reverses the full database list when they differ.
                    if (loadableVehicleByVehicle[0] != currentExerciseParameter.Values[0].Value)
                    {
                        allLoadableVehicles.Reverse();
                    }

                    // Keeps values that appear both in the vehicle's list and in the template's
                    // list.
                    foreach (var exerciseParamValue in allLoadableVehicles)
                    {
                        if (loadableVehicleByVehicle.Contains(exerciseParamValue.Value)
                            && allLoadableVehiclesExercise.Exists(x => x.Value == exerciseParamValue.Value))
                        {
                            var exerciseParamValue1 = new ExerciseParamValue(exerciseParamValue.ID,
                                exerciseParamValue.Title, exerciseParamValue.Description,
                                exerciseParamValue.Value,
                                exerciseParamValue.ShowValueAs, exerciseParamValue.Icon, exerciseParamValue.Atlas,
                                exerciseParamValue.AdditionalInfo)
                            {
                                MiniIcon = exerciseParamValue.MiniIcon
                            };
                            exerciseParamValue1.HeadBackground = exerciseParamValue.HeadBackground;
                            loadableVehicleValues.Add(exerciseParamValue1);
                        }
                    }

                    // The widget offers only loadable vehicles that the vehicle supports and the
                    // template allows.
                    currentExerciseParameter.Values =
                        loadableVehicleValues.ToArray(); // we use only the supported loadable vehicles
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.DUMPER_LOAD_POSITION) && hasDumperLoadPosition)
                {
                    // Mirrors the loadable-vehicle branch for dumper load positions. It runs only
                    // when the vehicle lists at least one position.
                    List<ExerciseParamValue> dumperLoadPositionValues = new List<ExerciseParamValue>();
                    allDumperLoadPositionTypes = new List<ExerciseParamValue>(_originalParamDB
                        .GetParamByID(ExerciseParams.DUMPER_LOAD_POSITION).Values);
                    // The template-filtered dumper positions, used as the second filter.
                    allDumperLoadPositionTypesExercise =
                        new List<ExerciseParamValue>(currentExerciseParameter.Values);
                    // Reverses the database order when the vehicle's first position differs from
                    // the template's first value.
                    if (dumperLoadPositionTypeByVehicle[0] != currentExerciseParameter.Values[0].Value)
                    {
                        allDumperLoadPositionTypes.Reverse();
                    }

                    // Keeps positions present both in the vehicle's list and in the template's
                    // list.
                    foreach (var exerciseParamValue in allDumperLoadPositionTypes)
                    {
                        if (dumperLoadPositionTypeByVehicle.Contains(exerciseParamValue.Value)
                            && allDumperLoadPositionTypesExercise.Exists(x => x.Value == exerciseParamValue.Value))
                        {
                            var exerciseParamValue1 = new ExerciseParamValue(exerciseParamValue.ID,
                                exerciseParamValue.Title, exerciseParamValue.Description,
                                exerciseParamValue.Value,
                                exerciseParamValue.ShowValueAs, exerciseParamValue.Icon, exerciseParamValue.Atlas,
                                exerciseParamValue.AdditionalInfo)
                            {
                                MiniIcon = exerciseParamValue.MiniIcon
                            };
                            exerciseParamValue1.HeadBackground = exerciseParamValue.HeadBackground;
                            dumperLoadPositionValues.Add(exerciseParamValue1);
                        }
                    }

                    // The final dumper positions replace the parameter's values before ApplyData
                    // below.
                    currentExerciseParameter.Values =
                        dumperLoadPositionValues.ToArray(); // we use only the supported dumper load positions
                }

                //****************************************//

                hWidget.ApplyData(currentExerciseParameter);

                // After the loop these hold the last parameter widget; headers never become
                // lastComponent.
                lastParamButton = hWidget.GetComponent<Button>();
                lastComponent = hWidget;

                // Gives each widget the menu's ScrollRect when both exist, so dragging over a
                // widget can scroll the list.
                if (_cachedUIDragScrollView != null && hWidget.UIDragScrollViewComponent != null)
                {
                    hWidget.UIDragScrollViewComponent.scrollView = _cachedUIDragScrollView;
                }


                // Dictionary.Add throws on a duplicate key, so each key may appear only once in
                // the template.
                menuButtons.Add(currentExerciseParameter.key, hWidget);
            }


            // Closes the chain: the last widget's down goes to Accept, and Accept's up goes back
            // to the last widget.
            if (lastComponent != null)
            {
                Navigation lastNavigation = new Navigation();
                lastNavigation.mode = Navigation.Mode.Explicit;
                lastNavigation.selectOnDown = freePracticeDescriptor.AcceptButton;
                // Keeps the last widget's existing up link.
                lastNavigation.selectOnUp = lastComponent.GetComponent<Button>().navigation.selectOnUp;

                lastComponent.GetComponent<Button>().navigation = lastNavigation;
                // The stored baseline of the last widget now points down to Accept, and refreshes
                // reuse that.
                lastComponent.KeyNavegation = lastNavigation;

                // This reads Accept's navigation before it is overwritten, so Accept keeps its
                // existing down link.
                lastNavigation.selectOnDown = freePracticeDescriptor.AcceptButton.navigation.selectOnDown;
                lastNavigation.selectOnUp = lastComponent.GetComponent<Button>();
                freePracticeDescriptor.AcceptButton.navigation = lastNavigation;
            }

            // Initial visibility and link fixes run in this order: scene, then weather, then
            // vehicle-dependent widgets. The final call publishes transmission, charge and other
            // refiltered lists to their widgets.
            RefreshSceneComponents();
            RefreshWeatherComponents();
            RefreshComponent(publish: true);


            // Sprite changes are skipped while the atlas has not arrived yet.
            if (firstParamButton != null && atlas != null)
            {
                Button firstButton = firstParamButton
                    .GetComponent<Button>();
                // With more than one template parameter the first header gets the FIRST sprite,
                // and with a single parameter it gets ALONE.
                if (exerciseParameters.Length > 1)
                {
                    HSelectionButton.ChangeSprite(firstButton, BUTTON_POSITION_SPRITE.FIRST, atlas);
                }
                else
                {
                    HSelectionButton.ChangeSprite(firstButton, BUTTON_POSITION_SPRITE.ALONE, atlas);
                }
            }

            if (lastParamButton != null && atlas != null)
            {
                Button lastButton = lastParamButton.GetComponent<Button>();
                // The last widget gets LAST unless it is the same button as the first.
                if (lastParamButton != firstParamButton)
                {
                    HSelectionButton.ChangeSprite(lastButton, BUTTON_POSITION_SPRITE.LAST, atlas);
                }
            }

            Debug.Log("END: Showing component [" + ComponentID + "]");

            // Lays the grid out again now that all children exist.
            MenuGrid.SetLayoutHorizontal();
            MenuGrid.SetLayoutVertical();

            // Focuses the first parameter widget; this expects the template to have at least one
            // parameter.
            EventSystem.current.SetSelectedGameObject(firstComponentComponent.gameObject);
        }

        /// <summary>
        /// Hub handler. It does nothing until ShowComponent has filled menuButtons. It dispatches
        /// on the value's ID string and ignores a value equal to the one already selected, so
        /// repeated publications do not rerun the refreshes.
        /// </summary>
        private void OnParamValueChange(ExerciseParamValue paramValue)
        {
            if (menuButtons.Count > 0)
            {
                if (paramValue.ID.Equals("vehicleType"))
                {
                    if (!paramValue.Value.Equals(currentVehicleType))
                    {
                        // The old category is kept so that the scenario list is rebuilt only when
                        // the vehicle category actually changes.
                        var oldVehicleType = _vehicleType;
                        selectionLogicTypeOfVehicle(paramValue);
                        // Publishing re-applies the refiltered transmission, charge, loadable and
                        // dumper lists to their widgets.
                        RefreshComponent(publish: true);
                        // For example, switching between two vehicles of the same VehicleType
                        // leaves the scenario list and the current scene alone.
                        if (oldVehicleType != _vehicleType)
                        {
                            RefreshScenario();
                        }
                    }
                }
                else if (paramValue.ID.Equals("weatherType"))
                {
                    if (!paramValue.Value.Equals(currentWeatherType))
                    {
                        // Recomputes the intensity, snow and chain flags from the new weather.
                        selectionLogicWeatherType(paramValue);
                        RefreshWeatherComponents();
                        // publish is false, so lists are refiltered and links rebuilt, but only
                        // the chains, inclinometer and similar on/off widgets get their parameter
                        // set again; transmission and charge widgets are not re-applied.
                        RefreshComponent(false);
                    }
                }
                else if (paramValue.ID.Equals("scenario"))
                {
                    if (!paramValue.Value.Equals(currentScene))
                    {
                        // Scene changes affect traffic visibility, which is why weather and scene
                        // links are refreshed.
                        SelectionLogicScene(paramValue);
                        RefreshWeatherComponents();
                        RefreshSceneComponents();
                    }
                }
                else if (paramValue.ID.Equals("snowThickness"))
                {
                    if (!paramValue.Value.Equals(currentThicknessOfSnow))
                    {
                        // Thickness also sets traffic visibility, so only the scene refresh, which
                        // handles traffic, needs to run.
                        selectionLogicThicknessOfSnow(paramValue);
                        RefreshSceneComponents();
                    }
                }
            }
        }

        /// <summary>
        /// Moves focus to Accept for every published selection button, whatever its parameter.
        /// </summary>
        private void OnClickFromOkButton(HWID_ExerciseParameterHSelectionButton button)
        {
            EventSystem.current.SetSelectedGameObject(freePracticeDescriptor.AcceptButton.gameObject);
        }

        #endregion


        /******************************************/
        #region Logic method
        /*****************************************/

        private void selectionLogicThicknessOfSnow(ExerciseParamValue thicknessOfSnow)
        {
            // Traffic is shown only for the "0.0" thickness. This overwrites the visibility the
            // scene set.
            currentThicknessOfSnow = thicknessOfSnow.Value;
            trafficParameterVisibility = currentThicknessOfSnow.Equals("0.0");
        }

        private void selectionLogicWeatherType(ExerciseParamValue weatherType)
        {
            // The field is updated so that later events with the same weather are ignored.
            currentWeatherType = weatherType.Value;


            // HasIntensity of "1" shows the intensity widget, and any other value hides it.
            weatherIntensity = weatherType.HasIntensity.Equals("1");

            // Compares with the upper-cased name of the Icy weather. Only that weather disables
            // snow thickness.
            hasThicknessOfSnow = !weatherType.Value.Equals(WeatherGroundMaterialData.Weather.Icy.ToString().ToUpper());

            weatherAllowsChains = weatherType.AllowsChains.Equals("1");
            // Recomputed here as well as in the vehicle logic, so the AND holds whichever changed
            // last.
            hasChainsForCurrentWeather = hasChainsAvailable && weatherAllowsChains;
        }

        /// <summary>
        /// Reloads every vehicle capability from the record for the given menu key and rebuilds the
        /// per-vehicle value lists. It fetches the record again for each flag.
        /// </summary>
        private void selectionLogicTypeOfVehicle(ExerciseParamValue vehicleType)
        {
            currentVehicleType = vehicleType.Value;

            // A null value falls back to "RIGID_TRUCK" so that the database lookups below have a
            // key.
            if (currentVehicleType == null)
                currentVehicleType = "RIGID_TRUCK";

            // Cleared before refilling so that types from a previous vehicle do not linger.
            transmissionTypeByVehicle.Clear();

            foreach (var transmissionType in vehicleDb.GetByMenuKey(currentVehicleType).TransmissionTypeList())
            {
                transmissionTypeByVehicle.Add(transmissionType.ToString());
            }


            chargeTypeParam.Clear();
            // Charge type needs both a template with WEIGHT_CHARGE and a vehicle that allows load
            // types.
            hasChargeType = exerciseWithLoadParams && vehicleDb.GetByMenuKey(currentVehicleType).AllowableLoadType();

            if (hasChargeType)
            {
                foreach (var loadType in vehicleDb.GetByMenuKey(currentVehicleType).AllowableLoadTypeList())
                {
                    chargeTypeParam.Add(loadType.ToString());
                }
            }
            else
            {
                // With charge type off, the list holds only DIVISIBLE_SOLID.
                chargeTypeParam.Add(LoadTypeId.DIVISIBLE_SOLID.ToString());
            }

            hasBlindSpot = vehicleDb.GetByMenuKey(currentVehicleType).BlindSpotOnBoardOnBoard();
            hasCruiseSpeed = vehicleDb.GetByMenuKey(currentVehicleType).CruiseSpeedOnBoard();
            hasParkingSensor = vehicleDb.GetByMenuKey(currentVehicleType).ParkingSensorOnBoard();
            hasSpeedLimiter = vehicleDb.GetByMenuKey(currentVehicleType).SpeedLimiterOnBoard();
            hasChargeViscosity = vehicleDb.GetByMenuKey(currentVehicleType).AllowableLoadViscosity();
            hasLoadType = vehicleDb.GetByMenuKey(currentVehicleType).AllowableLoadType();
            hasLoadLevel = vehicleDb.GetByMenuKey(currentVehicleType).AllowableLoadLevel();
            hasChainsAvailable = vehicleDb.GetByMenuKey(currentVehicleType).HasChainsAvailable();
            // Uses the weather flag set by the last weather selection.
            hasChainsForCurrentWeather = hasChainsAvailable && weatherAllowsChains;
            hasInclinometer = vehicleDb.GetByMenuKey(currentVehicleType).Inclinometer();

            hasBrakeAssistant = vehicleDb.GetByMenuKey(currentVehicleType).BrakeAssistantDevice();

            // Overwrites the initial true values of the three position flags.
            hasChargeLongitudinalPosition = vehicleDb.GetByMenuKey(currentVehicleType).LongitudinalLoadPosition();
            hasChargeLateralPosition = vehicleDb.GetByMenuKey(currentVehicleType).LateralLoadPosition();
            hasChargeVerticalPosition = vehicleDb.GetByMenuKey(currentVehicleType).VerticalLoadPosition();

            // Also written by the SCENARIO branch of ShowComponent; this assignment reflects the
            // vehicle just selected.
            _vehicleType = vehicleDb.GetByMenuKey(currentVehicleType).VehicleType();

            // Both lists are rebuilt from scratch for the new vehicle.
            dumperLoadPositionTypeByVehicle.Clear();
            loadableVehicleByVehicle.Clear();

            foreach (var positionType in vehicleDb.GetByMenuKey(currentVehicleType).DumperLoadPositionTypeList())
            {
                dumperLoadPositionTypeByVehicle.Add(positionType.ToString());
            }

            foreach (var loadableVehicleType in vehicleDb.GetByMenuKey(currentVehicleType).LoadableVehicleList())
            {
                loadableVehicleByVehicle.Add(loadableVehicleType.ToString());
            }

            // An empty list disables the dumper branch, which also keeps the code from indexing
            // entry 0 of an empty list.
            hasDumperLoadPosition = dumperLoadPositionTypeByVehicle.Count() > 0;
            hasLoadableVehicle = loadableVehicleByVehicle.Count() > 0;

        }

        private void SelectionLogicScene(ExerciseParamValue currentScenary)
        {
            currentScene = currentScenary.Value;
            // Traffic is visible when the scene's HasTraffic is "1". A later snow-thickness
            // selection can override this.
            trafficParameterVisibility = currentScenary.HasTraffic.Equals("1");

        }

        #endregion

        /******************************************/
        #region Refresh methods
        /******************************************/
        public void RefreshWeatherComponents()
        {
            // Walks the template and adjusts weather-related widgets. It indexes WEATHER_INTENSITY
            // directly whenever WEATHER_TYPE or DAYTIME is present and intensity is off, so the
            // template is expected to include it in that case.
            for (int i = 0, length = exerciseParameters.Length; i < length; i++)
            {
                //*********Set param [ComponentType, Value] to be used in the component********
                ExerciseParam currentExerciseParameter = _paramDB.GetParamByID(exerciseParameters[i].key);
                if (currentExerciseParameter.key.Equals(ExerciseParams.WEATHER_TYPE))
                {
                    // Without intensity the weather-type widget skips the hidden intensity widget.
                    // With template order TYPE, INTENSITY, DAYTIME, TYPE's down becomes DAYTIME,
                    // which is INTENSITY's stored down.
                    if (!weatherIntensity)
                    {
                        Navigation weatherTypeNavegation = new Navigation();
                        weatherTypeNavegation.mode = Navigation.Mode.Explicit;
                        weatherTypeNavegation.selectOnDown = menuButtons[ExerciseParams.WEATHER_INTENSITY]
                            .KeyNavegation.selectOnDown;
                        weatherTypeNavegation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation
                            .selectOnUp;
                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                            weatherTypeNavegation;
                    }
                    else
                    {
                        // With intensity on, the stored template links are restored unchanged.
                        Navigation navigation = new Navigation();
                        navigation.mode = Navigation.Mode.Explicit;
                        navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                        navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;
                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                            navigation;
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.WEATHER_INTENSITY))
                {
                    if (!weatherIntensity)
                    {
                        // The hidden widget is forced to the "NONE" value.
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetParamValue(currentExerciseParameter.key, "NONE");
                    }
                    else
                    {
                        // Shown again, with the parameter re-applied so that it offers its values.
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetExerciseParam(currentExerciseParameter);
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.DAYTIME))
                {
                    // DAYTIME's up skips the hidden intensity widget by taking intensity's stored
                    // up link.
                    Navigation navigation = new Navigation();
                    navigation.mode = Navigation.Mode.Explicit;

                    if (!weatherIntensity)
                    {
                        navigation.selectOnUp = menuButtons[ExerciseParams.WEATHER_INTENSITY].KeyNavegation.selectOnUp;
                    }
                    else
                    {
                        navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;
                    }

                    // When traffic is hidden and there is no wind-intensity widget, DAYTIME's down
                    // skips traffic: it goes to VEHICLE_TYPE if there is no traffic widget at all,
                    // otherwise to traffic's stored down.
                    if (!trafficParameterVisibility && !menuButtons.ContainsKey(ExerciseParams.WIND_INTENSITY))
                    {
                        if (!menuButtons.ContainsKey(ExerciseParams.TRAFFIC_INTENSITY))
                        {
                            navigation.selectOnDown = menuButtons[ExerciseParams.VEHICLE_TYPE].gameObject
                                .GetComponent<Button>();
                        }
                        else
                        {
                            navigation.selectOnDown =
                                menuButtons[ExerciseParams.TRAFFIC_INTENSITY].KeyNavegation.selectOnDown;
                        }
                    }

                    else
                    {
                        navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation
                            .selectOnDown;
                    }

                    menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                        navigation;
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.SNOW_THICKNESS))
                {
                    // When snow thickness is disabled, only the first "0.0" entry is offered;
                    // otherwise the full list is restored.
                    if (!hasThicknessOfSnow)
                    {
                        List<ExerciseParamValue> thicknessOfSnowAux = new List<ExerciseParamValue>();
                        foreach (var exerciseParamValue in allThicknessOfSnow)
                        {
                            if (exerciseParamValue.Value == "0.0")
                            {
                                // A fresh copy keeps the stored database entry unchanged.
                                var exerciseParamValue1 = new ExerciseParamValue(exerciseParamValue.ID,
                                    exerciseParamValue.Title, exerciseParamValue.Description, exerciseParamValue.Value,
                                    exerciseParamValue.ShowValueAs, exerciseParamValue.Icon, exerciseParamValue.Atlas,
                                    exerciseParamValue.AdditionalInfo)
                                {
                                    MiniIcon = exerciseParamValue.MiniIcon
                                };
                                exerciseParamValue1.HeadBackground = exerciseParamValue.HeadBackground;
                                thicknessOfSnowAux.Add(exerciseParamValue1);
                                // The scan stops at the first match, so exactly one value is
                                // offered when "0.0" exists.
                                break;
                            }
                        }

                        currentExerciseParameter.Values = thicknessOfSnowAux.ToArray();
                    }
                    else
                    {
                        // Restores every thickness, in database order.
                        currentExerciseParameter.Values = allThicknessOfSnow.ToArray();
                    }

                    ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                        .ApplyData(currentExerciseParameter);
                }
            }
        }

        /// <summary>
        /// Picks the scenario list for the current vehicle category. If the selected scene is no
        /// longer valid for that category, it resets to the first offered scene and refreshes
        /// everything that depends on the scene.
        /// </summary>
        public void RefreshScenario()
        {
            for (int i = 0, length = exerciseParameters.Length; i < length; i++)
            {
                //*********Set param [ComponentType, Value] to be used in the component********
                ExerciseParam currentExerciseParameter = _paramDB.GetParamByID(exerciseParameters[i].key);

                if (currentExerciseParameter.key.Equals(ExerciseParams.SCENARIO))
                {
                    // OFF_ROAD, MILITARY and UNDER_GROUND get every scenario; all other categories
                    // get the filtered list.
                    currentExerciseParameter.Values = _vehicleType == VehicleType.OFF_ROAD ||
                                                      _vehicleType == VehicleType.MILITARY ||
                                                      _vehicleType == VehicleType.UNDER_GROUND
                        ? allScenarios.ToArray()
                        : filteredScenarios.ToArray();

                    // "OffRoadLand" is kept only for OFF_ROAD and MILITARY vehicles, so an
                    // UNDER_GROUND vehicle standing on it is also moved to the first scene.
                    if (currentScene == ScenesNames.OffRoadLand && _vehicleType != VehicleType.OFF_ROAD &&
                        _vehicleType != VehicleType.MILITARY)
                    {
                        // The first entry of the new list becomes the scene, and traffic
                        // visibility follows from it.
                        currentScene = currentExerciseParameter.Values[0].Value;
                        SelectionLogicScene(currentExerciseParameter.Values[0]);
                        // Weather and scene links are refreshed because traffic visibility may
                        // have changed.
                        RefreshWeatherComponents();
                        RefreshSceneComponents();
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .ApplyData(currentExerciseParameter);
                    }
                    else if (currentScene == ScenesNames.UnderMine && _vehicleType != VehicleType.UNDER_GROUND)
                    {
                        // "UnderMine" is kept only for UNDER_GROUND vehicles; any other category
                        // moves to the first scene.
                        currentScene = currentExerciseParameter.Values[0].Value;
                        SelectionLogicScene(currentExerciseParameter.Values[0]);
                        // Same dependent refresh as the off-road case. In the other cases the new
                        // list is stored on the parameter without re-applying the widget here.
                        RefreshWeatherComponents();
                        RefreshSceneComponents();
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .ApplyData(currentExerciseParameter);
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts widgets affected by traffic visibility. The WIND_DIRECTION branch indexes
        /// TRAFFIC_INTENSITY directly when traffic is hidden, so both are expected together in the
        /// template.
        /// </summary>
        public void RefreshSceneComponents()
        {
            for (int i = 0, length = exerciseParameters.Length; i < length; i++)
            {
                //*********Set param [ComponentType, Value] to be used in the component********
                ExerciseParam currentExerciseParameter = _paramDB.GetParamByID(exerciseParameters[i].key);
                if (currentExerciseParameter.key.Equals(ExerciseParams.WIND_DIRECTION))
                {
                    // With traffic hidden, wind direction's down skips traffic by taking traffic's
                    // stored down.
                    if (!trafficParameterVisibility)
                    {
                        Navigation navigation = new Navigation();
                        navigation.mode = Navigation.Mode.Explicit;
                        navigation.selectOnDown = menuButtons[ExerciseParams.TRAFFIC_INTENSITY].KeyNavegation
                            .selectOnDown;
                        navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;
                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                            navigation;
                    }
                    else
                    {
                        // With traffic shown, the stored template links are restored.
                        Navigation navigation = new Navigation();
                        navigation.mode = Navigation.Mode.Explicit;
                        navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                        navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;
                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                            navigation;
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.TRAFFIC_INTENSITY))
                {
                    if (!trafficParameterVisibility)
                    {
                        // The hidden traffic widget is forced to the "0.00" value.
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetParamValue(currentExerciseParameter.key, "0.00");
                    }
                    else
                    {
                        // Shown again, with its parameter re-applied.
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetExerciseParam(currentExerciseParameter);
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.VEHICLE_TYPE))
                {
                    // With traffic hidden, the vehicle widget's up goes to the nearest existing
                    // widget, checked in this order: wind direction, wind intensity, daytime,
                    // weather type, spawn point, session time. If none exists, up stays null.
                    if (!trafficParameterVisibility)
                    {
                        Navigation weatherTypeNavegation = new Navigation();
                        weatherTypeNavegation.mode = Navigation.Mode.Explicit;
                        // The vehicle widget's down keeps its template link.
                        weatherTypeNavegation.selectOnDown = menuButtons[currentExerciseParameter.key]
                            .KeyNavegation.selectOnDown;

                        if (menuButtons.ContainsKey(ExerciseParams.WIND_DIRECTION))
                        {
                            weatherTypeNavegation.selectOnUp = menuButtons[ExerciseParams.WIND_DIRECTION].gameObject
                                .GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.WIND_INTENSITY))
                        {
                            weatherTypeNavegation.selectOnUp = menuButtons[ExerciseParams.WIND_INTENSITY].gameObject
                                .GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.DAYTIME))
                        {
                            weatherTypeNavegation.selectOnUp = menuButtons[ExerciseParams.DAYTIME].gameObject
                                .GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.WEATHER_TYPE))
                        {
                            weatherTypeNavegation.selectOnUp = menuButtons[ExerciseParams.WEATHER_TYPE].gameObject
                                .GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.SPAWN_POINT))
                        {
                            weatherTypeNavegation.selectOnUp = menuButtons[ExerciseParams.SPAWN_POINT].gameObject
                                .GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.SESSION_TIME))
                        {
                            weatherTypeNavegation.selectOnUp = menuButtons[ExerciseParams.SESSION_TIME].gameObject
                                .GetComponent<Button>();
                        }

                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                            weatherTypeNavegation;
                    }
                    else
                    {
                        // With traffic shown, the stored template links are restored.
                        Navigation navigation = new Navigation();
                        navigation.mode = Navigation.Mode.Explicit;
                        navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                        navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;
                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                            navigation;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the vehicle flags to every vehicle-dependent widget. It refilters value lists,
        /// hides or shows widgets, reroutes up/down links around hidden ones, and finally rebuilds
        /// Accept's up link. With publish true it re-applies refiltered lists to their widgets and
        /// forces a publication of the vehicle type at the end.
        /// </summary>
        public void RefreshComponent(bool publish)
        {
            // Stays null when the template has no VEHICLE_TYPE, and then the final publication is
            // skipped.
            ExerciseParam vehicleTypeParam = null;

            for (int i = 0, length = exerciseParameters.Length; i < length; i++)
            {
                //*********Set param [ComponentType, Value] to be used in the component********
                ExerciseParam currentExerciseParameter = _paramDB.GetParamByID(exerciseParameters[i].key);

                if (currentExerciseParameter.key.Equals(ExerciseParams.VEHICLE_TYPE))
                {
                    vehicleTypeParam = currentExerciseParameter;
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.TRANSMISSION_TYPE))
                {
                    // Refilters from the lists ShowComponent captured, using the transmission
                    // types of the newly selected vehicle.
                    List<ExerciseParamValue> transmissionTypeValues = new List<ExerciseParamValue>();
                    foreach (var exerciseParamValue in allTransmissionTypes)
                    {
                        if (transmissionTypeByVehicle.Contains(exerciseParamValue.Value)
                            && allTransmissionTypesExercise.Exists(x => x.Value == exerciseParamValue.Value))
                        {
                            var exerciseParamValue1 = new ExerciseParamValue(exerciseParamValue.ID,
                                exerciseParamValue.Title, exerciseParamValue.Description,
                                exerciseParamValue.Value,
                                exerciseParamValue.ShowValueAs, exerciseParamValue.Icon, exerciseParamValue.Atlas,
                                exerciseParamValue.AdditionalInfo)
                            {
                                MiniIcon = exerciseParamValue.MiniIcon
                            };
                            exerciseParamValue1.HeadBackground = exerciseParamValue.HeadBackground;
                            transmissionTypeValues.Add(exerciseParamValue1);
                        }
                    }

                    currentExerciseParameter.Values =
                        transmissionTypeValues.ToArray(); // we use only the supported transmission types
                    // ApplyData happens only when publishing; otherwise the narrowed array is
                    // stored on the parameter only.
                    if (publish)
                    {
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .ApplyData(currentExerciseParameter);
                    }

                    // Transmission's down link depends on which load widgets are visible. With
                    // charge type on it goes to CHARGE_TYPE.
                    if (!hasChargeType)
                    {
                        // If load level is off or there is no WEIGHT_CHARGE widget, down goes to
                        // the first existing widget in this order: ABS, ASR, TC, ESP, speed
                        // limiter, parking sensor, brake assistant, inclinometer, loadable
                        // vehicle, dumper position, breathalyzer. Otherwise it goes to Accept.
                        // Most checks test presence in menuButtons, not whether the widget is
                        // active.
                        if (!hasLoadLevel || !menuButtons.ContainsKey(ExerciseParams.WEIGHT_CHARGE))
                        {
                            Navigation navigation = new Navigation();
                            navigation.mode = Navigation.Mode.Explicit;
                            if (menuButtons.ContainsKey(ExerciseParams.ABS))
                            {
                                navigation.selectOnDown =
                                    menuButtons[ExerciseParams.ABS].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.ASR))
                            {
                                navigation.selectOnDown =
                                    menuButtons[ExerciseParams.ASR].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.TC))
                            {
                                navigation.selectOnDown =
                                    menuButtons[ExerciseParams.TC].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.ESP))
                            {
                                navigation.selectOnDown =
                                    menuButtons[ExerciseParams.ESP].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.SPEED_LIMITER))
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.SPEED_LIMITER].gameObject
                                    .GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.PARKING_SENSOR))
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.PARKING_SENSOR].gameObject
                                    .GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.BRAKE_ASSISTANT))
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.BRAKE_ASSISTANT].gameObject
                                    .GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.INCLINOMETER))
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.INCLINOMETER].gameObject
                                    .GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.LOADABLE_VEHICLE) && hasLoadableVehicle)
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.LOADABLE_VEHICLE].gameObject
                                    .GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.DUMPER_LOAD_POSITION) && hasDumperLoadPosition)
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.DUMPER_LOAD_POSITION].gameObject
                                    .GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.BREATHALYZER_LEVEL))
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.BREATHALYZER_LEVEL].gameObject
                                    .GetComponent<Button>();
                            }
                            else
                            {
                                navigation.selectOnDown = freePracticeDescriptor.AcceptButton;
                            }

                            // The up link keeps the template link stored at build time.
                            navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                            menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                navigation;
                        }
                        else
                        {
                            Navigation navigation = new Navigation();
                            navigation.mode = Navigation.Mode.Explicit;
                            // With load level on and a weight widget present, down goes straight
                            // to the weight widget.
                            navigation.selectOnDown = menuButtons[ExerciseParams.WEIGHT_CHARGE].gameObject
                                .GetComponent<Button>();
                            navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                            menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                navigation;
                        }
                    }
                    else
                    {
                        Navigation navigation = new Navigation();
                        navigation.mode = Navigation.Mode.Explicit;
                        // With charge type on, down goes to the charge-type widget, which is
                        // indexed without a presence check.
                        navigation.selectOnDown = menuButtons[ExerciseParams.CHARGE_TYPE].gameObject
                            .GetComponent<Button>();
                        navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                            navigation;
                    }
                }

                else if (currentExerciseParameter.key.Equals(ExerciseParams.CHARGE_TYPE))
                {
                    // The charge-type widget is hidden whenever charge type is off. Its values are
                    // left as they were.
                    if (!hasChargeType)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        // Refilters the full charge list with the new vehicle's accepted load
                        // types, in database order.
                        List<ExerciseParamValue> chargeTypeValues = new List<ExerciseParamValue>();
                        foreach (var exerciseParamValue in allChargeTypes)
                        {
                            if (chargeTypeParam.Contains(exerciseParamValue.Value))
                            {
                                var exerciseParamValue1 = new ExerciseParamValue(exerciseParamValue.ID,
                                    exerciseParamValue.Title, exerciseParamValue.Description, exerciseParamValue.Value,
                                    exerciseParamValue.ShowValueAs, exerciseParamValue.Icon, exerciseParamValue.Atlas,
                                    exerciseParamValue.AdditionalInfo)
                                {
                                    MiniIcon = exerciseParamValue.MiniIcon
                                };
                                exerciseParamValue1.HeadBackground = exerciseParamValue.HeadBackground;
                                chargeTypeValues.Add(exerciseParamValue1);
                            }
                        }

                        currentExerciseParameter.Values =
                            chargeTypeValues.ToArray(); // we use only the supported charge types
                        // Shown before the optional ApplyData so that a published widget is
                        // active.
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                        if (publish)
                        {
                            ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                                .ApplyData(currentExerciseParameter);
                        }
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.WEIGHT_CHARGE))
                {
                    // The weight widget shares charge type's visibility.
                    if (!hasChargeType)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        // Without viscosity, weight is followed by a position widget or, if there
                        // is none, by the driver-aid chain.
                        if (!hasChargeViscosity)
                        {
                            // With no position widgets, down goes to the first existing widget
                            // among ABS, ASR, TC, ESP, speed limiter, parking sensor, brake
                            // assistant and breathalyzer, and to Accept otherwise.
                            if (!hasChargeVerticalPosition && !hasChargeLateralPosition &&
                                !hasChargeLongitudinalPosition)
                            {
                                Navigation navigation = new Navigation();
                                navigation.mode = Navigation.Mode.Explicit;
                                if (menuButtons.ContainsKey(ExerciseParams.ABS))
                                {
                                    navigation.selectOnDown =
                                        menuButtons[ExerciseParams.ABS].gameObject.GetComponent<Button>();
                                }
                                else if (menuButtons.ContainsKey(ExerciseParams.ASR))
                                {
                                    navigation.selectOnDown =
                                        menuButtons[ExerciseParams.ASR].gameObject.GetComponent<Button>();
                                }
                                else if (menuButtons.ContainsKey(ExerciseParams.TC))
                                {
                                    navigation.selectOnDown =
                                        menuButtons[ExerciseParams.TC].gameObject.GetComponent<Button>();
                                }
                                else if (menuButtons.ContainsKey(ExerciseParams.ESP))
                                {
                                    navigation.selectOnDown =
                                        menuButtons[ExerciseParams.ESP].gameObject.GetComponent<Button>();
                                }
                                else if (menuButtons.ContainsKey(ExerciseParams.SPEED_LIMITER))
                                {
                                    navigation.selectOnDown = menuButtons[ExerciseParams.SPEED_LIMITER].gameObject
                                        .GetComponent<Button>();
                                }
                                else if (menuButtons.ContainsKey(ExerciseParams.PARKING_SENSOR))
                                {
                                    navigation.selectOnDown = menuButtons[ExerciseParams.PARKING_SENSOR].gameObject
                                        .GetComponent<Button>();
                                }
                                else if (menuButtons.ContainsKey(ExerciseParams.BRAKE_ASSISTANT))
                                {
                                    navigation.selectOnDown = menuButtons[ExerciseParams.BRAKE_ASSISTANT].gameObject
                                        .GetComponent<Button>();
                                }
                                else if (menuButtons.ContainsKey(ExerciseParams.BREATHALYZER_LEVEL))
                                {
                                    navigation.selectOnDown = menuButtons[ExerciseParams.BREATHALYZER_LEVEL].gameObject
                                        .GetComponent<Button>();
                                }
                                else
                                {
                                    navigation.selectOnDown = freePracticeDescriptor.AcceptButton;
                                }
                                
                                navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                                menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                    navigation;
                            }
                            else
                            {
                                Navigation navigation = new Navigation();
                                navigation.mode = Navigation.Mode.Explicit;
                                // Position widgets are tried vertical first, then lateral, then
                                // longitudinal; one of them is on in this branch.
                                if (hasChargeVerticalPosition)
                                {
                                    navigation.selectOnDown = menuButtons[ExerciseParams.VERT_POSITION_CHARGE]
                                        .gameObject.GetComponent<Button>();
                                }
                                else if (hasChargeLateralPosition)
                                {
                                    navigation.selectOnDown = menuButtons[ExerciseParams.LAT_POSITION_CHARGE]
                                        .gameObject.GetComponent<Button>();
                                }
                                else if (hasChargeLongitudinalPosition)
                                {
                                    navigation.selectOnDown =
                                        menuButtons[ExerciseParams.POSITION_CHARGE].gameObject.GetComponent<Button>();
                                }

                                navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                                menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                    navigation;
                            }
                        }
                        else
                        {
                            // With viscosity on, weight keeps its template links, since viscosity
                            // follows it.
                            Navigation navigation = new Navigation();
                            navigation.mode = Navigation.Mode.Explicit;
                            navigation.selectOnDown =
                                menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                            navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                            menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                navigation;
                        }

                        // Shown in every branch where charge type is on.
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.CHARGE_VISCOSITY))
                {
                    // Viscosity is hidden when charge type is off or the vehicle has no viscosity.
                    if (!hasChargeType)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                    }
                    else if (!hasChargeViscosity)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        // Same routing as the weight widget: with no position widgets, down falls
                        // through the driver-aid chain to Accept.
                        if (!hasChargeVerticalPosition && !hasChargeLateralPosition && !hasChargeLongitudinalPosition)
                        {
                            Navigation navigation = new Navigation();
                            navigation.mode = Navigation.Mode.Explicit;
                            if (menuButtons.ContainsKey(ExerciseParams.ABS))
                            {
                                navigation.selectOnDown =
                                    menuButtons[ExerciseParams.ABS].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.ASR))
                            {
                                navigation.selectOnDown =
                                    menuButtons[ExerciseParams.ASR].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.TC))
                            {
                                navigation.selectOnDown =
                                    menuButtons[ExerciseParams.TC].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.ESP))
                            {
                                navigation.selectOnDown =
                                    menuButtons[ExerciseParams.ESP].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.SPEED_LIMITER))
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.SPEED_LIMITER].gameObject
                                    .GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.PARKING_SENSOR))
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.PARKING_SENSOR].gameObject
                                    .GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.BRAKE_ASSISTANT))
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.BRAKE_ASSISTANT].gameObject
                                    .GetComponent<Button>();
                            }
                            else
                            {
                                navigation.selectOnDown = freePracticeDescriptor.AcceptButton;
                            }

                            navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                            menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                navigation;
                        }
                        else
                        {
                            // Otherwise down goes to the first enabled position widget, vertical
                            // before lateral before longitudinal.
                            Navigation navigation = new Navigation();
                            navigation.mode = Navigation.Mode.Explicit;
                            if (hasChargeVerticalPosition)
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.VERT_POSITION_CHARGE]
                                    .gameObject.GetComponent<Button>();
                            }
                            else if (hasChargeLateralPosition)
                            {
                                navigation.selectOnDown = menuButtons[ExerciseParams.LAT_POSITION_CHARGE]
                                    .gameObject.GetComponent<Button>();
                            }
                            else if (hasChargeLongitudinalPosition)
                            {
                                navigation.selectOnDown =
                                    menuButtons[ExerciseParams.POSITION_CHARGE].gameObject.GetComponent<Button>();
                            }

                            navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                            menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                navigation;
                        }

                        // Shown only in the branch where both charge type and viscosity are on.
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.VERT_POSITION_CHARGE))
                {
                    // Hidden when the vehicle has no vertical position.
                    if (!hasChargeVerticalPosition)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        // Without charge type, up takes VEHICLE_TYPE's stored down link, meaning
                        // the widget that follows VEHICLE_TYPE in the template.
                        if (!hasChargeType)
                        {
                            Navigation navigation = new Navigation();
                            navigation.mode = Navigation.Mode.Explicit;
                            navigation.selectOnDown =
                                menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.VEHICLE_TYPE].KeyNavegation.selectOnDown;

                            menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                navigation;
                        }
                        else
                        {
                            // With charge type on, up takes CHARGE_TYPE's stored down link.
                            Navigation navigation = new Navigation();
                            navigation.mode = Navigation.Mode.Explicit;
                            navigation.selectOnDown =
                                menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.CHARGE_TYPE].KeyNavegation.selectOnDown;

                            menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                navigation;
                        }

                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.LAT_POSITION_CHARGE))
                {
                    // The lateral widget only changes visibility; its links stay as ShowComponent
                    // set them.
                    if (!hasChargeLateralPosition)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.POSITION_CHARGE))
                {
                    // Hidden when the vehicle has no longitudinal position.
                    if (!hasChargeLongitudinalPosition)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        // Without the lateral widget, up goes to vertical, then viscosity, then
                        // weight, whichever comes first.
                        if (!hasChargeLateralPosition)
                        {
                            Navigation navigation = new Navigation();
                            navigation.mode = Navigation.Mode.Explicit;
                            if (hasChargeVerticalPosition)
                            {
                                navigation.selectOnUp = menuButtons[ExerciseParams.VERT_POSITION_CHARGE].gameObject
                                    .GetComponent<Button>();
                            }
                            else if (hasChargeViscosity)
                            {
                                navigation.selectOnUp = menuButtons[ExerciseParams.CHARGE_VISCOSITY].gameObject
                                    .GetComponent<Button>();
                            }
                            else
                            {
                                navigation.selectOnUp = menuButtons[ExerciseParams.WEIGHT_CHARGE].gameObject
                                    .GetComponent<Button>();
                            }

                            navigation.selectOnDown =
                                menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                            menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                navigation;
                        }
                        else
                        {
                            // With the lateral widget present, up points directly to it.
                            Navigation navigation = new Navigation();
                            navigation.mode = Navigation.Mode.Explicit;
                            navigation.selectOnDown =
                                menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                            navigation.selectOnUp = menuButtons[ExerciseParams.LAT_POSITION_CHARGE].gameObject
                                .GetComponent<Button>();
                            menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                navigation;
                        }

                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.ABS) ||
                         currentExerciseParameter.key.Equals(ExerciseParams.TC))
                {
                    // ABS and TC share the same up routing; down keeps the template link.
                    Navigation navigation = new Navigation();
                    navigation.mode = Navigation.Mode.Explicit;

                    // Up tries longitudinal, lateral and vertical position, then viscosity.
                    // Without charge type it falls to transmission or the vehicle widget;
                    // otherwise it goes to weight. For example, with no position or viscosity
                    // widgets and charge type off, ABS goes up to TRANSMISSION_TYPE, which mirrors
                    // that widget's down to ABS.
                    if (hasChargeLongitudinalPosition && menuButtons.ContainsKey(ExerciseParams.POSITION_CHARGE))
                    {
                        navigation.selectOnUp = menuButtons[ExerciseParams.POSITION_CHARGE].gameObject
                            .GetComponent<Button>();
                    }
                    else if (hasChargeLateralPosition && menuButtons.ContainsKey(ExerciseParams.LAT_POSITION_CHARGE))
                    {
                        navigation.selectOnUp = menuButtons[ExerciseParams.LAT_POSITION_CHARGE].gameObject
                            .GetComponent<Button>();
                    }
                    else if (hasChargeVerticalPosition && menuButtons.ContainsKey(ExerciseParams.VERT_POSITION_CHARGE))
                    {
                        navigation.selectOnUp = menuButtons[ExerciseParams.VERT_POSITION_CHARGE].gameObject
                            .GetComponent<Button>();
                    }
                    else if (hasChargeViscosity)
                    {
                        navigation.selectOnUp = menuButtons[ExerciseParams.CHARGE_VISCOSITY].gameObject
                            .GetComponent<Button>();
                    }
                    else if (!hasChargeType)
                    {
                        navigation.selectOnUp = menuButtons.ContainsKey(ExerciseParams.TRANSMISSION_TYPE)
                            ? menuButtons[ExerciseParams.TRANSMISSION_TYPE].gameObject.GetComponent<Button>()
                            : menuButtons[ExerciseParams.VEHICLE_TYPE].gameObject.GetComponent<Button>();
                    }
                    else
                    {
                        navigation.selectOnUp = menuButtons[ExerciseParams.WEIGHT_CHARGE].gameObject
                            .GetComponent<Button>();
                    }

                    navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;

                    menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                        navigation;
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.ESP))
                {
                    // ESP's down depends on which optional widgets follow it. With a speed
                    // limiter, the template links are restored at 1696.
                    if (!hasSpeedLimiter)
                    {
                        if (!hasCruiseSpeed)
                        {
                            if (!hasBlindSpot)
                            {
                                // With no speed limiter, cruise speed, blind spot or brake
                                // assistant, the next test is whether chains apply to the current
                                // weather.
                                if (!hasBrakeAssistant)
                                {
                                    if (!hasChainsForCurrentWeather)
                                    {
                                        Navigation navigation = new Navigation();
                                        navigation.mode = Navigation.Mode.Explicit;
                                        // No chains: down tries parking sensor, then inclinometer,
                                        // then breathalyzer, then Accept.
                                        if (hasParkingSensor)
                                        {
                                            navigation.selectOnDown = menuButtons[ExerciseParams.PARKING_SENSOR]
                                                .gameObject.GetComponent<Button>();
                                        }
                                        else if (hasBrakeAssistant &&
                                                 menuButtons.ContainsKey(ExerciseParams.BRAKE_ASSISTANT))
                                        {
                                            navigation.selectOnDown = menuButtons[ExerciseParams.BRAKE_ASSISTANT]
                                                .gameObject.GetComponent<Button>();
                                        }
                                        else if (hasInclinometer && menuButtons.ContainsKey(ExerciseParams.INCLINOMETER)
                                        )
                                        {
                                            navigation.selectOnDown = menuButtons[ExerciseParams.INCLINOMETER].gameObject
                                                .GetComponent<Button>();
                                        }
                                        else
                                        {
                                            var breathalyzerlevel = false;
                                            // The breathalyzer is chosen only when the
                                            // configuration has "Product_Has_BreathalyzerLevel"
                                            // and it reads true. Its widget is then indexed
                                            // without a presence check.
                                            if (_configuration.TryGetValue("Product_Has_BreathalyzerLevel",
                                                out breathalyzerlevel) && breathalyzerlevel)
                                            {
                                                navigation.selectOnDown = menuButtons[ExerciseParams.BREATHALYZER_LEVEL]
                                                    .gameObject.GetComponent<Button>();
                                            }
                                            else
                                            {
                                                navigation.selectOnDown = freePracticeDescriptor.AcceptButton;
                                            }
                                        }

                                        navigation.selectOnUp =
                                            menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>()
                                                .navigation =
                                            navigation;
                                    }
                                    else
                                    {
                                        // Chains apply: down prefers the chains widget, then
                                        // inclinometer, then parking sensor, then the breathalyzer
                                        // or Accept.
                                        Navigation navigation = new Navigation();
                                        navigation.mode = Navigation.Mode.Explicit;
                                        if (menuButtons.ContainsKey(ExerciseParams.CHAINS))
                                        {
                                            navigation.selectOnDown = menuButtons[ExerciseParams.CHAINS].gameObject
                                                .GetComponent<Button>();
                                        }
                                        else if (hasInclinometer && menuButtons.ContainsKey(ExerciseParams.INCLINOMETER)
                                        )
                                        {
                                            navigation.selectOnDown = menuButtons[ExerciseParams.INCLINOMETER].gameObject
                                                .GetComponent<Button>();
                                        }
                                        else if (hasParkingSensor &&
                                                 menuButtons.ContainsKey(ExerciseParams.PARKING_SENSOR))
                                        {
                                            navigation.selectOnDown = menuButtons[ExerciseParams.PARKING_SENSOR]
                                                .gameObject.GetComponent<Button>();
                                        }
                                        else
                                        {
                                            var breathalyzerlevel = false;
                                            if (_configuration.TryGetValue("Product_Has_BreathalyzerLevel",
                                                out breathalyzerlevel) && breathalyzerlevel)
                                            {
                                                navigation.selectOnDown = menuButtons[ExerciseParams.BREATHALYZER_LEVEL]
                                                    .gameObject.GetComponent<Button>();
                                            }
                                            else
                                            {
                                                navigation.selectOnDown = freePracticeDescriptor.AcceptButton;
                                            }
                                        }

                                        navigation.selectOnUp =
                                            menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>()
                                                .navigation =
                                            navigation;
                                    }
                                }
                                else
                                {
                                    // Brake assistant present: down tries parking sensor, brake
                                    // assistant, chains, inclinometer, then breathalyzer or
                                    // Accept.
                                    Navigation navigation = new Navigation();
                                    navigation.mode = Navigation.Mode.Explicit;
                                    if (hasParkingSensor && menuButtons.ContainsKey(ExerciseParams.PARKING_SENSOR))
                                    {
                                        navigation.selectOnDown = menuButtons[ExerciseParams.PARKING_SENSOR].gameObject
                                            .GetComponent<Button>();
                                    }
                                    else if (menuButtons.ContainsKey(ExerciseParams.BRAKE_ASSISTANT))
                                    {
                                        navigation.selectOnDown = menuButtons[ExerciseParams.BRAKE_ASSISTANT].gameObject
                                            .GetComponent<Button>();
                                    }
                                    else if (menuButtons.ContainsKey(ExerciseParams.CHAINS))
                                    {
                                        navigation.selectOnDown =
                                            menuButtons[ExerciseParams.CHAINS].gameObject.GetComponent<Button>();
                                    }
                                    else if (hasInclinometer && menuButtons.ContainsKey(ExerciseParams.INCLINOMETER))
                                    {
                                        navigation.selectOnDown =
                                            menuButtons[ExerciseParams.INCLINOMETER].gameObject.GetComponent<Button>();
                                    }
                                    else
                                    {
                                        var breathalyzerlevel = false;
                                        if (_configuration.TryGetValue("Product_Has_BreathalyzerLevel",
                                            out breathalyzerlevel) && breathalyzerlevel)
                                        {
                                            navigation.selectOnDown = menuButtons[ExerciseParams.BREATHALYZER_LEVEL]
                                                .gameObject.GetComponent<Button>();
                                        }
                                        else
                                        {
                                            navigation.selectOnDown = freePracticeDescriptor.AcceptButton;
                                        }
                                    }

                                    navigation.selectOnUp =
                                        menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                                    menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>()
                                            .navigation =
                                        navigation;
                                }
                            }
                            else
                            {
                                // Blind spot present: down takes parking sensor's stored up link,
                                // which is the widget that precedes parking sensor in the
                                // template.
                                Navigation navigation = new Navigation();
                                navigation.mode = Navigation.Mode.Explicit;
                                navigation.selectOnDown =
                                    menuButtons[ExerciseParams.PARKING_SENSOR].KeyNavegation.selectOnUp;
                                navigation.selectOnUp =
                                    menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                                menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>()
                                    .navigation =
                                    navigation;
                            }
                        }
                        else
                        {
                            // Cruise speed present but no blind spot: down copies Accept's current
                            // up link as it stands when this runs.
                            if (!hasBlindSpot)
                            {
                                Navigation navigation = new Navigation();
                                navigation.mode = Navigation.Mode.Explicit;
                                navigation.selectOnDown = freePracticeDescriptor.AcceptButton.navigation.selectOnUp;
                                navigation.selectOnUp =
                                    menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                                menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>()
                                    .navigation =
                                    navigation;
                            }
                            else
                            {
                                // Cruise speed and blind spot: down takes the blind-spot widget's
                                // stored up link.
                                Navigation navigation = new Navigation();
                                navigation.mode = Navigation.Mode.Explicit;
                                navigation.selectOnDown =
                                    menuButtons[ExerciseParams.BLIND_SPOT_SENSOR].KeyNavegation.selectOnUp;
                                navigation.selectOnUp =
                                    menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;

                                menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>()
                                    .navigation =
                                    navigation;
                            }
                        }
                    }
                    else
                    {
                        // With a speed limiter, ESP keeps its template links.
                        Navigation navigation = new Navigation();
                        navigation.mode = Navigation.Mode.Explicit;
                        navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                        navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;
                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                            navigation;
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.SPEED_LIMITER))
                {
                    // Unsupported aid widgets are hidden and forced to "DEACTIVATE". Supported
                    // ones are shown and given their parameter again. The same pattern repeats for
                    // cruise speed, blind spot and parking sensor.
                    if (!hasSpeedLimiter)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetParamValue(currentExerciseParameter.key, "DEACTIVATE");
                    }
                    else
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetExerciseParam(currentExerciseParameter);
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.CRUISE_SPEED))
                {
                    if (!hasCruiseSpeed)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetParamValue(currentExerciseParameter.key, "DEACTIVATE");
                    }
                    else
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetExerciseParam(currentExerciseParameter);
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.BLIND_SPOT_SENSOR))
                {
                    if (!hasBlindSpot)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetParamValue(currentExerciseParameter.key, "DEACTIVATE");
                    }
                    else
                    {

                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetExerciseParam(currentExerciseParameter);
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.PARKING_SENSOR))
                {
                    // Besides visibility, the parking-sensor widget's links are always rebuilt
                    // below, starting from its template links.
                    if (!hasParkingSensor)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetParamValue(currentExerciseParameter.key, "DEACTIVATE");
                    }
                    else
                    {
                        

                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetExerciseParam(currentExerciseParameter);
                    }

                    Navigation navigation = new Navigation();
                    navigation.mode = Navigation.Mode.Explicit;
                    navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                    navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;
                    // Without blind spot, up walks back through cruise speed, speed limiter, ESP,
                    // ASR, TC, ABS, longitudinal position, transmission and finally the vehicle
                    // widget.
                    if (!hasBlindSpot)
                    {
                        if (hasCruiseSpeed)
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.CRUISE_SPEED].gameObject
                                .GetComponent<Button>();
                        }
                        else if (hasSpeedLimiter)
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.SPEED_LIMITER].gameObject
                                .GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ESP))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ESP].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ASR))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ASR].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.TC))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.TC].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ABS))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ABS].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.POSITION_CHARGE))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.POSITION_CHARGE].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.TRANSMISSION_TYPE))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.TRANSMISSION_TYPE].gameObject.GetComponent<Button>();
                        }
                        else
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.VEHICLE_TYPE].gameObject
                                .GetComponent<Button>();
                        }
                    }

                    // Without brake assistant, down goes to chains, inclinometer, breathalyzer or
                    // tiredness, whichever applies first. If none apply, the template link stays.
                    if (!hasBrakeAssistant)
                    {
                        if (hasChainsForCurrentWeather)
                        {
                            navigation.selectOnDown =
                                menuButtons[ExerciseParams.CHAINS].gameObject.GetComponent<Button>();
                        }
                        else if (hasInclinometer)
                        {
                            navigation.selectOnDown =
                                menuButtons[ExerciseParams.INCLINOMETER].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.BREATHALYZER_LEVEL))
                        {
                            navigation.selectOnDown =
                                menuButtons[ExerciseParams.BREATHALYZER_LEVEL].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.TIREDNESS_LEVEL))
                        {
                            navigation.selectOnDown =
                                menuButtons[ExerciseParams.TIREDNESS_LEVEL].gameObject.GetComponent<Button>();
                        }
                    }

                    menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                        navigation;
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.BRAKE_ASSISTANT))
                {
                    // Brake assistant starts from its template links and overrides up or down only
                    // when neighbours are missing.
                    Navigation navigation = new Navigation();
                    navigation.mode = Navigation.Mode.Explicit;
                    navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                    navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;
                    // Without parking sensor, up walks back through blind spot, cruise speed,
                    // speed limiter, ESP, ASR, TC, ABS, longitudinal position, transmission and
                    // the vehicle widget.
                    if (!hasParkingSensor)
                    {
                        if (hasBlindSpot)
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.BLIND_SPOT_SENSOR].gameObject
                                .GetComponent<Button>();
                        }
                        else if (hasCruiseSpeed)
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.CRUISE_SPEED].gameObject
                                .GetComponent<Button>();
                        }
                        else if (hasSpeedLimiter)
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.SPEED_LIMITER].gameObject
                                .GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ESP))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ESP].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ASR))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ASR].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.TC))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.TC].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ABS))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ABS].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.POSITION_CHARGE))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.POSITION_CHARGE].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.TRANSMISSION_TYPE))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.TRANSMISSION_TYPE].gameObject.GetComponent<Button>();
                        }
                        else
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.VEHICLE_TYPE].gameObject
                                .GetComponent<Button>();
                        }
                    }

                    // Without chains for the current weather, down skips the chains widget to
                    // inclinometer, breathalyzer or tiredness. If none apply, the template link
                    // stays.
                    if (!hasChainsForCurrentWeather)
                    {
                        if (hasInclinometer)
                        {
                            navigation.selectOnDown =
                                menuButtons[ExerciseParams.INCLINOMETER].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.BREATHALYZER_LEVEL))
                        {
                            navigation.selectOnDown =
                                menuButtons[ExerciseParams.BREATHALYZER_LEVEL].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.TIREDNESS_LEVEL))
                        {
                            navigation.selectOnDown =
                                menuButtons[ExerciseParams.TIREDNESS_LEVEL].gameObject.GetComponent<Button>();
                        }
                    }

                    menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                        navigation;
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.BREATHALYZER_LEVEL))
                {
                    // Without inclinometer, up walks back from the dumper and loadable-vehicle
                    // widgets through the aids and load widgets to transmission or the vehicle
                    // widget. Down keeps its template link.
                    if (!hasInclinometer)
                    {
                        Navigation navigation = new Navigation();
                        navigation.mode = Navigation.Mode.Explicit;
                        if (menuButtons.ContainsKey(ExerciseParams.DUMPER_LOAD_POSITION) && hasDumperLoadPosition)
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.DUMPER_LOAD_POSITION].gameObject
                                .GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.LOADABLE_VEHICLE) && hasLoadableVehicle)
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.LOADABLE_VEHICLE].gameObject
                                .GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.BRAKE_ASSISTANT))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.BRAKE_ASSISTANT].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.PARKING_SENSOR))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.PARKING_SENSOR].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ESP))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ESP].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ASR))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ASR].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.TC))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.TC].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ABS))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ABS].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.POSITION_CHARGE))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.POSITION_CHARGE].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.WEIGHT_CHARGE))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.WEIGHT_CHARGE].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.TRANSMISSION_TYPE))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.TRANSMISSION_TYPE].gameObject.GetComponent<Button>();
                        }
                        else
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.VEHICLE_TYPE].gameObject
                                .GetComponent<Button>();
                        }

                        navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                        menuButtons[ExerciseParams.BREATHALYZER_LEVEL].gameObject.GetComponent<Button>().navigation =
                            navigation;
                    }
                    else
                    {
                        // With inclinometer on, up points directly to the inclinometer widget.
                        Navigation navigation = new Navigation();
                        navigation.mode = Navigation.Mode.Explicit;
                        navigation.selectOnUp = menuButtons[ExerciseParams.INCLINOMETER].gameObject
                            .GetComponent<Button>();
                        navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                        menuButtons[ExerciseParams.BREATHALYZER_LEVEL].gameObject.GetComponent<Button>().navigation =
                            navigation;
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.CHAINS))
                {
                    // Hidden and forced to "DEACTIVATE" unless both the vehicle and the weather
                    // allow chains.
                    if (!hasChainsForCurrentWeather)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetParamValue(currentExerciseParameter.key, "DEACTIVATE");
                    }
                    else
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetExerciseParam(currentExerciseParameter);
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.INCLINOMETER))
                {
                    // Hidden and forced to "DEACTIVATE" when the vehicle has no inclinometer.
                    if (!hasInclinometer)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetParamValue(currentExerciseParameter.key, "DEACTIVATE");
                    }
                    else
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                            .SetExerciseParam(currentExerciseParameter);
                        // Without chains, up skips them and goes to brake assistant, ESP, ASR,
                        // ABS, longitudinal position, transmission or the vehicle widget. Down
                        // keeps its template link.
                        if (!hasChainsForCurrentWeather)
                        {
                            Navigation navigation = new Navigation();
                            navigation.mode = Navigation.Mode.Explicit;
                            navigation.selectOnDown =
                                menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;

                            if (menuButtons.ContainsKey(ExerciseParams.BRAKE_ASSISTANT))
                            {
                                navigation.selectOnUp =
                                    menuButtons[ExerciseParams.BRAKE_ASSISTANT].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.ESP))
                            {
                                navigation.selectOnUp =
                                    menuButtons[ExerciseParams.ESP].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.ASR))
                            {
                                navigation.selectOnUp =
                                    menuButtons[ExerciseParams.ASR].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.ABS))
                            {
                                navigation.selectOnUp =
                                    menuButtons[ExerciseParams.ABS].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.POSITION_CHARGE))
                            {
                                navigation.selectOnUp =
                                    menuButtons[ExerciseParams.POSITION_CHARGE].gameObject.GetComponent<Button>();
                            }
                            else if (menuButtons.ContainsKey(ExerciseParams.TRANSMISSION_TYPE))
                            {
                                navigation.selectOnUp =
                                    menuButtons[ExerciseParams.TRANSMISSION_TYPE].gameObject.GetComponent<Button>();
                            }
                            else
                            {
                                navigation.selectOnUp = menuButtons[ExerciseParams.VEHICLE_TYPE].gameObject
                                    .GetComponent<Button>();
                            }

                            menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                navigation;
                        }
                        else
                        {
                            // With chains, the template links are restored.
                            Navigation navigation = new Navigation();
                            navigation.mode = Navigation.Mode.Explicit;
                            navigation.selectOnDown =
                                menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                            navigation.selectOnUp = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnUp;
                            menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                                navigation;
                        }
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.LOADABLE_VEHICLE))
                {
                    // Hidden when the vehicle lists no loadable vehicles.
                    if (!hasLoadableVehicle)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        // Rebuilds the parameter from fresh copies of every database entry before
                        // filtering by vehicle.
                        List<ExerciseParamValue> loadableVehicleValues = new List<ExerciseParamValue>();
                        List<ExerciseParamValue> loadableVehicleValuesAux = new List<ExerciseParamValue>();
                        allLoadableVehicles = new List<ExerciseParamValue>(_originalParamDB
                            .GetParamByID(ExerciseParams.LOADABLE_VEHICLE).Values);
                        foreach (var exerciseParamValue in allLoadableVehicles)
                        {
                            var exerciseParamValue1 = new ExerciseParamValue(exerciseParamValue.ID,
                                exerciseParamValue.Title, exerciseParamValue.Description, exerciseParamValue.Value,
                                exerciseParamValue.ShowValueAs, exerciseParamValue.Icon, exerciseParamValue.Atlas,
                                exerciseParamValue.AdditionalInfo)
                            {
                                MiniIcon = exerciseParamValue.MiniIcon
                            };
                            exerciseParamValue1.HeadBackground = exerciseParamValue.HeadBackground;
                            loadableVehicleValuesAux.Add(exerciseParamValue1);
                        }

                        currentExerciseParameter.Values = loadableVehicleValuesAux.ToArray();


                        // Taken from the full database copies, so on this pass the effective
                        // filter is the vehicle's loadableVehicleByVehicle list.
                        allLoadableVehiclesExercise =
                            new List<ExerciseParamValue>(currentExerciseParameter.Values);
                        // The same reversal rule as in ShowComponent: the database list is
                        // reversed when its first entry differs from the vehicle's first loadable
                        // vehicle.
                        if (loadableVehicleByVehicle[0] != currentExerciseParameter.Values[0].Value)
                        {
                            allLoadableVehicles.Reverse();
                        }

                        foreach (var exerciseParamValue in allLoadableVehicles)
                        {
                            if (loadableVehicleByVehicle.Contains(exerciseParamValue.Value)
                                && allLoadableVehiclesExercise.Exists(x => x.Value == exerciseParamValue.Value))
                            {
                                var exerciseParamValue1 = new ExerciseParamValue(exerciseParamValue.ID,
                                    exerciseParamValue.Title, exerciseParamValue.Description,
                                    exerciseParamValue.Value,
                                    exerciseParamValue.ShowValueAs, exerciseParamValue.Icon, exerciseParamValue.Atlas,
                                    exerciseParamValue.AdditionalInfo)
                                {
                                    MiniIcon = exerciseParamValue.MiniIcon
                                };
                                exerciseParamValue1.HeadBackground = exerciseParamValue.HeadBackground;
                                loadableVehicleValues.Add(exerciseParamValue1);
                            }
                        }

                        // Only loadable vehicles the selected vehicle lists remain, and they are
                        // re-applied only when publishing.
                        currentExerciseParameter.Values =
                            loadableVehicleValues.ToArray(); // we use only the supported loadable vehicles
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                        if (publish)
                        {
                            ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                                .ApplyData(currentExerciseParameter);
                        }

                        // Up goes to brake assistant, ESP, ASR, ABS, longitudinal position,
                        // transmission or the vehicle widget, whichever exists first. Down keeps
                        // the template link.
                        Navigation navigation = new Navigation();
                        navigation.mode = Navigation.Mode.Explicit;
                        navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                        if (menuButtons.ContainsKey(ExerciseParams.BRAKE_ASSISTANT))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.BRAKE_ASSISTANT].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ESP))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ESP].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ASR))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ASR].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ABS))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ABS].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.POSITION_CHARGE))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.POSITION_CHARGE].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.TRANSMISSION_TYPE))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.TRANSMISSION_TYPE].gameObject.GetComponent<Button>();
                        }
                        else
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.VEHICLE_TYPE].gameObject
                                .GetComponent<Button>();
                        }

                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                            navigation;
                    }
                }
                else if (currentExerciseParameter.key.Equals(ExerciseParams.DUMPER_LOAD_POSITION))
                {
                    // Hidden when the vehicle lists no dumper load positions.
                    if (!hasDumperLoadPosition)
                    {
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        // Rebuilds the parameter from fresh copies of every database entry, then
                        // filters by the vehicle's positions using the same reversal rule.
                        List<ExerciseParamValue> loadableVehicleValues = new List<ExerciseParamValue>();
                        List<ExerciseParamValue> loadableVehicleValuesAux = new List<ExerciseParamValue>();
                        allDumperLoadPositionTypes = new List<ExerciseParamValue>(_originalParamDB
                            .GetParamByID(ExerciseParams.DUMPER_LOAD_POSITION).Values);
                        foreach (var exerciseParamValue in allDumperLoadPositionTypes)
                        {
                            var exerciseParamValue1 = new ExerciseParamValue(exerciseParamValue.ID,
                                exerciseParamValue.Title, exerciseParamValue.Description, exerciseParamValue.Value,
                                exerciseParamValue.ShowValueAs, exerciseParamValue.Icon, exerciseParamValue.Atlas,
                                exerciseParamValue.AdditionalInfo)
                            {
                                MiniIcon = exerciseParamValue.MiniIcon
                            };
                            exerciseParamValue1.HeadBackground = exerciseParamValue.HeadBackground;
                            loadableVehicleValuesAux.Add(exerciseParamValue1);
                        }

                        currentExerciseParameter.Values = loadableVehicleValuesAux.ToArray();


                        // Built from the full database copies, so the vehicle's position list is
                        // the filter that takes effect.
                        allDumperLoadPositionTypesExercise =
                            new List<ExerciseParamValue>(currentExerciseParameter.Values);
                        if (dumperLoadPositionTypeByVehicle[0] != currentExerciseParameter.Values[0].Value)
                        {
                            allDumperLoadPositionTypes.Reverse();
                        }

                        foreach (var exerciseParamValue in allDumperLoadPositionTypes)
                        {
                            if (dumperLoadPositionTypeByVehicle.Contains(exerciseParamValue.Value)
                                && allDumperLoadPositionTypesExercise.Exists(x => x.Value == exerciseParamValue.Value))
                            {
                                var exerciseParamValue1 = new ExerciseParamValue(exerciseParamValue.ID,
                                    exerciseParamValue.Title, exerciseParamValue.Description,
                                    exerciseParamValue.Value,
                                    exerciseParamValue.ShowValueAs, exerciseParamValue.Icon, exerciseParamValue.Atlas,
                                    exerciseParamValue.AdditionalInfo)
                                {
                                    MiniIcon = exerciseParamValue.MiniIcon
                                };
                                exerciseParamValue1.HeadBackground = exerciseParamValue.HeadBackground;
                                loadableVehicleValues.Add(exerciseParamValue1);
                            }
                        }

                        // Only positions the vehicle supports remain, and they are re-applied only
                        // when publishing.
                        currentExerciseParameter.Values =
                            loadableVehicleValues.ToArray(); // we use only the supported dumper load positions
                        menuButtons[currentExerciseParameter.key].gameObject.SetActive(true);
                        if (publish)
                        {
                            ((HWID_ExerciseParameterHSelectionButton) menuButtons[currentExerciseParameter.key])
                                .ApplyData(currentExerciseParameter);
                        }

                        // Up is first chosen among brake assistant, ESP, ASR, ABS and longitudinal
                        // position.
                        Navigation navigation = new Navigation();
                        navigation.mode = Navigation.Mode.Explicit;
                        navigation.selectOnDown = menuButtons[currentExerciseParameter.key].KeyNavegation.selectOnDown;
                        if (menuButtons.ContainsKey(ExerciseParams.BRAKE_ASSISTANT))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.BRAKE_ASSISTANT].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ESP))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ESP].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ASR))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ASR].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.ABS))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.ABS].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.POSITION_CHARGE))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.POSITION_CHARGE].gameObject.GetComponent<Button>();
                        }

                        // This second chain always assigns up, so its result (loadable vehicle,
                        // transmission or the vehicle widget) replaces whatever the first chain
                        // picked.
                        if (menuButtons.ContainsKey(ExerciseParams.LOADABLE_VEHICLE) && hasLoadableVehicle)
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.LOADABLE_VEHICLE].gameObject.GetComponent<Button>();
                        }
                        else if (menuButtons.ContainsKey(ExerciseParams.TRANSMISSION_TYPE))
                        {
                            navigation.selectOnUp =
                                menuButtons[ExerciseParams.TRANSMISSION_TYPE].gameObject.GetComponent<Button>();
                        }
                        else
                        {
                            navigation.selectOnUp = menuButtons[ExerciseParams.VEHICLE_TYPE].gameObject
                                .GetComponent<Button>();
                        }

                        menuButtons[currentExerciseParameter.key].gameObject.GetComponent<Button>().navigation =
                            navigation;
                    }
                }
                
            }

            // Accept keeps its own down link. Its up goes to the last visible widget, found by
            // walking back from tiredness and breathalyzer through the aids, load widgets, dumper
            // and loadable vehicle, to transmission and the vehicle widget.
            var lastNavigation = new Navigation();
            lastNavigation.mode = Navigation.Mode.Explicit;
            lastNavigation.selectOnDown = freePracticeDescriptor.AcceptButton.navigation.selectOnDown;
            if (menuButtons.ContainsKey(ExerciseParams.TIREDNESS_LEVEL))
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.TIREDNESS_LEVEL].gameObject.GetComponent<Button>();
            }
            else if (menuButtons.ContainsKey(ExerciseParams.BREATHALYZER_LEVEL))
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.BREATHALYZER_LEVEL].gameObject.GetComponent<Button>();
            }
            else if (hasBrakeAssistant && menuButtons.ContainsKey(ExerciseParams.BRAKE_ASSISTANT))
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.BRAKE_ASSISTANT].gameObject.GetComponent<Button>();
            }
            else if (menuButtons.ContainsKey(ExerciseParams.PARKING_SENSOR))
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.PARKING_SENSOR].gameObject.GetComponent<Button>();
            }
            else if (hasBlindSpot)
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.BLIND_SPOT_SENSOR].gameObject.GetComponent<Button>();
            }
            else if (hasCruiseSpeed)
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.CRUISE_SPEED].gameObject.GetComponent<Button>();
            }
            else if (hasSpeedLimiter)
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.SPEED_LIMITER].gameObject.GetComponent<Button>();
            }
            else if (menuButtons.ContainsKey(ExerciseParams.ESP))
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.ESP].gameObject.GetComponent<Button>();
            }
            else if (menuButtons.ContainsKey(ExerciseParams.ASR))
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.ASR].gameObject.GetComponent<Button>();
            }
            else if (menuButtons.ContainsKey(ExerciseParams.ABS))
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.ABS].gameObject.GetComponent<Button>();
            }
            else if (hasChargeLongitudinalPosition)
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.POSITION_CHARGE].gameObject.GetComponent<Button>();
            }
            else if (hasChargeLateralPosition)
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.LAT_POSITION_CHARGE].gameObject.GetComponent<Button>();
            }
            else if (hasChargeVerticalPosition)
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.VERT_POSITION_CHARGE].gameObject.GetComponent<Button>();
            }
            else if (hasChargeViscosity)
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.CHARGE_VISCOSITY].gameObject.GetComponent<Button>();
            }
            else if (hasLoadLevel)
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.WEIGHT_CHARGE].gameObject.GetComponent<Button>();
            }
            else if (hasLoadType)
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.CHARGE_TYPE].gameObject.GetComponent<Button>();
            }
            else if (hasDumperLoadPosition)
            {
                lastNavigation.selectOnUp = menuButtons[ExerciseParams.DUMPER_LOAD_POSITION].gameObject
                    .GetComponent<Button>();
            }
            else if (hasLoadableVehicle)
            {
                lastNavigation.selectOnUp = menuButtons[ExerciseParams.LOADABLE_VEHICLE].gameObject
                    .GetComponent<Button>();
            }
            else if (menuButtons.ContainsKey(ExerciseParams.TRANSMISSION_TYPE))
            {
                lastNavigation.selectOnUp = menuButtons[ExerciseParams.TRANSMISSION_TYPE].gameObject
                    .GetComponent<Button>();
            }
            else if (menuButtons.ContainsKey(ExerciseParams.VEHICLE_TYPE))
            {
                lastNavigation.selectOnUp =
                    menuButtons[ExerciseParams.VEHICLE_TYPE].gameObject.GetComponent<Button>();
            }

            // Written after all per-widget links so that Accept's up reflects the current flags.
            freePracticeDescriptor.AcceptButton.navigation = lastNavigation;

            // When publishing, the vehicle widget pushes its current value out again through
            // ForceParamPublication.
            if (ObjectUtil.IsNotNull(vehicleTypeParam) && publish)
            {
                ((HWID_ExerciseParameterHSelectionButton) menuButtons[vehicleTypeParam.key])
                    .ForceParamPublication(vehicleTypeParam);
            }
        }

        #endregion

        #region Interface implementation IDragHandler

        /// <summary>
        /// Has an empty body, so drag events reaching it change nothing in this menu.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
        }

        #endregion

        /// <summary>
        /// Removes both hub subscriptions made in PostInject. It relies on _eventHub having been
        /// injected.
        /// </summary>
        private void OnDestroy()
        {
            _eventHub.UnSubscribe(paramValueSubscription);
            _eventHub.UnSubscribe(subsExerParamHSelectionButton);
        }
    }
}
