/*
 * Defines a fixed catalogue of named signals, each public static field holding one BabelSignal
 * whose Name is the text given in its initializer, and GetAllSignals collects every such field by
 * reflection into a list. Signals outside the catalogue can be made at run time through
 * CreateSignal, which first runs the name through StringUtils.ToBabelSignalString, whereas the
 * predefined fields store their text unchanged. Because the constructor is private, instances come
 * only from those two routes. A signal carries nothing but its Name, and the class defines no
 * equality of its own, so two instances compare by reference even when their texts match.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;

/// <summary>
/// Each instance is a name-only token. Equals and GetHashCode are not overridden, so a dictionary
/// or comparison keyed on BabelSignal matches only the exact object, and matching by text has to go
/// through Name.
/// </summary>
public class BabelSignal {
    /// <summary>
    /// Set only inside the constructor, because the setter is private and nothing else in the class
    /// assigns it, so a signal's text never changes after it is built. It holds the literal from a
    /// field initializer, or the converted string when the signal comes from CreateSignal.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Private, so outside code cannot build a signal from an unconverted name and has to use
    /// CreateSignal. The argument is stored without any check, so a null or empty name would be
    /// kept exactly as given.
    /// </summary>
    private BabelSignal(string name) {
        Name = name;
    }

    /// <summary>
    /// Each call returns a new instance. Two calls with the same text give two objects that are not
    /// equal under reference equality, and neither one equals a predefined field with the same
    /// Name. The result is not stored in any field, so GetAllSignals never lists it. Because the
    /// text passes through StringUtils.ToBabelSignalString, the returned Name may differ from the
    /// argument, and it may also differ from a predefined field's literal written the same way.
    /// </summary>
    public static BabelSignal CreateSignal(string name) {
        return new BabelSignal(StringUtils.ToBabelSignalString(name));
    }

    /// <summary>
    /// Builds the list by reflection rather than from a hand-kept array, so a new public static
    /// BabelSignal field added anywhere in the class is picked up with no other edit. GetFields()
    /// without arguments returns public fields only, both static and instance, and Name is a
    /// property, so it is never examined. A fresh list is built on every call, so callers may
    /// change it freely. Its order is whatever GetFields returns, and .NET does not promise
    /// declaration order, so positions should not be relied on.
    /// </summary>
    public static List<BabelSignal> GetAllSignals() {
        // GetValue(null) works because every field that reaches it is static. The fields are not
        // readonly, so the list shows what each field holds at the moment of the call: a field
        // reassigned elsewhere yields its new object, and a field set to null yields a null entry.
        // Swing and SwingPriority both hold "SWING", so that text appears twice as two separate
        // objects, and a ToDictionary keyed on Name would throw on the repeated key.
        return typeof(BabelSignal).GetFields().Where(field => FieldIsBabelSignal(field)).Select(field => (BabelSignal) field.GetValue(null)).ToList();
    }

    /// <summary>
    /// Filter for GetAllSignals. The type test is exact, so a field declared as object, even one
    /// holding a BabelSignal, is skipped. The IsPublic check would still keep non-public fields out
    /// if the lookup were widened with BindingFlags. IsStatic drops instance fields, which
    /// GetValue(null) cannot read.
    /// </summary>
    private static bool FieldIsBabelSignal(FieldInfo field) {
        return field.FieldType == typeof(BabelSignal) && field.IsPublic && field.IsStatic;
    }

    //User to truck signals
    public static BabelSignal LeftBlinker = new BabelSignal("INTIZQ");
    /// <summary>
    /// This field and every one after it is built with the private constructor directly, so its
    /// text bypasses StringUtils.ToBabelSignalString and is stored exactly as written. Identifier
    /// and text differ: LeftBlinker.Name is "INTIZQ" and RightBlinker.Name is "INTDER", so a lookup
    /// by text must use the quoted value, not the field name.
    /// </summary>
    public static BabelSignal RightBlinker = new BabelSignal("INTDER");
    /// <summary>
    /// Brake ("BRAKE") and TrailerBrake ("BRAKE_R") share a prefix but are unrelated objects with
    /// different Name strings. The class never links signals by shared text.
    /// </summary>
    public static BabelSignal Brake = new BabelSignal("BRAKE");
    public static BabelSignal TrailerBrake = new BabelSignal("BRAKE_R");
    public static BabelSignal DPadDown = new BabelSignal("ESPDOWN");
    /// <summary>
    /// Each "1"-suffixed field, such as DPadDown1 with "ESPDOWN1", is its own instance with its own
    /// text, so GetAllSignals returns it as a separate entry beside DPadDown.
    /// </summary>
    public static BabelSignal DPadDown1 = new BabelSignal("ESPDOWN1");
    public static BabelSignal DPadUp = new BabelSignal("ESPUP");
    public static BabelSignal DPadUp1 = new BabelSignal("ESPUP1");
    public static BabelSignal DPadRight = new BabelSignal("ESPRIGHT");
    public static BabelSignal DPadRight1 = new BabelSignal("ESPRIGHT1");
    public static BabelSignal DPadLeft = new BabelSignal("ESPLEFT");
    public static BabelSignal DPadLeft1 = new BabelSignal("ESPLEFT1");
    public static BabelSignal DPadCenter = new BabelSignal("ESPSEL");
    public static BabelSignal DPadCenter1 = new BabelSignal("ESPSEL1");
    /// <summary>
    /// Claxon holds "CLAXON"; the later Claxon1 to Claxon3 carry different texts and are not tied
    /// to it in any way.
    /// </summary>
    public static BabelSignal Claxon = new BabelSignal("CLAXON");
    public static BabelSignal PositionLights = new BabelSignal("LUZPOS");
    public static BabelSignal BeamLights = new BabelSignal("LUZCRUCE");
    public static BabelSignal FullBeamLights = new BabelSignal("LUZLARGA");
    public static BabelSignal LightsBurst = new BabelSignal("RAFAGAS");
    public static BabelSignal FrontFogLights = new BabelSignal("FOGDEL");
    public static BabelSignal BackFogLights = new BabelSignal("FOGTRAS");
    public static BabelSignal Wiper1 = new BabelSignal("WIPER1");
    public static BabelSignal Wiper2 = new BabelSignal("WIPER2");
    public static BabelSignal Wiper3 = new BabelSignal("WIPER3");
    public static BabelSignal Water = new BabelSignal("AGUA");
    public static BabelSignal Key1 = new BabelSignal("KEY1");
    public static BabelSignal Key2 = new BabelSignal("KEY2");
    /// <summary>
    /// Throttle holds "GAS". Renaming a field here or anywhere below changes only the C# reference
    /// and leaves Name as it is, because Name comes solely from the literal.
    /// </summary>
    public static BabelSignal Throttle = new BabelSignal("GAS");
    public static BabelSignal Clutch = new BabelSignal("CLUTCH");
    public static BabelSignal Warning = new BabelSignal("WARNING");
    public static BabelSignal HandBrake = new BabelSignal("FMANO");
    public static BabelSignal Belt = new BabelSignal("BELT");
    public static BabelSignal Wheel = new BabelSignal("WHEEL");
    public static BabelSignal Gear = new BabelSignal("GEAR");
    /// <summary>
    /// Retarder1 to Retarder5 hold "RET1" to "RET5". Retarder0 ("RET0") is declared much further
    /// down, and where a field sits in the file has no effect on the signal or on list order.
    /// </summary>
    public static BabelSignal Retarder1 = new BabelSignal("RET1");
    public static BabelSignal Retarder2 = new BabelSignal("RET2");
    public static BabelSignal Retarder3 = new BabelSignal("RET3");
    public static BabelSignal Retarder4 = new BabelSignal("RET4");
    public static BabelSignal Retarder5 = new BabelSignal("RET5");
    public static BabelSignal DifferentialLock = new BabelSignal("TRAC");
    public static BabelSignal Transfer = new BabelSignal("TRANSFER");
    public static BabelSignal ASR = new BabelSignal("ASR");
    public static BabelSignal ABS = new BabelSignal("ABS");
    public static BabelSignal ESP = new BabelSignal("ESP");
    /// <summary>
    /// GEARSW_M uses its own text as the identifier, unlike most fields. Even so, Name still comes
    /// from the literal, not from the field name.
    /// </summary>
    public static BabelSignal GEARSW_M = new BabelSignal("GEARSW_M");
    public static BabelSignal GearUp = new BabelSignal("GEARUP");
    public static BabelSignal GearDown = new BabelSignal("GEARDOWN");
    public static BabelSignal GearEnable = new BabelSignal("GEARENABLE");
    public static BabelSignal GearNeutral = new BabelSignal("GEARNEUTRAL");
    /// <summary>
    /// GearSW_Hi holds "GEARSW_A_HI", with an "_A" the identifier lacks, so the identifier cannot
    /// be used to work out the text.
    /// </summary>
    public static BabelSignal GearSW_Hi = new BabelSignal("GEARSW_A_HI");
    public static BabelSignal GearSW_Lo = new BabelSignal("GEARSW_A_LO");
    public static BabelSignal OpenDoor1 = new BabelSignal("OPEDOOR1");
    public static BabelSignal OpenDoor2 = new BabelSignal("OPEDOOR2");
    /// <summary>
    /// GAMASW is another field whose identifier matches its text exactly.
    /// </summary>
    public static BabelSignal GAMASW = new BabelSignal("GAMASW");

    // Multifunction lever
    public static BabelSignal MultifunctionLeverBack = new BabelSignal("TEMPNEAR");
    /// <summary>
    /// Identifiers follow the texts only loosely: MultifunctionLeverBack holds "TEMPNEAR" and
    /// MultifunctionLeverFront holds "TEMPDOWN". The mapping is set by these initializers alone.
    /// </summary>
    public static BabelSignal MultifunctionLeverFront = new BabelSignal("TEMPDOWN");
    public static BabelSignal MultifunctionLeverUp = new BabelSignal("TEMPUP");
    public static BabelSignal MultifunctionLeverButton = new BabelSignal("LIMBUTT");
    public static BabelSignal MultifunctionLeverRotUp = new BabelSignal("FRECORTA");
    public static BabelSignal MultifunctionLeverRotDown = new BabelSignal("FRELARGA");
    /// <summary>
    /// MultifunctionLeverRotButton holds the short text "ART". Being short does not make it
    /// special, since it is compared like any other Name.
    /// </summary>
    public static BabelSignal MultifunctionLeverRotButton = new BabelSignal("ART");

    // Gear selection
    public static BabelSignal GlobalRReducer = new BabelSignal("GLOBALR_");
    /// <summary>
    /// GlobalRReducer ("GLOBALR_") and GlobalR ("GLOBALR") differ only by the trailing underscore.
    /// That one character makes them distinct strings and therefore separate signals;
    /// GlobalDReducer and GlobalD work the same way.
    /// </summary>
    public static BabelSignal GlobalR = new BabelSignal("GLOBALR");
    public static BabelSignal GlobalN = new BabelSignal("GLOBALN");
    public static BabelSignal GlobalD = new BabelSignal("GLOBALD");
    public static BabelSignal GlobalDReducer = new BabelSignal("GLOBALD_");
    /// <summary>
    /// AutoManual holds "AUTOMAN"; ManualAuto further down holds "MANUAL", a different text, so the
    /// two are unrelated signals.
    /// </summary>
    public static BabelSignal AutoManual = new BabelSignal("AUTOMAN");

    public static BabelSignal MixerOn = new BabelSignal("MIXER_ON");

    public static BabelSignal Steer = new BabelSignal("STEER");
    public static BabelSignal RightWeightSensor = new BabelSignal("RWEIGHT");
    public static BabelSignal LeftWeightSensor = new BabelSignal("LWEIGHT");

    /// <summary>
    /// Swing holds "SWING", the same text as SwingPriority in a later group. They stay two objects:
    /// Swing == SwingPriority is false under reference equality, while their Name values are equal.
    /// </summary>
    public static BabelSignal Swing = new BabelSignal("SWING");
    public static BabelSignal Ignition = new BabelSignal("IGNITION");
    public static BabelSignal KillSwitch = new BabelSignal("CORTE");
    public static BabelSignal Kickstand = new BabelSignal("PATA");
    public static BabelSignal KickstandRight = new BabelSignal("PATA_R");
    /// <summary>
    /// FrontBrake ("FBRAKE") and RearBrake ("RBRAKE") are separate from Brake; none of the brake
    /// texts overlap exactly.
    /// </summary>
    public static BabelSignal FrontBrake = new BabelSignal("FBRAKE");
    public static BabelSignal RearBrake = new BabelSignal("RBRAKE");
    public static BabelSignal FullGearUp = new BabelSignal("GEARUP2");
    public static BabelSignal MiddleGearUp = new BabelSignal("GEARUP1");
    public static BabelSignal MiddleGearDown = new BabelSignal("GEARDW1");
    public static BabelSignal FullGearDown = new BabelSignal("GEARDW2");
    /// <summary>
    /// HBToque holds "TORQUE". The identifier is used as it stands and only the literal decides the
    /// Name.
    /// </summary>
    public static BabelSignal HBToque = new BabelSignal("TORQUE");

    // Bulldozer
    public static BabelSignal BladeControl = new BabelSignal("PALON");
    /// <summary>
    /// The bulldozer blade fields have one text per direction, for example UpBlade "PALUP" and
    /// DownBlade "PALDOWN", so each direction is its own signal.
    /// </summary>
    public static BabelSignal UpBlade = new BabelSignal("PALUP");
    public static BabelSignal DownBlade = new BabelSignal("PALDOWN");
    public static BabelSignal TurnLeftBladeToTheLeft = new BabelSignal("PALL1");
    public static BabelSignal TurnLeftBladeToTheRight = new BabelSignal("PALR1");
    public static BabelSignal FloatingMode = new BabelSignal("PALFLOT");
    /// <summary>
    /// TurnRightBladeToTheLeft ("PALL2") pairs with TurnLeftBladeToTheLeft ("PALL1") only through
    /// the trailing digit of the text.
    /// </summary>
    public static BabelSignal TurnRightBladeToTheLeft = new BabelSignal("PALL2");
    public static BabelSignal TurnRightBladeToTheRight = new BabelSignal("PALR2");

    // Snowplow and central cabin lever
    public static BabelSignal SaltControl = new BabelSignal("SALON");
    public static BabelSignal SnowplowEmergencyLights = new BabelSignal("WARLUZ");
    /// <summary>
    /// SnowplowRotaryLights holds "GIROF", while RotaryLights further down holds "GIROFAR". One
    /// text is a prefix of the other, but they are distinct strings.
    /// </summary>
    public static BabelSignal SnowplowRotaryLights = new BabelSignal("GIROF");
    public static BabelSignal SaltSpreaderLevel = new BabelSignal("SALCANT");

    //Loaders joysticks
    public static BabelSignal LeftTrack = new BabelSignal("ORUGAIZQ");
    /// <summary>
    /// LeftTrack and RightTrack hold "ORUGAIZQ" and "ORUGADCH". As elsewhere, a text search has to
    /// use these literals.
    /// </summary>
    public static BabelSignal RightTrack = new BabelSignal("ORUGADCH");
    public static BabelSignal LRetroPed = new BabelSignal("LRETROPED");
    public static BabelSignal RRetroPed = new BabelSignal("RRETROPED");
    public static BabelSignal ForwardGear = new BabelSignal("MARCHDEL");
    public static BabelSignal ReverseGear = new BabelSignal("MARCHATR");
    public static BabelSignal FrontWorkLights = new BabelSignal("LUZWORK");
    public static BabelSignal BackWorkLights = new BabelSignal("LUZWORK2");
    /// <summary>
    /// Claxon1, Claxon2 and Claxon3 are three instances with three texts, none equal to Claxon's
    /// "CLAXON".
    /// </summary>
    public static BabelSignal Claxon1 = new BabelSignal("CLAXON1");
    public static BabelSignal Claxon2 = new BabelSignal("CLAXON2");
    public static BabelSignal Claxon3 = new BabelSignal("CLAXON3");
    /// <summary>
    /// Retarder0 completes the RET series begun near the top of the class; GetAllSignals picks it
    /// up regardless of where it is declared.
    /// </summary>
    public static BabelSignal Retarder0 = new BabelSignal("RET0");
    /// <summary>
    /// Wiper holds "WIPER". Wiper0 through Wiper3 elsewhere all carry digit-suffixed texts, so none
    /// collides with it.
    /// </summary>
    public static BabelSignal Wiper = new BabelSignal("WIPER");
    public static BabelSignal BucketUp = new BabelSignal("LUP");
    public static BabelSignal BucketDown = new BabelSignal("LDOWN");
    /// <summary>
    /// SideshiftLeft and SideshiftRight hold "AUXJOYL" and "AUXJOYR", which differ from the
    /// AUXJOYLUP/AUXJOYRDW group below only by their suffixes.
    /// </summary>
    public static BabelSignal SideshiftLeft = new BabelSignal("AUXJOYL");
    public static BabelSignal SideshiftRight = new BabelSignal("AUXJOYR");
    public static BabelSignal LeftAuxJoyUp = new BabelSignal("AUXJOYLUP");
    public static BabelSignal LeftAuxJoyDown = new BabelSignal("AUXJOYLDW");
    public static BabelSignal RightAuxJoyUp = new BabelSignal("AUXJOYRUP");
    public static BabelSignal RightAuxJoyDown = new BabelSignal("AUXJOYRDW");

    // Backhoe
    public static BabelSignal BackhoeMode = new BabelSignal("MODO");
    /// <summary>
    /// The stabilizer texts spell out side and direction, for example "STAB_RIGHT_UP". Each of the
    /// four combinations is its own signal.
    /// </summary>
    public static BabelSignal StabilizerRightUp = new BabelSignal("STAB_RIGHT_UP");
    public static BabelSignal StabilizerRightDown = new BabelSignal("STAB_RIGHT_DOWN");
    public static BabelSignal StabilizerLeftUp = new BabelSignal("STAB_LEFT_UP");
    public static BabelSignal StabilizerLeftDown = new BabelSignal("STAB_LEFT_DOWN");

    // Loader
    public static BabelSignal RabbitMode = new BabelSignal("LIEBRE");
    /// <summary>
    /// HandAccelerator holds "ACELMAN"; HandAcceleratorLed further down holds
    /// "HANDACCELERATOR_LED", so the input and its lamp share no text.
    /// </summary>
    public static BabelSignal HandAccelerator = new BabelSignal("ACELMAN");
    public static BabelSignal BucketLocked = new BabelSignal("PALAON");

    // Tick-tack
    public static BabelSignal LeftStickX = new BabelSignal("JOYLX");
    /// <summary>
    /// The stick axes are one signal per axis: LeftStickX "JOYLX", LeftStickY "JOYLY", and likewise
    /// for the right stick.
    /// </summary>
    public static BabelSignal LeftStickY = new BabelSignal("JOYLY");
    public static BabelSignal RightStickX = new BabelSignal("JOYRX");
    public static BabelSignal RightStickY = new BabelSignal("JOYRY");
    public static BabelSignal LeftStickLeftButton = new BabelSignal("JLBUTL");
    public static BabelSignal LeftStickRightButton = new BabelSignal("JLBUTR");
    public static BabelSignal LeftStickBackButton = new BabelSignal("JLBUTB");

    // Dumper
    public static BabelSignal FloatingDump = new BabelSignal("LFLO");
    public static BabelSignal FixedDump = new BabelSignal("LSOST");
    /// <summary>
    /// LoadBrake holds "FCARGA", while LoadBrakeOutput later holds "LOADBRAKE_LED". Input and
    /// output are distinct signals with unrelated texts.
    /// </summary>
    public static BabelSignal LoadBrake = new BabelSignal("FCARGA");
    public static BabelSignal CruiseMode = new BabelSignal("CRUCERO");
    public static BabelSignal RetarderMode = new BabelSignal("RETAUT");
    /// <summary>
    /// SetOrSpeedDown ("SETDESCEL") and SpeedUp ("RESACCEL") are the only two speed-step texts in
    /// this group.
    /// </summary>
    public static BabelSignal SetOrSpeedDown = new BabelSignal("SETDESCEL");
    public static BabelSignal SpeedUp = new BabelSignal("RESACCEL");
    public static BabelSignal SpeedLimiterDisabler = new BabelSignal("ANULACION");

    // Excavator
    public static BabelSignal HeavyLoadMode = new BabelSignal("PESADA");
    /// <summary>
    /// EcoMode and HighPowerMode hold "POTENCIA1" and "POTENCIA2", so the digit alone tells the two
    /// Name values apart.
    /// </summary>
    public static BabelSignal EcoMode = new BabelSignal("POTENCIA1");
    public static BabelSignal HighPowerMode = new BabelSignal("POTENCIA2");
    public static BabelSignal BoomPriority = new BabelSignal("BOOM");
    /// <summary>
    /// Same text as Swing. A lookup that takes the first entry in GetAllSignals whose Name is
    /// "SWING" gets whichever of the two GetFields returns first, and that is not guaranteed to be
    /// Swing.
    /// </summary>
    public static BabelSignal SwingPriority = new BabelSignal("SWING");
    public static BabelSignal BlockAguilonMode = new BabelSignal("BLOQAGUI");
    public static BabelSignal IdleEngine = new BabelSignal("RALENTI");
    public static BabelSignal GrillsDry = new BabelSignal("SECADO");
    public static BabelSignal BlockSticks = new BabelSignal("PARADA");
    public static BabelSignal IsoSaeMode = new BabelSignal("ISOSAE");

    // Mixer
    public static BabelSignal JoyLPuls5 = new BabelSignal("JOYLPULSH5");
    /// <summary>
    /// The mixer joystick texts carry their own digits, for example "JOYLRUEDAH6" and
    /// "JOYLRUEDAH1". Each is a separate signal even though the identifiers look alike.
    /// </summary>
    public static BabelSignal JoyLWheel6 = new BabelSignal("JOYLRUEDAH6");
    public static BabelSignal JoyLWheel1 = new BabelSignal("JOYLRUEDAH1");
    public static BabelSignal JoyRWheel6 = new BabelSignal("JOYRRUEDAH6");
    public static BabelSignal BlockInput = new BabelSignal("BLOCKINPUT");
    public static BabelSignal BlockSwing = new BabelSignal("BLOCKSWING");
    public static BabelSignal CabinRot = new BabelSignal("CABINROT");
    public static BabelSignal JoyRPulsH9 = new BabelSignal("JOYRPULSH9");
    public static BabelSignal JoyRPulsH10 = new BabelSignal("JOYRPULSH10");

    //Load Center B8R
    public static BabelSignal CruiseRetarderMode = new BabelSignal("CRUCERORETAUT");
    /// <summary>
    /// EmergEngineStop ("EMERGENGINESTOP") and EmergencyBrake ("EMERGENCYBRAKE") are independent
    /// signals; nothing here links one to the other.
    /// </summary>
    public static BabelSignal EmergEngineStop = new BabelSignal("EMERGENGINESTOP");
    public static BabelSignal EmergencyBrake = new BabelSignal("EMERGENCYBRAKE");
    public static BabelSignal FrontBrakesOn = new BabelSignal("FRONT_BRAKES_ON");
    public static BabelSignal LockedThrottle = new BabelSignal("LOCKED_THROTTLE");
    /// <summary>
    /// ProgressiveGearUp and ProgressiveGearDown are separate from GearUp/GearDown near the top,
    /// since their texts differ.
    /// </summary>
    public static BabelSignal ProgressiveGearUp = new BabelSignal("PROGRESSIVEGEARUP");
    public static BabelSignal ProgressiveGearDown = new BabelSignal("PROGRESSIVEGEARDOWN");
    public static BabelSignal PreselectedGear = new BabelSignal("PRESELECTED_GEAR");

    // Extra panel
    public static BabelSignal LockedThrottleLed = new BabelSignal("LOCKED_THROTTLE_LED");
    /// <summary>
    /// LockedThrottleLed2 holds "LOCKED_THROTTLE_LED2", separate from both LockedThrottleLed and
    /// the LockedThrottle input, which share only a prefix.
    /// </summary>
    public static BabelSignal LockedThrottleLed2 = new BabelSignal("LOCKED_THROTTLE_LED2");
    public static BabelSignal AutoRetarderModeLed = new BabelSignal("AUTO_RETARDER_LED");
    public static BabelSignal AutoRetarderModeLed2 = new BabelSignal("AUTO_RETARDER_LED2");
    /// <summary>
    /// Key1On ("KEY1_ON") and Key1On1 ("KEY1_ON1") differ from Key1 ("KEY1"); extending a text
    /// makes a new, unrelated signal.
    /// </summary>
    public static BabelSignal Key1On = new BabelSignal("KEY1_ON");
    public static BabelSignal Key1On1 = new BabelSignal("KEY1_ON1");
    public static BabelSignal DumpStatus = new BabelSignal("DUMP_STATUS");
    public static BabelSignal RCamera = new BabelSignal("RCAMERA");
    public static BabelSignal ARCSpeed = new BabelSignal("ARC_SPEED");
    /// <summary>
    /// AutoRetarderStatus holds "RETAUT_STATUS", related to RetarderMode's "RETAUT" in text only.
    /// </summary>
    public static BabelSignal AutoRetarderStatus = new BabelSignal("RETAUT_STATUS");
    public static BabelSignal BrakeMec = new BabelSignal("BRAKE_MEC");
    public static BabelSignal EngineBrake = new BabelSignal("ENGINE_BRAKE");

    /// <summary>
    /// FrontWheelsLean holds "FRONT_WHEELS_LEAN", and FrontWheelsLeanLeft and FrontWheelsLeanRight
    /// below extend it. All three are separate instances.
    /// </summary>
    public static BabelSignal FrontWheelsLean = new BabelSignal("FRONT_WHEELS_LEAN");
    public static BabelSignal CircleRotation = new BabelSignal("CIRCLE_ROTATION");
    public static BabelSignal DrawbarShift = new BabelSignal("DRAWBAR_SHIFT");
    public static BabelSignal MoldboardTip = new BabelSignal("MOLDBOARD_TIP");
    public static BabelSignal CabinAutoCenter = new BabelSignal("CABIN_AUTO_CENTER");

    //Motograder Joystick
    public static BabelSignal FrontWheelsLeanLeft = new BabelSignal("FRONT_WHEELS_LEAN_LEFT");
    public static BabelSignal FrontWheelsLeanRight = new BabelSignal("FRONT_WHEELS_LEAN_RIGHT");

    //Bulldozer Joystick
    public static BabelSignal RipperLiftUp = new BabelSignal("RIPPER_LIFT_UP");
    public static BabelSignal RipperLiftDown = new BabelSignal("RIPPER_LIFT_DOWN");
    /// <summary>
    /// The *Output fields, for example RipperLiftOutput "RIPPER_LIFT_OUTPUT", are distinct from
    /// their inputs. Nothing in the class marks a signal as input or output apart from its text.
    /// </summary>
    public static BabelSignal RipperLiftOutput = new BabelSignal("RIPPER_LIFT_OUTPUT");
    public static BabelSignal BladeLift = new BabelSignal("BLADE_LIFT");
    public static BabelSignal BladeLiftOutput = new BabelSignal("BLADE_LIFT_OUTPUT");
    public static BabelSignal BladeTilt = new BabelSignal("BLADE_TILT");
    public static BabelSignal BladeTiltOutput = new BabelSignal("BLADE_TILT_OUTPUT");
    public static BabelSignal BladeRotation = new BabelSignal("BLADE_ROTATION");
    /// <summary>
    /// BladeRotLeft and BladeRotRight ("BLADE_ROT_LEFT", "BLADE_ROT_RIGHT") sit beside
    /// BladeRotation, and each is listed separately.
    /// </summary>
    public static BabelSignal BladeRotLeft = new BabelSignal("BLADE_ROT_LEFT");
    public static BabelSignal BladeRotRight = new BabelSignal("BLADE_ROT_RIGHT");
    public static BabelSignal BladeRotationOutput = new BabelSignal("BLADE_ROTATION_OUTPUT");

    //Camera Selector
    public static BabelSignal FrontCamera = new BabelSignal("FRONT_CAMERA");

    /// <summary>
    /// BladeCentral, BladeFront and BladeBack follow FrontCamera; each holds its own upper-case
    /// text.
    /// </summary>
    public static BabelSignal BladeCentral = new BabelSignal("BLADE_CENTRAL");
    public static BabelSignal BladeFront = new BabelSignal("BLADE_FRONT");
    public static BabelSignal BladeBack = new BabelSignal("BLADE_BACK");
    public static BabelSignal HookCamera = new BabelSignal("HOOK_CAMERA");

    // Scarificator
    public static BabelSignal Puncture = new BabelSignal("PUNCTURE_BREAK");
    /// <summary>
    /// LeftTireBlast holds "LEFT_TIRE_BLAST_BREAK". Like Puncture, its text ends in "_BREAK", as
    /// the dumper failure texts further down also do.
    /// </summary>
    public static BabelSignal LeftTireBlast = new BabelSignal("LEFT_TIRE_BLAST_BREAK");

    // Outdoor truck
    public static BabelSignal Transmission1 = new BabelSignal("TRANSMOD1");
    /// <summary>
    /// Transmission1 and Transmission2 hold "TRANSMOD1" and "TRANSMOD2", while Transmission further
    /// down holds "TRANSMISSION", so none of the three share a Name.
    /// </summary>
    public static BabelSignal Transmission2 = new BabelSignal("TRANSMOD2");
    public static BabelSignal LowGas = new BabelSignal("LOWGAS");
    public static BabelSignal WaBrake = new BabelSignal("WABRAKE");

    // Forklift
    public static BabelSignal ForkLift = new BabelSignal("HORQVER");
    /// <summary>
    /// ForkLift, ForkTilt and ForkSideShift hold "HORQVER", "HORQINC" and "HORQLAT". The
    /// Retractable* fields below add a trailing "2" to each.
    /// </summary>
    public static BabelSignal ForkTilt = new BabelSignal("HORQINC");
    public static BabelSignal ForkSideShift = new BabelSignal("HORQLAT");
    public static BabelSignal ForkOpenClose = new BabelSignal("FORKOPENCLOSE"); //Button RB
    public static BabelSignal ForkOpenClose2 = new BabelSignal("FORKOPENCLOSE2"); // Buttom LB
    public static BabelSignal AccesorieControl1 = new BabelSignal("HORQEXT"); //Button B
    /// <summary>
    /// RetractableForkLift ("HORQVER2") is separate from ForkLift; likewise
    /// RetractableForkForwardShift ("HORQEXT2") is separate from AccesorieControl1 ("HORQEXT").
    /// </summary>
    public static BabelSignal RetractableForkLift = new BabelSignal("HORQVER2");
    public static BabelSignal RetractableForkTilt = new BabelSignal("HORQINC2");
    public static BabelSignal RetractableForkSideShift = new BabelSignal("HORQLAT2");
    public static BabelSignal RetractableForkForwardShift = new BabelSignal("HORQEXT2");

    public static BabelSignal RotaryLights = new BabelSignal("GIROFAR");
    /// <summary>
    /// Gear_R1 ("MARCHATR1") and Gear_D1 ("MARCHDEL1") extend ReverseGear's "MARCHATR" and
    /// ForwardGear's "MARCHDEL" with digits, giving new signals.
    /// </summary>
    public static BabelSignal Gear_R1 = new BabelSignal("MARCHATR1");
    public static BabelSignal Gear_D1 = new BabelSignal("MARCHDEL1");
    public static BabelSignal Gear_D2 = new BabelSignal("MARCHDEL2");
    public static BabelSignal Gear_R2 = new BabelSignal("MARCHATR2");
    public static BabelSignal LiftLights = new BabelSignal("LUZWTRAS");
    /// <summary>
    /// InchingPedal and DeadManPedal hold "INCH" and "DEAD"; DeadManLed later holds "DEADMAN_LED",
    /// which is a different text.
    /// </summary>
    public static BabelSignal InchingPedal = new BabelSignal("INCH");
    public static BabelSignal DeadManPedal = new BabelSignal("DEAD");
    public static BabelSignal WheelMode180 = new BabelSignal("MODO180");
    public static BabelSignal Seta = new BabelSignal("SETA");
    public static BabelSignal JoystcikRightCentralButton = new BabelSignal("JOYRBUTC");
    public static BabelSignal JoystcikRightLeftButton = new BabelSignal("JOYRBUTL");
    public static BabelSignal JoystcikRight_RollF = new BabelSignal("JOYRROLLF");
    public static BabelSignal JoystcikRight_RollL = new BabelSignal("JOYRROLLL");
    /// <summary>
    /// SwitchSteeringWheel and LatSteeringWheel hold "SWT_STEERWH" and "LAT_STEERWH", which share a
    /// suffix but are separate Name values.
    /// </summary>
    public static BabelSignal SwitchSteeringWheel = new BabelSignal("SWT_STEERWH");
    public static BabelSignal LatSteeringWheel = new BabelSignal("LAT_STEERWH");

    // Lab
    public static BabelSignal PoliceSiren = new BabelSignal("SIRENA");
    /// <summary>
    /// The lab fields mostly hold texts close to their identifiers, for example LuzTras "LUZTRAS",
    /// but Name still comes only from the literal.
    /// </summary>
    public static BabelSignal ActivMan = new BabelSignal("ACTIVMAN");
    public static BabelSignal LuzTras = new BabelSignal("LUZTRAS");
    public static BabelSignal LuzDel = new BabelSignal("LUZDEL");
    public static BabelSignal LuzFront = new BabelSignal("LUZFRONT");
    public static BabelSignal Arranque = new BabelSignal("ARRANQUE");
    public static BabelSignal LuzTag = new BabelSignal("LUZTAG");
    public static BabelSignal LuzS1 = new BabelSignal("LUZS1");
    public static BabelSignal LuzS2 = new BabelSignal("LUZS2");
    public static BabelSignal LuzS3 = new BabelSignal("LUZS3");
    public static BabelSignal Bateria = new BabelSignal("BATERIA");
    /// <summary>
    /// Key holds "KEY", shorter than Key1's "KEY1" and Key1On's "KEY1_ON". The three Name strings
    /// are all different.
    /// </summary>
    public static BabelSignal Key = new BabelSignal("KEY");
    public static BabelSignal DibuX1 = new BabelSignal("DIBUX1");
    public static BabelSignal DibuX2 = new BabelSignal("DIBUX2");

    public static BabelSignal MirrorHeating = new BabelSignal("MIRROR_HEATING");
    public static BabelSignal WindshieldHeating = new BabelSignal("WINDSHIELD_HEATING");
    public static BabelSignal AuxHeating = new BabelSignal("AUX_HEATING");
    /// <summary>
    /// DifLong, DifDel and DifTras ("DIFLONG", "DIFDEL", "DIFTRAS") each have a lamp counterpart
    /// further down with an "LED_" prefix.
    /// </summary>
    public static BabelSignal DifLong = new BabelSignal("DIFLONG");
    public static BabelSignal DifDel = new BabelSignal("DIFDEL");
    public static BabelSignal DifTras = new BabelSignal("DIFTRAS");
    public static BabelSignal AbsInput = new BabelSignal("ABS_INPUT");
    public static BabelSignal InflationRoad = new BabelSignal("INF_ROAD");
    public static BabelSignal InflationTrail = new BabelSignal("INF_TRAIL");
    public static BabelSignal InflationSand = new BabelSignal("INF_SAND");
    /// <summary>
    /// The Inflation* texts all start with "INF_"; the LED_ group below reuses several of them with
    /// a prefix.
    /// </summary>
    public static BabelSignal InflationCritic = new BabelSignal("INF_CRITIC");
    public static BabelSignal InflationOn = new BabelSignal("INF_ON");
    public static BabelSignal InflationLoad = new BabelSignal("INF_LOAD");
    public static BabelSignal InflationStandBy = new BabelSignal("INF_STANDBY");
    public static BabelSignal InflationBurst = new BabelSignal("INF_BURST");
    public static BabelSignal InflationSpeed = new BabelSignal("INF_SPEED");

    //Luces Inflador
    public static BabelSignal LedInflationRoad = new BabelSignal("LED_INF_ROAD");
    /// <summary>
    /// Each Led* field here has an Inflation* partner whose text is the same without the "LED_"
    /// prefix, for example "INF_ROAD" and "LED_INF_ROAD". The pairing exists only in the texts;
    /// nothing in the class connects them.
    /// </summary>
    public static BabelSignal LedInflationTrail = new BabelSignal("LED_INF_TRAIL");
    public static BabelSignal LedInflationSand = new BabelSignal("LED_INF_SAND");
    public static BabelSignal LedInflationCritic = new BabelSignal("LED_INF_CRITIC");
    public static BabelSignal LedInflationLoad = new BabelSignal("LED_INF_LOAD");
    public static BabelSignal LedInflationStandBy = new BabelSignal("LED_INF_STANDBY");

    //Wipers0
    public static BabelSignal Wiper0 = new BabelSignal("WIPER0");

    // Simulation Lab 06
    public static BabelSignal GearR = new BabelSignal("GEARR");
    /// <summary>
    /// GearR, Gear1 to Gear4, GearN and GearD are one signal per position, with "GEARR", "GEAR1"
    /// and so on, all distinct from Gear's "GEAR".
    /// </summary>
    public static BabelSignal Gear1 = new BabelSignal("GEAR1");
    public static BabelSignal Gear2 = new BabelSignal("GEAR2");
    public static BabelSignal Gear3 = new BabelSignal("GEAR3");
    public static BabelSignal Gear4 = new BabelSignal("GEAR4");
    public static BabelSignal GearN = new BabelSignal("GEARN");
    /// <summary>
    /// GearD ("GEARD"), GlobalD ("GLOBALD") and Drive ("DRIVE") are three unrelated signals, even
    /// though their identifiers read alike.
    /// </summary>
    public static BabelSignal GearD = new BabelSignal("GEARD");
    public static BabelSignal GearHw = new BabelSignal("GEARHW");
    public static BabelSignal Calefa = new BabelSignal("CALEFA");
    public static BabelSignal MotorOn = new BabelSignal("MOTORON");
    public static BabelSignal LucesFront = new BabelSignal("LUCESFRONT");
    public static BabelSignal Baton = new BabelSignal("BATON");
    public static BabelSignal Timon = new BabelSignal("TIMON");
    public static BabelSignal Remolq = new BabelSignal("REMOLQ");
    /// <summary>
    /// TransferBoxHigh and TransferBoxLow are separate from Transfer ("TRANSFER"), because their
    /// texts carry the "_HIGH" and "_LOW" suffixes.
    /// </summary>
    public static BabelSignal TransferBoxHigh = new BabelSignal("TRANSFERBOX_HIGH");
    public static BabelSignal TransferBoxLow = new BabelSignal("TRANSFERBOX_LOW");
    public static BabelSignal LuzRet = new BabelSignal("LUZRET");
    public static BabelSignal BlackSwi = new BabelSignal("BLACKSWI");
    public static BabelSignal DashBut = new BabelSignal("DASHBUT");
    public static BabelSignal SteerL = new BabelSignal("STEERL");
    public static BabelSignal SteerR = new BabelSignal("STEERR");
    public static BabelSignal BrakeOn = new BabelSignal("BRAKEON");
    public static BabelSignal JoyUp = new BabelSignal("JOYUP");
    public static BabelSignal JoyDown = new BabelSignal("JOYDOWN");
    public static BabelSignal JoyRigth = new BabelSignal("JOYRIGTH");
    public static BabelSignal JoyLeft = new BabelSignal("JOYLEFT");
    public static BabelSignal AdjSpot = new BabelSignal("ADJSPOT");
    public static BabelSignal WheelSwi = new BabelSignal("WHEELSWI");
    public static BabelSignal ManiUp = new BabelSignal("MANIUP");
    public static BabelSignal ManiDown = new BabelSignal("MANIDOWN");
    /// <summary>
    /// BattleOn/BattleOff and PowerOn/PowerOff use two signals per switch rather than one signal
    /// with a value, so each state has its own Name.
    /// </summary>
    public static BabelSignal BattleOn = new BabelSignal("BATTLEON");
    public static BabelSignal BattleOff = new BabelSignal("BATTLEOFF");
    public static BabelSignal PowerOn = new BabelSignal("POWERON");
    public static BabelSignal PowerOff = new BabelSignal("POWEROFF");
    public static BabelSignal RollSteerL = new BabelSignal("ROLLSTEERL");
    public static BabelSignal RollSteerR = new BabelSignal("ROLLSTEERR");
    /// <summary>
    /// The ROLL* texts, for example "ROLLFLOAT" and "ROLLRAISE", form one group of separate
    /// signals. Identifiers are used as they stand.
    /// </summary>
    public static BabelSignal RollFloat = new BabelSignal("ROLLFLOAT");
    public static BabelSignal RoolRaise = new BabelSignal("ROLLRAISE");
    public static BabelSignal RollLower = new BabelSignal("ROLLLOWER");
    public static BabelSignal RoolBrakeOn = new BabelSignal("ROLLBRAKEON");
    public static BabelSignal RoolBrakeOff = new BabelSignal("ROLLBRAKEOFF");
    public static BabelSignal FRemolq = new BabelSignal("FREMOLQ");
    /// <summary>
    /// The camera texts here start with "CAM_", unlike FrontCamera and HookCamera, whose texts end
    /// in "_CAMERA".
    /// </summary>
    public static BabelSignal CamSide1 = new BabelSignal("CAM_SIDE1");
    public static BabelSignal CamSide2 = new BabelSignal("CAM_SIDE2");
    public static BabelSignal CamOverHead = new BabelSignal("CAM_OVERHEAD");
    public static BabelSignal CamDriver = new BabelSignal("CAM_DRIVER");
    public static BabelSignal AirLever1 = new BabelSignal("AIR_LEVER_1");
    public static BabelSignal AirLever2 = new BabelSignal("AIR_LEVER_2");
    public static BabelSignal AirLever3 = new BabelSignal("AIR_LEVER_3");
    public static BabelSignal AirLever4 = new BabelSignal("AIR_LEVER_4");
    public static BabelSignal AirSwitch = new BabelSignal("AIR_SWITCH");
    /// <summary>
    /// FanSpeed0 and FanSpeed1 hold "FAN_SPEED_0" and "FAN_SPEED_1", one signal per step.
    /// </summary>
    public static BabelSignal FanSpeed0 = new BabelSignal("FAN_SPEED_0");
    public static BabelSignal FanSpeed1 = new BabelSignal("FAN_SPEED_1");
    /// <summary>
    /// ManualAuto holds "MANUAL"; AutoManual near the top holds "AUTOMAN", a different Name.
    /// </summary>
    public static BabelSignal ManualAuto = new BabelSignal("MANUAL");
    public static BabelSignal Reverse = new BabelSignal("REVERSE");
    public static BabelSignal Neutral = new BabelSignal("NEUTRAL");
    public static BabelSignal Drive = new BabelSignal("DRIVE");
    public static BabelSignal GearDecrease = new BabelSignal("GEAR_DECREASE");
    public static BabelSignal GearIncrease = new BabelSignal("GEAR_INCREASE");

    // Driving school
    public static BabelSignal ClutchVibration = new BabelSignal("CLUTCH_F");
    /// <summary>
    /// The vibration fields hold "_F"-suffixed texts, for example ClutchVibration "CLUTCH_F",
    /// distinct from Clutch's "CLUTCH".
    /// </summary>
    public static BabelSignal WheelVibration = new BabelSignal("WHEEL_F");
    public static BabelSignal GearVibration = new BabelSignal("GEAR_F");
    public static BabelSignal BrakeVibration = new BabelSignal("BRAKE_F");
    /// <summary>
    /// RPMVibration holds "RPM", while RpmNorm below holds "RPM_NORM"; the two share only a prefix.
    /// </summary>
    public static BabelSignal RPMVibration = new BabelSignal("RPM");

    // Machine consto forklift
    public static BabelSignal GearLock = new BabelSignal("GLOCKV");

    //Machine consto to C4wd
    public static BabelSignal RpmNorm = new BabelSignal("RPM_NORM");
    /// <summary>
    /// MotorRotation and MotorRotation2 hold mixed-case text, unlike their neighbours. The
    /// constructor applies no conversion, so Name keeps that casing, whereas a signal built with
    /// CreateSignal from the same text goes through StringUtils.ToBabelSignalString and may come
    /// out different.
    /// </summary>
    public static BabelSignal MotorRotation = new BabelSignal("MotorRotation");
    public static BabelSignal MotorRotation2 = new BabelSignal("MotorRotation2");
    public static BabelSignal EngineOn = new BabelSignal("ENGINEON");
    public static BabelSignal IsBus = new BabelSignal("IS_BUS");
    /// <summary>
    /// Respawned holds "RESPAWNED". Like every field, it is created once during type initialization
    /// and shared by all code that reads it.
    /// </summary>
    public static BabelSignal Respawned = new BabelSignal("RESPAWNED");

    // Machine consto to B90R
    public static BabelSignal BrakeOilTemp = new BabelSignal("BRAKE_OIL_TEMP");
    /// <summary>
    /// BrakeOilTemp and BrakeOilTempNorm are two signals; the "_NORM" suffix makes a separate Name.
    /// </summary>
    public static BabelSignal BrakeOilTempNorm = new BabelSignal("BRAKE_OIL_TEMP_NORM");

    // Machine consto backhoe and loader
    public static BabelSignal TargetLoad = new BabelSignal("TARGET_LOAD");
    public static BabelSignal CargoFillRate = new BabelSignal("CARGO_FILL_RATE");
    public static BabelSignal Pitching = new BabelSignal("PITCHING");
    public static BabelSignal Rolling = new BabelSignal("ROLLING");
    public static BabelSignal BucketHorizAngle = new BabelSignal("BUCKET_HORIZ_ANGLE");
    /// <summary>
    /// BenchmarkSet holds "BENCHMARK_SET" and is an ordinary entry like the rest; nothing in the
    /// class orders these fields or gives one priority.
    /// </summary>
    public static BabelSignal BenchmarkSet = new BabelSignal("BENCHMARK_SET");
    public static BabelSignal BucketPositionDif = new BabelSignal("BUCKET_POSITION_DIF");
    public static BabelSignal BucketDistanceDif = new BabelSignal("BUCKET_DISTANCE_DIF");
    public static BabelSignal KickOutBoom = new BabelSignal("KICKOUT_BOOM");
    /// <summary>
    /// Each kick-out signal comes in four variants, plain, SAVE, TOP and BOTTOM, for example
    /// "KICKOUT_BOOM_SAVE", and each variant is its own instance.
    /// </summary>
    public static BabelSignal KickOutBoomSave = new BabelSignal("KICKOUT_BOOM_SAVE");
    public static BabelSignal KickOutBoomTop = new BabelSignal("KICKOUT_BOOM_TOP");
    public static BabelSignal KickOutBoomBottom = new BabelSignal("KICKOUT_BOOM_BOTTOM");
    public static BabelSignal KickOutBucket = new BabelSignal("KICKOUT_BUCKET");
    public static BabelSignal KickOutBucketSave = new BabelSignal("KICKOUT_BUCKET_SAVE");
    public static BabelSignal KickOutBucketTop = new BabelSignal("KICKOUT_BUCKET_TOP");
    public static BabelSignal KickOutBucketBottom = new BabelSignal("KICKOUT_BUCKET_BOTTOM");

    //Machine Console
    public static BabelSignal HydraulicLock = new BabelSignal("HYDRAULIC_LOCK");

    // Led machine consto B8R
    public static BabelSignal InputsBlockedLed = new BabelSignal("INPUTS_BLOCKED_LED");
    /// <summary>
    /// NewTruck/NewTruck1 and EndTruck/EndTruck1 follow the same "1"-suffix pattern as earlier
    /// pairs, giving four distinct Name values.
    /// </summary>
    public static BabelSignal NewTruck = new BabelSignal("NEW_TRUCK");
    public static BabelSignal NewTruck1 = new BabelSignal("NEW_TRUCK1");
    public static BabelSignal EndTruck = new BabelSignal("END_TRUCK");
    public static BabelSignal EndTruck1 = new BabelSignal("END_TRUCK1");

    // Led machine consto B90R
    public static BabelSignal LedPot = new BabelSignal("LED_POT");
    /// <summary>
    /// Every field in this lamp group holds a text starting with "LED_", which keeps it apart from
    /// input texts such as "ABS" versus "LED_ABS".
    /// </summary>
    public static BabelSignal LedAlarm = new BabelSignal("LED_ALARM");
    public static BabelSignal LedAveria = new BabelSignal("LED_AVERIA");
    public static BabelSignal LedPos = new BabelSignal("LED_POS");
    public static BabelSignal LedLarga = new BabelSignal("LED_LARGA");
    public static BabelSignal LedWarn1 = new BabelSignal("LED_WARN1");
    public static BabelSignal LedWarn2 = new BabelSignal("LED_WARN2");
    public static BabelSignal LedBat = new BabelSignal("LED_BAT");
    public static BabelSignal LedBlink = new BabelSignal("LED_BLINK");
    public static BabelSignal LedSolen = new BabelSignal("LED_SOLEN");
    public static BabelSignal LedGasol = new BabelSignal("LED_GASOL");
    public static BabelSignal LedEmbud = new BabelSignal("LED_EMBUD");
    public static BabelSignal LedFlech = new BabelSignal("LED_FLECH");
    public static BabelSignal LedIndup = new BabelSignal("LED_INDUP");
    public static BabelSignal LedInddw = new BabelSignal("LED_INDDW");
    public static BabelSignal LedAbs = new BabelSignal("LED_ABS");
    /// <summary>
    /// LedAbsDw ("LED_ABSDW") and LedAirDw ("LED_AIRDW") extend LedAbs and LedAir. Each is listed
    /// separately by GetAllSignals.
    /// </summary>
    public static BabelSignal LedAbsDw = new BabelSignal("LED_ABSDW");
    public static BabelSignal LedAir = new BabelSignal("LED_AIR");
    public static BabelSignal LedAirDw = new BabelSignal("LED_AIRDW");
    public static BabelSignal LedPark = new BabelSignal("LED_PARK");
    public static BabelSignal LedOil = new BabelSignal("LED_OIL");
    public static BabelSignal LedTemp = new BabelSignal("LED_TEMP");
    public static BabelSignal LedGear = new BabelSignal("LED_GEAR");
    public static BabelSignal LedGearTemp = new BabelSignal("LED_GEARTEMP");
    public static BabelSignal LedAps = new BabelSignal("LED_APS");
    public static BabelSignal LedEngyell = new BabelSignal("LED_ENGYELL");
    public static BabelSignal LedEngred = new BabelSignal("LED_ENGRED");
    public static BabelSignal LedTortu = new BabelSignal("LED_TORTU");
    public static BabelSignal LedDifDel = new BabelSignal("LED_DIFDEL");
    public static BabelSignal LedDifLong = new BabelSignal("LED_DIFLONG");
    public static BabelSignal LedDifTras = new BabelSignal("LED_DIFTRAS");
    public static BabelSignal LedN = new BabelSignal("LED_N");
    public static BabelSignal LedAdjSpot = new BabelSignal("LED_ADJSPOT");
    public static BabelSignal LedOverHeat = new BabelSignal("LED_OVERHEAT");
    public static BabelSignal LedStatus = new BabelSignal("LED_STATUS");
    public static BabelSignal LedPowerOn = new BabelSignal("LED_POWERON");
    public static BabelSignal LedAvaible = new BabelSignal("LED_AVAIBLE");

    // Meters machine consto B8R
    public static BabelSignal GearSw = new BabelSignal("GEARSW");
    /// <summary>
    /// Speed and Speed2 hold "SPEED" and "SPEED2"; TargetSpeedOutput further down holds
    /// "TARGET_SPEED", which differs again.
    /// </summary>
    public static BabelSignal Speed = new BabelSignal("SPEED");
    public static BabelSignal Speed2 = new BabelSignal("SPEED2");
    public static BabelSignal MotorOilTem = new BabelSignal("MOTOR_OIL_TEMP");
    public static BabelSignal Odometer = new BabelSignal("ODOMETER");
    /// <summary>
    /// FillRate and FillRate1 hold "FILL_RATE" and "FILL_RATE1", which are separate from
    /// CargoFillRate's "CARGO_FILL_RATE".
    /// </summary>
    public static BabelSignal FillRate = new BabelSignal("FILL_RATE");
    public static BabelSignal FillRate1 = new BabelSignal("FILL_RATE1");

    // Meters machine consto B90R
    public static BabelSignal EngineTemperature = new BabelSignal("ENGINE_TEMP");
    /// <summary>
    /// EngineTemperature holds "ENGINE_TEMP"; EngineTemperatureNorm and EngineTemperatureNorm1
    /// below append "_NORM" and "_NORM1".
    /// </summary>
    public static BabelSignal AirPressure = new BabelSignal("AIR_PRESSURE");
    public static BabelSignal BatteryFailure = new BabelSignal("BATTERY_FAILURE");
    public static BabelSignal MotorOilPressure = new BabelSignal("OIL_PRESSURE");
    public static BabelSignal BlinkerLights = new BabelSignal("BLINKER_LIGHTS");
    public static BabelSignal AirFilter = new BabelSignal("AIR_FILTER");
    public static BabelSignal DistanceTraveled = new BabelSignal("DISTANCE_TRAVELED");
    public static BabelSignal TimeTravel = new BabelSignal("TIME_TRAVEL");

    // Dumper meters
    public static BabelSignal BatteryEnabledOutput = new BabelSignal("BATTERY_ENABLED");
    /// <summary>
    /// The *EnabledOutput identifiers drop "Output" in their texts, for example KeyEnabledOutput
    /// "KEY_ENABLED".
    /// </summary>
    public static BabelSignal KeyEnabledOutput = new BabelSignal("KEY_ENABLED");
    public static BabelSignal IndicatorsEnabledOutput = new BabelSignal("INDICATORS_ENABLED");
    public static BabelSignal LedKeyActive = new BabelSignal("LED_KEY_ACTIVE");
    public static BabelSignal AbsEnabled = new BabelSignal("ABS_ENABLED");
    public static BabelSignal Blackout = new BabelSignal("BLACKOUT");

    // Forklift
    public static BabelSignal BeltLed = new BabelSignal("BELT_LED");
    /// <summary>
    /// This lamp group uses a "_LED" suffix, for example "BELT_LED", rather than the "LED_" prefix
    /// of the earlier group, so both spellings occur in this class.
    /// </summary>
    public static BabelSignal FWorkLightsLed = new BabelSignal("FWORK_LED");
    public static BabelSignal RWorkLightsLed = new BabelSignal("RWORK_LED");
    public static BabelSignal RabbitLed = new BabelSignal("RABBIT_LED");
    public static BabelSignal ManualGearLed = new BabelSignal("MGEAR_LED");
    public static BabelSignal ManualGearLed2 = new BabelSignal("MGEAR_LED2");
    public static BabelSignal AutomaticModeLed = new BabelSignal("AUTOMODE_LED");
    public static BabelSignal AutomaticModeLed2 = new BabelSignal("AUTOMODE_LED2");
    public static BabelSignal AutomaticModeLed3 = new BabelSignal("AUTOMODE_LED3");
    public static BabelSignal HighCoolingTempLed = new BabelSignal("HIGHCOOLING_LED");
    public static BabelSignal HighEngineOilTempLed = new BabelSignal("HIGHENGOIL_LED");
    public static BabelSignal LowEngineOilPressureLed = new BabelSignal("LOWENGOILPRESS_LED");
    public static BabelSignal SwingBlockedLed = new BabelSignal("SWINGBLOCKED_LED");
    public static BabelSignal HandAcceleratorLed = new BabelSignal("HANDACCELERATOR_LED");
    public static BabelSignal LoadPercent = new BabelSignal("LOAD_PERCENT");
    public static BabelSignal XEGear = new BabelSignal("XE_GEAR");
    public static BabelSignal IsUnloadingPosition = new BabelSignal("UNLOADING_POS");
    public static BabelSignal IsUnloadingPosition1 = new BabelSignal("UNLOADING_POS1");
    public static BabelSignal CurrentSteer = new BabelSignal("STEER_POS_ACT");
    public static BabelSignal SessionInfo = new BabelSignal("SESSION_INFO");
    /// <summary>
    /// CurrentDaytimeHour holds "DATETIME_HOUR", and CurrentDaytimeHour1 adds a "1".
    /// </summary>
    public static BabelSignal CurrentDaytimeHour = new BabelSignal("DATETIME_HOUR");
    public static BabelSignal CurrentDaytimeHour1 = new BabelSignal("DATETIME_HOUR1");
    public static BabelSignal CurrentDegrees = new BabelSignal("TEMPERATURE_DEGREES");

    // Excavator
    public static BabelSignal x4Enabled = new BabelSignal("X4_ENABLED");
    /// <summary>
    /// DiffLockEnabled holds "DIFFLOCK_ENABLED", unrelated to DifferentialLock's "TRAC" near the
    /// top.
    /// </summary>
    public static BabelSignal DiffLockEnabled = new BabelSignal("DIFFLOCK_ENABLED");
    public static BabelSignal AsrEnabled = new BabelSignal("ASR_ENABLED");
    public static BabelSignal EspEnabled = new BabelSignal("ESP_ENABLED");
    public static BabelSignal Transmission = new BabelSignal("TRANSMISSION");
    public static BabelSignal ForkliftOutput = new BabelSignal("FORKLIFT_HEIGHT");
    public static BabelSignal MassLoaded = new BabelSignal("MASS_LOADED");
    /// <summary>
    /// MassLoaded1 repeats MassLoaded's text with a trailing "1", making a separate signal.
    /// </summary>
    public static BabelSignal MassLoaded1 = new BabelSignal("MASS_LOADED1");

    public static BabelSignal DeadManLed = new BabelSignal("DEADMAN_LED");
    public static BabelSignal BrokendownLed = new BabelSignal("BROKEN_LED");
    public static BabelSignal EmptyBatteryLed = new BabelSignal("EMPTYBATT_LED");
    public static BabelSignal BatteryOverheatingLed = new BabelSignal("OVERHEATBATT_LED");
    public static BabelSignal CollisionLed = new BabelSignal("COLLISION_LED");
    public static BabelSignal BatteryLevelOutput = new BabelSignal("BATT_LEVEL");
    public static BabelSignal MotionWheelAngle = new BabelSignal("MWHEEL_ANGLE");
    public static BabelSignal WheelModeOutput = new BabelSignal("WHEEL_MODE");
    public static BabelSignal LoadBrakeOutput = new BabelSignal("LOADBRAKE_LED");
    public static BabelSignal LowTransmissionOil = new BabelSignal("LOWTRSOIL_LED");
    public static BabelSignal HighHydraulicOil = new BabelSignal("HIGHHYDOIL_LED");
    public static BabelSignal AutoSpeedModeOutput = new BabelSignal("AUTOSPEED_MODE");
    public static BabelSignal TargetSpeedOutput = new BabelSignal("TARGET_SPEED");
    public static BabelSignal SpeedSetActive = new BabelSignal("SPEEDSET_ACTIVE");
    public static BabelSignal FloatingModeOutput = new BabelSignal("FLOATMODE_LED");
    /// <summary>
    /// DumpPositionOuput holds "DUMP_POS". As everywhere in this class, only the literal matters
    /// for Name.
    /// </summary>
    public static BabelSignal DumpPositionOuput = new BabelSignal("DUMP_POS");
    public static BabelSignal GrillsDryLed = new BabelSignal("GRILL_LED");
    public static BabelSignal TracksTensionLed = new BabelSignal("TRACKSTENS_LED");
    public static BabelSignal PrelubricationOutput = new BabelSignal("PRELUB_LED");
    public static BabelSignal IdleModeLed = new BabelSignal("IDLEMODE_LED");
    public static BabelSignal HeavyLoadLed = new BabelSignal("HEAVYLOAD_LED");
    public static BabelSignal GearboxLocked = new BabelSignal("GEARBOXLOCK_LED");
    /// <summary>
    /// The "_NORM" and "_NORM1" pairs, for example "ENGINE_TEMP_NORM" and "ENGINE_TEMP_NORM1", are
    /// separate signals, like the other "1" pairs.
    /// </summary>
    public static BabelSignal EngineTemperatureNorm = new BabelSignal("ENGINE_TEMP_NORM");
    public static BabelSignal EngineTemperatureNorm1 = new BabelSignal("ENGINE_TEMP_NORM1");
    public static BabelSignal HydraulicOilTemperatureNorm = new BabelSignal("HYDRAULIC_OIL_TEMP_NORM");
    public static BabelSignal HydraulicOilTemperatureNorm1 = new BabelSignal("HYDRAULIC_OIL_TEMP_NORM1");
    public static BabelSignal DefLiquidLevelNorm = new BabelSignal("DEF_LIQUID_LEVEL_NORM");
    public static BabelSignal DefLiquidLevelNorm1 = new BabelSignal("DEF_LIQUID_LEVEL_NORM1");
    /// <summary>
    /// HydraulicOilTemperature holds "HYDRAULIC_OIL_TEMP", the plain form of the two NORM texts
    /// above it.
    /// </summary>
    public static BabelSignal HydraulicOilTemperature = new BabelSignal("HYDRAULIC_OIL_TEMP");

    public static BabelSignal TransmissionOilTemperatureNorm = new BabelSignal("TRANSMISSION_OIL_TEMP_NORM");

    // Backhoe and loader
    public static BabelSignal Reset = new BabelSignal("RESET");
    /// <summary>
    /// Reset to Reset3 hold "RESET" to "RESET3", four separate instances.
    /// </summary>
    public static BabelSignal Reset1 = new BabelSignal("RESET1");
    public static BabelSignal Reset2 = new BabelSignal("RESET2");
    public static BabelSignal Reset3 = new BabelSignal("RESET3");
    public static BabelSignal SimulationOn = new BabelSignal("SIMULATION_ON");
    public static BabelSignal Logout = new BabelSignal("LOGOUT");
    public static BabelSignal HasMixer = new BabelSignal("HAS_MIXER");
    /// <summary>
    /// SetQuizMode and SetQuizTime hold "SET_QUIZMODE" and "SET_QUIZTIME" and are entries like any
    /// other.
    /// </summary>
    public static BabelSignal SetQuizMode = new BabelSignal("SET_QUIZMODE");
    public static BabelSignal SetQuizTime = new BabelSignal("SET_QUIZTIME");
    public static BabelSignal TruckUnloads = new BabelSignal("TRUCK_UNLOADS");
    /// <summary>
    /// TruckUnloads1 and TruckLoad1 follow the "1"-suffix pattern, so each has its own Name.
    /// </summary>
    public static BabelSignal TruckUnloads1 = new BabelSignal("TRUCK_UNLOADS1");
    public static BabelSignal TruckLoad = new BabelSignal("TRUCK_LOAD");
    public static BabelSignal TruckLoad1 = new BabelSignal("TRUCK_LOAD1");
    public static BabelSignal TruckNum = new BabelSignal("TRUCK_NUM");
    public static BabelSignal RCameraLed = new BabelSignal("RCAMERA_LED");

    // Camera switcher
    public static BabelSignal AntiRollOn = new BabelSignal("ANTIROLL_ON");

    // Failures for dumper trucks
    public static BabelSignal UnknownFaultDumper = new BabelSignal("UNKNOWN_BREAK");
    /// <summary>
    /// The dumper failure texts end in "_BREAK". The backhoe group below repeats every one except
    /// "UNKNOWN_BREAK" with a trailing "1", so the two groups never share a Name.
    /// </summary>
    public static BabelSignal HighBrakeTemperatureDumper = new BabelSignal("BRAKETEMP_BREAK");
    public static BabelSignal HighEngineTemperatureDumper = new BabelSignal("ENGINETEMP_BREAK");
    public static BabelSignal HighTransmissionTemperatureDumper = new BabelSignal("TRANSTEMP_BREAK");
    public static BabelSignal FuelEmptyDumper = new BabelSignal("FUELEMPTY_BREAK");
    public static BabelSignal LowBatteryDumper = new BabelSignal("LOWBATTERY_BREAK");
    public static BabelSignal LowBrakeOilPressureDumper = new BabelSignal("BRAKEOIL_BREAK");
    public static BabelSignal LowSteeringOilPressureDumper = new BabelSignal("STEEROIL_BREAK");
    public static BabelSignal LowTransmissionOilPressureDumper = new BabelSignal("TRANSOIL_BREAK");
    public static BabelSignal LowEngineOilPressureDumper = new BabelSignal("ENGINEOIL_BREAK");

    // Failures for backhoe
    public static BabelSignal HighBrakeTemperatureDumper1 = new BabelSignal("BRAKETEMP_BREAK1");
    /// <summary>
    /// Identifiers in this group keep "Dumper" and add "1", for example
    /// HighEngineTemperatureDumper1 "ENGINETEMP_BREAK1". Only the literal decides the Name.
    /// </summary>
    public static BabelSignal HighEngineTemperatureDumper1 = new BabelSignal("ENGINETEMP_BREAK1");
    public static BabelSignal HighTransmissionTemperatureDumper1 = new BabelSignal("TRANSTEMP_BREAK1");
    public static BabelSignal FuelEmptyDumper1 = new BabelSignal("FUELEMPTY_BREAK1");
    public static BabelSignal LowBatteryDumper1 = new BabelSignal("LOWBATTERY_BREAK1");
    public static BabelSignal LowBrakeOilPressureDumper1 = new BabelSignal("BRAKEOIL_BREAK1");
    public static BabelSignal LowSteeringOilPressureDumper1 = new BabelSignal("STEEROIL_BREAK1");
    public static BabelSignal LowTransmissionOilPressureDumper1 = new BabelSignal("TRANSOIL_BREAK1");
    public static BabelSignal LowEngineOilPressureDumper1 = new BabelSignal("ENGINEOIL_BREAK1");

    // Machine consto
    public static BabelSignal EngineFailure = new BabelSignal("ENGINE_FAILURE");

    // Dumper lab 06
    public static BabelSignal ParkingBrakeTest = new BabelSignal("PARKING_BRAKE_TEST");
    // Motograder lab 08
    public static BabelSignal IncreaseARCSpeed = new BabelSignal("ARC_INCREASE");
    /// <summary>
    /// IncreaseARCSpeed ("ARC_INCREASE") and DecreaseARCSpeed ("ARC_DECREASE") are separate from
    /// ARCSpeed's "ARC_SPEED".
    /// </summary>
    public static BabelSignal DecreaseARCSpeed = new BabelSignal("ARC_DECREASE");
    public static BabelSignal ActivateARC = new BabelSignal("ACTIVATE_ARC");
    public static BabelSignal BackhoeModeStatus = new BabelSignal("BACKHOE_MODE_STATUS");
    /// <summary>
    /// BackhoeModeStatus1 and BackhoeModeStatus2 extend "BACKHOE_MODE_STATUS", three distinct
    /// signals in all, unrelated to BackhoeMode's "MODO".
    /// </summary>
    public static BabelSignal BackhoeModeStatus1 = new BabelSignal("BACKHOE_MODE_STATUS1");
    public static BabelSignal BackhoeModeStatus2 = new BabelSignal("BACKHOE_MODE_STATUS2");

    public static BabelSignal ArticulationPositionNorm = new BabelSignal("ARTICULATION_POSITION_NORM");
    public static BabelSignal BladeInclinationAngle = new BabelSignal("BLADE_INCLINATION_ANGLE");
    /// <summary>
    /// MotograderCirclePosition holds "MOTOGRADER_CIRCLE_ANGLE", so its identifier says Position
    /// where its text says ANGLE; use the text for lookups.
    /// </summary>
    public static BabelSignal MotograderCirclePosition = new BabelSignal("MOTOGRADER_CIRCLE_ANGLE");
    public static BabelSignal MotograderDrawbarShiftPosition = new BabelSignal("MOTOGRADER_DRAWBAR_ANGLE");
    public static BabelSignal SteerPosition = new BabelSignal("STEER_POSITION");
    public static BabelSignal WheelsLeanAngle = new BabelSignal("WHEELS_LEAN_ANGLE");

    // Bulldozer lab 10
    public static BabelSignal ReleaseLinkBar = new BabelSignal("RELEASE_LINK_BAR");

    // Scarificator and Recycler
    public static BabelSignal SimulationExit = new BabelSignal("SIMULATION_EXIT");
    /// <summary>
    /// NumpadNum, CameraView and MuteSound hold upper-case texts equal to their identifiers split
    /// by underscores, for example "NUMPAD_NUM".
    /// </summary>
    public static BabelSignal NumpadNum = new BabelSignal("NUMPAD_NUM");
    public static BabelSignal CameraView = new BabelSignal("CAMERA_VIEW");
    public static BabelSignal MuteSound = new BabelSignal("MUTE_SOUND");

    // TelescopicBoom
    public static BabelSignal PlatformSpeedOutput = new BabelSignal("PLATFORM_SPEED_OUTPUT");
    /// <summary>
    /// PlatformSpeedInput and PlatformSpeedOutput differ only by their suffix, so they are two
    /// signals with two Name values.
    /// </summary>
    public static BabelSignal PlatformSpeedInput = new BabelSignal("PLATFORM_SPEED_INPUT");
    public static BabelSignal PlatformEmergencyStop = new BabelSignal("PLATFORM_EMERGENCY_STOP");
    /// <summary>
    /// PayloadValueSet and PayloadValueGet are likewise separate, holding "PAYLOAD_VALUE_SET" and
    /// "PAYLOAD_VALUE_GET".
    /// </summary>
    public static BabelSignal PayloadValueSet = new BabelSignal("PAYLOAD_VALUE_SET");
    public static BabelSignal PayloadValueGet = new BabelSignal("PAYLOAD_VALUE_GET");
    public static BabelSignal LimitExtended = new BabelSignal("LIMIT_EXTENDED");
    public static BabelSignal LimitSwitch = new BabelSignal("LIMIT_SWITCH");
    public static BabelSignal Overload = new BabelSignal("OVERLOAD");
    public static BabelSignal CriticalOverload = new BabelSignal("CRITICAL_OVERLOAD");
    public static BabelSignal MaxLoad = new BabelSignal("MAX_LOAD");
    /// <summary>
    /// CurrentLoad and CurrentLoadPercent hold "CURRENT_LOAD" and "CURRENT_LOAD_PERCENT", distinct
    /// from LoadPercent's "LOAD_PERCENT" earlier.
    /// </summary>
    public static BabelSignal CurrentLoad = new BabelSignal("CURRENT_LOAD");
    public static BabelSignal CurrentLoadPercent = new BabelSignal("CURRENT_LOAD_PERCENT");
    public static BabelSignal LoadRadio = new BabelSignal("LOAD_RADIO");
    public static BabelSignal BoomLength = new BabelSignal("BOOM_LENGTH");
    public static BabelSignal HookHeight = new BabelSignal("HOOK_HEIGHT");
    public static BabelSignal WindedCable = new BabelSignal("WINDED_CABLE");
    /// <summary>
    /// Last field of the catalogue. Any field added after it, or anywhere else in the class,
    /// becomes part of GetAllSignals as soon as it is public, static and declared as BabelSignal.
    /// </summary>
    public static BabelSignal BoomHeight = new BabelSignal("BOOM_HEIGHT");
}
