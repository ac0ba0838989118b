/*
 * Names every input action the simulator reads as an integer constant, grouped into categories
 * such as Menu, Vehicle, Gearbox actions, Camera, Debug, Traffic and Machinery. Each constant
 * carries a Rewired ActionIdFieldInfo attribute that stores the category name and a display name,
 * so one number is tied both to a readable field and to Rewired metadata. Because these are plain
 * int action ids, they fit Rewired calls that take an action id, such as Player.GetButton(int).
 * Nothing here holds state or runs code. The file is ordered by category, not by id, and within a
 * category the ids are often out of order, so arithmetic between neighbours is only valid where a
 * comment below shows it.
 */
using System;
using UnityEngine;
    
/// <summary>
/// The class is static and holds only const fields, so it can't be instantiated and has no
/// initialization order to respect. Each value is a C# compile-time constant, which the compiler
/// copies into every referencing assembly at build time; code built against an old value keeps it
/// until that code is rebuilt. Being constants, they can be switch case labels and attribute
/// arguments. No two fields here share a value, and all values lie between 0 and 647, so one switch
/// can list any of them without a duplicate-label error.
/// </summary>
public static class RewiredActions {
    
    // Defined values for easier use
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Menu Up")]
public const int Menu_Menu_Up = 1;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Menu Down")]
public const int Menu_Menu_Down = 2;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Menu Left")]
public const int Menu_Menu_Left = 15;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Menu Right")]
public const int Menu_Menu_Right = 16;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Previous Menu")]
public const int Menu_Previous_Menu = 17;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Menu Accept")]
public const int Menu_Menu_Accept = 45;
/// <summary>
/// The ten digit actions sit together at 384 to 393, with Num1 first and Num0 last. A digit n from
/// 1 to 9 maps to 383 + n, so n = 4 gives 387, Menu_Num4. For n = 0 the same formula gives 383,
/// which is Training_Manager_Editor_Escape, while Num0 is 393; treat 0 as 10 (383 + 10 = 393) when
/// computing the id.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Num1")]
public const int Menu_Num1 = 384;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Num2")]
public const int Menu_Num2 = 385;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Num3")]
public const int Menu_Num3 = 386;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Num4")]
public const int Menu_Num4 = 387;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Num5")]
public const int Menu_Num5 = 388;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Num6")]
public const int Menu_Num6 = 389;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Num7")]
public const int Menu_Num7 = 390;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Num8")]
public const int Menu_Num8 = 391;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Num9")]
public const int Menu_Num9 = 392;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Num0")]
public const int Menu_Num0 = 393;
/// <summary>
/// EraseNum (621) and Logout (640) lie far from the rest of the Menu ids, which also include 1 and
/// 2, 15 to 17, 45 and the digit run. Membership in the Menu category therefore can't be tested
/// with a single numeric range. A range test over 384 to 393 picks out the digits and excludes
/// EraseNum.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "EraseNum")]
public const int Menu_EraseNum = 621;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Logout")]
public const int Menu_Logout = 640;
/// <summary>
/// Brake holds 0, the lowest id in the class. Since 0 is a real action here, a default-initialized
/// int or a zero meant to say 'no action' compares equal to Vehicle_Brake. Keep a separate flag, or
/// a value outside 0 to 647, if an unset action must be told apart.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Brake")]
public const int Vehicle_Brake = 0;
/// <summary>
/// Throttle, Clutch, Wheel and Handbrake take 26 to 29, and the Vehicle run continues without a
/// break through the keys, belt, horn and wipers up to 36. The Brake action is not part of this
/// run; it is 0.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Throttle")]
public const int Vehicle_Throttle = 26;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Clutch")]
public const int Vehicle_Clutch = 27;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Wheel")]
public const int Vehicle_Wheel = 28;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Handbrake")]
public const int Vehicle_Handbrake = 29;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Key1")]
public const int Vehicle_Key1 = 30;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Key2")]
public const int Vehicle_Key2 = 31;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Belt")]
public const int Vehicle_Belt = 32;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Horn")]
public const int Vehicle_Horn = 33;
/// <summary>
/// The three wiper speeds rise with the id: Slow 34, Mid 35, Fast 36, so a speed s from 1 to 3 maps
/// to 33 + s (s = 2 gives 35, WiperMid). Speed 0 does not fit the formula, because 33 is
/// Vehicle_Horn; the off position Vehicle_Wiper0 is 483.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "WiperSlow")]
public const int Vehicle_WiperSlow = 34;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "WiperMid")]
public const int Vehicle_WiperMid = 35;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "WiperFast")]
public const int Vehicle_WiperFast = 36;
/// <summary>
/// The mirror actions are split in two: ChangeRearview and RearviewUp are 68 and 69, and
/// RearviewDown, RearviewLeft and RearviewRight are 80 to 82. The camera head rotations (70 to 73)
/// and the retarder positions (74 to 79) sit between them, so the four mirror directions are not a
/// contiguous range.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "ChangeRearview")]
public const int Vehicle_ChangeRearview = 68;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "RearviewUp")]
public const int Vehicle_RearviewUp = 69;
/// <summary>
/// The retarder positions are not in numeric order. Retarder0 is 74, Retarder4 75, Retarder5 76,
/// Retarder3 77, Retarder2 78 and Retarder1 79. Position 0 matches 74 + 0, but no single offset
/// covers 1 to 5, since position 1 is 79 and position 5 is 76. Map positions through the named
/// constants, for example with a lookup array indexed by position.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder0")]
public const int Vehicle_Retarder0 = 74;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder4")]
public const int Vehicle_Retarder4 = 75;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder5")]
public const int Vehicle_Retarder5 = 76;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder3")]
public const int Vehicle_Retarder3 = 77;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder2")]
public const int Vehicle_Retarder2 = 78;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder1")]
public const int Vehicle_Retarder1 = 79;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "RearviewDown")]
public const int Vehicle_RearviewDown = 80;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "RearviewLeft")]
public const int Vehicle_RearviewLeft = 81;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "RearviewRight")]
public const int Vehicle_RearviewRight = 82;
/// <summary>
/// The field names say Next and Previous, while the stored display names say Increase and Decrease
/// Retarder Position. The ids 110 and 111 are what link them, and they are separate from the
/// absolute retarder positions 74 to 79.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Increase Retarder Position")]
public const int Vehicle_RetarderNext = 110;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Decrease Retarder Position")]
public const int Vehicle_RetarderPrevious = 111;
/// <summary>
/// Vehicle_Key (330) has no numeric tie to Vehicle_Key1 and Vehicle_Key2 (30 and 31). The names
/// look related, but nothing in the values is.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Key")]
public const int Vehicle_Key = 330;
/// <summary>
/// The four side-wind settings are 331 left, 332 right, 333 back and 334 front. The compass
/// settings in Environment are a separate group at 359 to 362 (west, east, south, north). The two
/// groups are listed in different orders, so any mapping between them has to pair each item by name
/// rather than by a fixed offset.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "SetLeftSideWind")]
public const int Vehicle_SetLeftSideWind = 331;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "SetRightSideWind")]
public const int Vehicle_SetRightSideWind = 332;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "SetBackWind")]
public const int Vehicle_SetBackWind = 333;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "SetFrontWind")]
public const int Vehicle_SetFrontWind = 334;
/// <summary>
/// DeadMan, WheelMode and EmergencyStop take 450 to 452. The display name of WheelMode carries text
/// in parentheses that the field name lacks, so match the two by the id, 451.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "DeadMan")]
public const int Vehicle_DeadMan = 450;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "WheelMode (Lateral Forklift)")]
public const int Vehicle_WheelMode = 451;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "EmergencyStop")]
public const int Vehicle_EmergencyStop = 452;
/// <summary>
/// HandbrakeParking (468) and BrakeAssistant (469) have their own ids. They don't share values with
/// Vehicle_Handbrake (29) or Vehicle_Brake (0), so an input bound to one is not seen through the
/// other.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "HandbrakeParking")]
public const int Vehicle_HandbrakeParking = 468;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "BrakeAssistant")]
public const int Vehicle_BrakeAssistant = 469;
/// <summary>
/// DashboardSwitch, PowerSwith, Ignition and Wiper0 run 480 to 483. PowerSwith is spelled that way
/// in both the field and the display name, so callers and text searches must use that spelling.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "DashboardSwitch")]
public const int Vehicle_DashboardSwitch = 480;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "PowerSwith")]
public const int Vehicle_PowerSwith = 481;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Ignition")]
public const int Vehicle_Ignition = 482;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Wiper0")]
public const int Vehicle_Wiper0 = 483;
/// <summary>
/// BatteryUp and BatteryDown are 490 and 491. No field here uses 489, so the battery pair does not
/// adjoin the 484 to 488 Special Systems run.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "BatteryUp")]
public const int Vehicle_BatteryUp = 490;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "BatteryDown")]
public const int Vehicle_BatteryDown = 491;
/// <summary>
/// The three heating toggles for mirror, windshield and auxiliary take 533 to 535. They close the
/// Vehicle block in this file, though they are not its highest ids, which go up to 491 elsewhere in
/// the block only; they are simply listed last.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "MirrorHeating")]
public const int Vehicle_MirrorHeating = 533;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "WindshieldHeating")]
public const int Vehicle_WindshieldHeating = 534;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "AuxHeating")]
public const int Vehicle_AuxHeating = 535;
/// <summary>
/// Lean through Maneuver take 230 to 235, and FallOff and GetUp take 242 and 243, because 236 to
/// 241 belong to SnowPlow. DeviceLean is 395. Lean and DeviceLean are two separate ids, so reading
/// one does not report input bound to the other.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "Lean")]
public const int Motorcycle_Lean = 230;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "FrontBrake")]
public const int Motorcycle_FrontBrake = 231;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "RearBrake")]
public const int Motorcycle_RearBrake = 232;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "KillSwitch")]
public const int Motorcycle_KillSwitch = 233;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "KickStand")]
public const int Motorcycle_KickStand = 234;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "Maneuver")]
public const int Motorcycle_Maneuver = 235;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "FallOff")]
public const int Motorcycle_FallOff = 242;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "GetUp")]
public const int Motorcycle_GetUp = 243;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "DeviceLean")]
public const int Motorcycle_DeviceLean = 395;
/// <summary>
/// Gearbox actions start at 46. FullGearUp, SecuencialGearN, MidGearUp, FullGearDown and
/// MidGearDown fill 46 to 50, and the splitter pair takes 51 and 52. For SecuencialGearN and the
/// splitters, the display names describe lever buttons and share no words with the field names, so
/// link them by id. Secuencial is spelled that way throughout this category.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "FullGearUp")]
public const int Gearbox_FullGearUp = 46;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Secuencial lever right button")]
public const int Gearbox_SecuencialGearN = 47;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "MidGearUp")]
public const int Gearbox_MidGearUp = 48;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "FullGearDown")]
public const int Gearbox_FullGearDown = 49;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "MidGearDown")]
public const int Gearbox_MidGearDown = 50;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear Stick front lever Up")]
public const int Gearbox_SplitterUp = 51;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear Stick front lever Down")]
public const int Gearbox_SplitterDown = 52;
/// <summary>
/// The first gears are not in gear order. GearR1 is 53, GearN 54, Gear1 to Gear3 are 55 to 57, then
/// Gear5 58, Gear6 59, Gear7 60, Gear8 61 and Gear4 62. So 54 + n is right for n = 1 to 3 (n = 2
/// gives 56), but n = 4 gives 58, which is Gear5. Use the named constants for any gear above third.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "GearR1")]
public const int Gearbox_GearR1 = 53;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "GearN")]
public const int Gearbox_GearN = 54;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear1")]
public const int Gearbox_Gear1 = 55;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear2")]
public const int Gearbox_Gear2 = 56;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear3")]
public const int Gearbox_Gear3 = 57;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear5")]
public const int Gearbox_Gear5 = 58;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear6")]
public const int Gearbox_Gear6 = 59;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear7")]
public const int Gearbox_Gear7 = 60;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear8")]
public const int Gearbox_Gear8 = 61;
/// <summary>
/// Gear4 is 62, one past Gear8 (61). A table built by sorting these constants by id therefore puts
/// fourth gear after eighth, so order such tables by gear number instead.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear4")]
public const int Gearbox_Gear4 = 62;
/// <summary>
/// Parking, Reverse, Neutral and Drive are 90 to 93 in that order, followed by AutomaticModeUp and
/// AutomaticModeDown at 94 and 95. They don't share values with GearR1 (53) or GearN (54) above.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Parking")]
public const int Gearbox_Parking = 90;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Reverse")]
public const int Gearbox_Reverse = 91;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Neutral")]
public const int Gearbox_Neutral = 92;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Drive")]
public const int Gearbox_Drive = 93;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "AutomaticModeUp")]
public const int Gearbox_AutomaticModeUp = 94;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "AutomaticModeDown")]
public const int Gearbox_AutomaticModeDown = 95;
/// <summary>
/// GearShiftUp and GearShiftDown (222 and 223) have no shared values with the sequential pair
/// SecuencialGearUp and SecuencialGearDown (463 and 464), nor with Machinery's ProgressiveGearUp
/// and ProgressiveGearDown (586 and 587). Code that handles more than one shifting style must check
/// each pair explicitly.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "GearShiftUp")]
public const int Gearbox_GearShiftUp = 222;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "GearShiftDown")]
public const int Gearbox_GearShiftDown = 223;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Select if a shift is a gear shift or mode shift")]
public const int Gearbox_ModeOrGearShiftModifier = 329;
/// <summary>
/// The higher gears run 335 to 342 as Gear9, Gear11, Gear12, Gear13, Gear14, Gear15, Gear16 and
/// then Gear10. For n from 11 to 16, the id is 325 + n (n = 13 gives 338, Gear13). Gear9 is 335 and
/// Gear10 is 342, the last of the run, so neither fits that formula.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear9")]
public const int Gearbox_Gear9 = 335;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear11")]
public const int Gearbox_Gear11 = 336;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear12")]
public const int Gearbox_Gear12 = 337;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear13")]
public const int Gearbox_Gear13 = 338;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear14")]
public const int Gearbox_Gear14 = 339;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear15")]
public const int Gearbox_Gear15 = 340;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear16")]
public const int Gearbox_Gear16 = 341;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear10")]
public const int Gearbox_Gear10 = 342;
/// <summary>
/// GearEnabled (379) stands apart from every other gearbox run. ModeOrGearShiftModifier (329),
/// listed above it, is likewise a single id rather than part of a block.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "GearEnabled")]
public const int Gearbox_GearEnabled = 379;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "SecuencialGearUp")]
public const int Gearbox_SecuencialGearUp = 463;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "SecuencialGearDown")]
public const int Gearbox_SecuencialGearDown = 464;
/// <summary>
/// ReverseReducer and DriveReducer are 466 and 467. AutoManual at 470 follows after two Vehicle
/// ids, 468 and 469, so these three don't form one range.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "ReverseReducer")]
public const int Gearbox_ReverseReducer = 466;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "DriveReducer")]
public const int Gearbox_DriveReducer = 467;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "AutoManual")]
public const int Gearbox_AutoManual = 470;
/// <summary>
/// Drive1 to Drive4 are out of order: Drive3 is 476, Drive1 477, Drive2 478 and Drive4 479. The
/// formula 476 + n holds for n = 1 and 2 (Drive2 at 478). For n = 3 it gives 479, which is Drive4,
/// so Drive3 and Drive4 must be named.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Drive1")]
public const int Gearbox_Drive1 = 477;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Drive2")]
public const int Gearbox_Drive2 = 478;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Drive3")]
public const int Gearbox_Drive3 = 476;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Drive4")]
public const int Gearbox_Drive4 = 479;
/// <summary>
/// Gearbox_Manual (579) is a separate id from Gearbox_AutoManual (470) and lies far from both.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Manual")]
public const int Gearbox_Manual = 579;
/// <summary>
/// The four lever actions Front, Back, Up and Button are contiguous at 214 to 217. The prefix
/// Multifunction_Lever_ is followed by Lever_ again in each field name, and callers must write it
/// that way.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Multifunction Lever", friendlyName = "Lever Front")]
public const int Multifunction_Lever_Lever_Front = 214;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Multifunction Lever", friendlyName = "Lever Back")]
public const int Multifunction_Lever_Lever_Back = 215;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Multifunction Lever", friendlyName = "Lever Up")]
public const int Multifunction_Lever_Lever_Up = 216;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Multifunction Lever", friendlyName = "Lever Button")]
public const int Multifunction_Lever_Lever_Button = 217;
/// <summary>
/// MiniGame holds two constants, 3 and 4. They sit between Menu_Menu_Down (2) and Camera_FOV (5),
/// so a range check on small ids will mix categories.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "MiniGame", friendlyName = "Inflate Wheel")]
public const int MiniGame_Inflate_Wheel = 3;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "MiniGame", friendlyName = "Deflate Wheel")]
public const int MiniGame_Deflate_Wheel = 4;
/// <summary>
/// The display name stored for Camera_FOV is Action0. Debug_ShowDynamicsInfo,
/// Debug_ForceFeedbackTool and Debug_MonitorSettings carry that same text, so the display name
/// can't tell these four apart. Only their ids, 5, 89, 98 and 151, do.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Action0")]
public const int Camera_FOV = 5;
/// <summary>
/// The four head rotations up, down, left and right take 70 to 73. They lie between Vehicle's
/// RearviewUp (69) and Retarder0 (74), so an id in this stretch does not by itself identify the
/// category.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Rotate camera up")]
public const int Camera_HeadUp = 70;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Rotate camera down")]
public const int Camera_HeadDown = 71;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Rotate camera left")]
public const int Camera_HeadLeft = 72;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Rotate camera right")]
public const int Camera_HeadRight = 73;
/// <summary>
/// Driving, External, Traffic, Scene and Cinematic take 83 to 87 in a single run. Camera_Traffic
/// shares only its name with the Traffic category, whose ids start at 18.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Driving")]
public const int Camera_Driving = 83;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External")]
public const int Camera_External = 84;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Traffic")]
public const int Camera_Traffic = 85;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Scene")]
public const int Camera_Scene = 86;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Cinematic")]
public const int Camera_Cinematic = 87;
/// <summary>
/// The controlled-camera actions POCameraMode through AcelMode occupy 112 to 118 without a gap, and
/// the two PO next and previous ids sit at 113 and 114.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "POCameraMode")]
public const int Camera_POCameraMode = 112;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "PONextControlledCamera")]
public const int Camera_PONextControlledCamera = 113;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "POPreviousControlledCamera")]
public const int Camera_POPreviousControlledCamera = 114;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "PitchCamera")]
public const int Camera_PitchCamera = 115;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "YawCamera")]
public const int Camera_YawCamera = 116;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "StrafeMode")]
public const int Camera_StrafeMode = 117;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "AcelMode")]
public const int Camera_AcelMode = 118;
/// <summary>
/// ActivateCamera is 199, while the three minimap actions and CameraDistance run 208 to 211.
/// Minimap, zoom in and zoom out are 208 to 210.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "ActivateCamera")]
public const int Camera_ActivateCamera = 199;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Minimap")]
public const int Camera_Minimap = 208;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "MinimapZoomIn")]
public const int Camera_MinimapZoomIn = 209;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "MinimapZoomOut")]
public const int Camera_MinimapZoomOut = 210;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "CameraDistance")]
public const int Camera_CameraDistance = 211;
/// <summary>
/// External camera numbers don't follow the ids. Camera 1 is 343, cameras 4 to 8 are 344 to 348,
/// camera 3 is 349 and camera 2 is 350. A camera number n maps to 340 + n only for 4 to 8 (n = 6
/// gives 346); cameras 1, 2 and 3 need the named constants.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 1")]
public const int Camera_ExternalCam1 = 343;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 4")]
public const int Camera_ExternalCam4 = 344;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 5")]
public const int Camera_ExternalCam5 = 345;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 6")]
public const int Camera_ExternalCam6 = 346;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 7")]
public const int Camera_ExternalCam7 = 347;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 8")]
public const int Camera_ExternalCam8 = 348;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 3")]
public const int Camera_ExternalCam3 = 349;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 2")]
public const int Camera_ExternalCam2 = 350;
/// <summary>
/// IncrSpeedFreeCam (465), the head-out pair (471 and 472), RearCamera (607) and FrontCamera (636)
/// are isolated ids. Each lies between ids of other categories.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "IncrSpeedFreeCam")]
public const int Camera_IncrSpeedFreeCam = 465;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Head Out Left")]
public const int Camera_HeadOutLeft = 471;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Head Out Right")]
public const int Camera_HeadOutRight = 472;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "RearCamera")]
public const int Camera_RearCamera = 607;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Front camera")]
public const int Camera_FrontCamera = 636;
/// <summary>
/// Debug ids range from 6 to 633 across several runs. Three of them, ShowDynamicsInfo,
/// ForceFeedbackTool and MonitorSettings, carry the display name Action0, so only their field names
/// and ids describe them.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Change Exercise")]
public const int Debug_Change_Exercise = 6;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "EnvironmentTool")]
public const int Debug_EnvironmentTool = 88;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Action0")]
public const int Debug_ShowDynamicsInfo = 89;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "CameraTool")]
public const int Debug_CameraTool = 96;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Action0")]
public const int Debug_ForceFeedbackTool = 98;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "IterateEnvironment")]
public const int Debug_IterateEnvironment = 99;
/// <summary>
/// VehicleLightsTool is 100 and VehicleRainTool is 102. The 101 between them belongs to
/// Exercise_EscapePressed, so the Debug tool ids here are not contiguous.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "VehicleLightsTool")]
public const int Debug_VehicleLightsTool = 100;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "VehicleRainTool")]
public const int Debug_VehicleRainTool = 102;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Show Input Debug Window")]
public const int Debug_InputDebug = 103;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Show Perception Debug Window")]
public const int Debug_PerceptionDebug = 104;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Show Network Message Debug Window")]
public const int Debug_NetworkMessageDebug = 105;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Change Spawn Point")]
public const int Debug_NextSpawnPoint = 109;
/// <summary>
/// Student spawn ids are not in slot order. On1 is 139, On4 to On8 are 140 to 144, On3 is 152 and
/// On2 is 153. A slot s maps to 136 + s only for 4 to 8 (s = 5 gives 141); slots 1, 2 and 3 need
/// the named constants.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn1")]
public const int Debug_SpawnStudentOn1 = 139;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn4")]
public const int Debug_SpawnStudentOn4 = 140;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn5")]
public const int Debug_SpawnStudentOn5 = 141;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn6")]
public const int Debug_SpawnStudentOn6 = 142;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn7")]
public const int Debug_SpawnStudentOn7 = 143;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn8")]
public const int Debug_SpawnStudentOn8 = 144;
/// <summary>
/// The four PI spawn slots are contiguous, so slot s from 1 to 4 maps to 144 + s. Slot 3 gives 147,
/// SpawnPIOn3.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnPIOn1")]
public const int Debug_SpawnPIOn1 = 145;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnPIOn2")]
public const int Debug_SpawnPIOn2 = 146;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnPIOn3")]
public const int Debug_SpawnPIOn3 = 147;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnPIOn4")]
public const int Debug_SpawnPIOn4 = 148;
/// <summary>
/// SpawnInFrontStudent and SpawnBehindStudent take 149 and 150. MonitorSettings (151), listed next,
/// also carries the display name Action0.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnInFrontStudent")]
public const int Debug_SpawnInFrontStudent = 149;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnBehindStudent")]
public const int Debug_SpawnBehindStudent = 150;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Action0")]
public const int Debug_MonitorSettings = 151;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn3")]
public const int Debug_SpawnStudentOn3 = 152;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn2")]
public const int Debug_SpawnStudentOn2 = 153;
/// <summary>
/// AWSCameraConfigurator, Profiling Window, Wind Debug and Lean Debug run 218 to 221. They are next
/// to, but separate from, the Multifunction Lever ids 214 to 217.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "AWSCameraConfigurator")]
public const int Debug_AWSCameraConfigurator = 218;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Profiling Window")]
public const int Debug_ProfilingWindow = 219;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Wind Debug")]
public const int Debug_WindDebug = 220;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Lean Debug")]
public const int Debug_LeanDebug = 221;
/// <summary>
/// Control Mode is 358. VRCalibration and FPSCounter are 457 and 458, and FPSDisplay is a separate
/// id, 568, so the two FPS actions are not adjacent.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Control Mode")]
public const int Debug_Control_Mode = 358;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "VRCalibration")]
public const int Debug_VRCalibration = 457;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "FPSCounter")]
public const int Debug_FPSCounter = 458;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "FPSDisplay")]
public const int Debug_FPSDisplay = 568;
/// <summary>
/// Spawn10Fwd and Spawn10Bwd are 632 and 633 and have no numeric tie to Debug_NextSpawnPoint (109).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Spawn10Fwd")]
public const int Debug_Spawn10Fwd = 632;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Spawn10Bwd")]
public const int Debug_Spawn10Bwd = 633;
/// <summary>
/// Lights 7 to 14 form one contiguous block: emergency, side, dipped beam, full beam, left signal,
/// right signal, front fog and rear fog. The left signal is 11 and the right is 12, so 11 + (right
/// ? 1 : 0) picks the signal while this order holds.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Emergency Lights")]
public const int Lights_Emergency_Lights = 7;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Sidelight")]
public const int Lights_Sidelight = 8;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Dipped Beam Headlights")]
public const int Lights_Dipped_Beam_Headlights = 9;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Full Beam Headlights")]
public const int Lights_Full_Beam_Headlights = 10;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Turn Left Signal")]
public const int Lights_Turn_Left_Signal = 11;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Turn Right Signal")]
public const int Lights_Turn_Right_Signal = 12;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Front Fog Lamps")]
public const int Lights_Front_Fog_Lamps = 13;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Rear Fog Lamps")]
public const int Lights_Rear_Fog_Lamps = 14;
/// <summary>
/// The sequential next and previous light actions are 120 and 121. Their display names use
/// 'secuencial', while the field names drop the word.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Next secuencial light")]
public const int Lights_NextLight = 120;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Previous secuencial light")]
public const int Lights_PreviousLight = 121;
/// <summary>
/// Snowplow Rotary Lights is 248. It is a different id from Lights_RotaryLights (447) and from
/// SnowPlow_Snowplow_Emergency_Lights (247), so each must be handled on its own.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Snowplow Rotary Lights")]
public const int Lights_Snowplow_Rotary_Lights = 248;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Lights Burst")]
public const int Lights_LightsBurst = 267;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "PoliceSiren")]
public const int Lights_PoliceSiren = 397;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "RotaryLights")]
public const int Lights_RotaryLights = 447;
/// <summary>
/// FrontWorkLights and BackWorkLights take 448 and 449, after RotaryLights at 447. They are
/// distinct from Machinery_WorkLights (274).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "FrontWorkLights")]
public const int Lights_FrontWorkLights = 448;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "BackWorkLights")]
public const int Lights_BackWorkLights = 449;
/// <summary>
/// Blackout and Dash are 531 and 532. No field here uses 530, just below them.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Blackout")]
public const int Lights_Blackout = 531;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Dash")]
public const int Lights_Dash = 532;
/// <summary>
/// Traffic starts with eight contiguous ids, 18 to 25, from Pause Traffic to Pedestrian.
/// Traffic_Pedestrian (25) and Traffic_Pedestrian0 (192) are two separate actions.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Pause Traffic")]
public const int Traffic_Pause_Traffic = 18;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Traffic Jam")]
public const int Traffic_Traffic_Jam = 19;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Clean Traffic")]
public const int Traffic_Clean_Traffic = 20;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "EmcyAmbulance")]
public const int Traffic_EmcyAmbulance = 21;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Truck")]
public const int Traffic_Truck = 22;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Motorcycle")]
public const int Traffic_Motorcycle = 23;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Crossing Entity")]
public const int Traffic_Crossing_Entity = 24;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Pedestrian")]
public const int Traffic_Pedestrian = 25;
/// <summary>
/// The two bus stop actions are 180 and 181. They start the longest Traffic run, which continues to
/// 197.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "BusStopRequest")]
public const int Traffic_BusStopRequest = 180;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "BusStopWithTravelers")]
public const int Traffic_BusStopWithTravelers = 181;
/// <summary>
/// The traffic intensity presets None, Low, Mid and High rise from 182 to 185, so a level from 0 to
/// 3 maps to 182 + level (level 2 gives 184, TrafficIntensityMid). The relative Up and Down steps
/// are separate ids, 353 and 354.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityNone")]
public const int Traffic_TrafficIntensityNone = 182;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityLow")]
public const int Traffic_TrafficIntensityLow = 183;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityMid")]
public const int Traffic_TrafficIntensityMid = 184;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityHigh")]
public const int Traffic_TrafficIntensityHigh = 185;
/// <summary>
/// The obstacle-distance presets are listed in a different order from their names' meaning:
/// Difficult is 186, Immediate 187 and Easy 188. Map each setting to an id by name, since an offset
/// from 186 depends on this order. The Up and Down steps are 355 and 356.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "ObstacleDistanceDifficult")]
public const int Traffic_ObstacleDistanceDifficult = 186;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "ObstacleDistanceImmediate")]
public const int Traffic_ObstacleDistanceImmediate = 187;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "ObstacleDistanceEasy")]
public const int Traffic_ObstacleDistanceEasy = 188;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Accident")]
public const int Traffic_Accident = 189;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Broken Car")]
public const int Traffic_Broken_Car = 190;
/// <summary>
/// Accident, Broken Car and Bicycle take 189 to 191, and Pedestrian0 and Animal follow at 192 and
/// 193. Dog, Horse, Cow and Pig are 194 to 197, a separate set from the generic Animal id.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Bicycle")]
public const int Traffic_Bicycle = 191;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Pedestrian0")]
public const int Traffic_Pedestrian0 = 192;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Animal")]
public const int Traffic_Animal = 193;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Dog")]
public const int Traffic_Dog = 194;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Horse")]
public const int Traffic_Horse = 195;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Cow")]
public const int Traffic_Cow = 196;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Pig")]
public const int Traffic_Pig = 197;
/// <summary>
/// Twister is 200, and CrossingEntityClean is 224, apart from Traffic_Crossing_Entity (24).
/// TravelerManagementClean is 320.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Twister")]
public const int Traffic_Twister = 200;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "CrossingEntityClean")]
public const int Traffic_CrossingEntityClean = 224;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TravelerManagementClean")]
public const int Traffic_TravelerManagementClean = 320;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityUp")]
public const int Traffic_TrafficIntensityUp = 353;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityDown")]
public const int Traffic_TrafficIntensityDown = 354;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "ObstacleDistanceUp")]
public const int Traffic_ObstacleDistanceUp = 355;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "ObstacleDistanceDown")]
public const int Traffic_ObstacleDistanceDown = 356;
/// <summary>
/// Train is 357, right after the obstacle distance steps. TrafficOvertaking (378) and SlowTraffic
/// (380) sit on either side of Gearbox_GearEnabled (379).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Train")]
public const int Traffic_Train = 357;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficOvertaking")]
public const int Traffic_TrafficOvertaking = 378;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "SlowTraffic")]
public const int Traffic_SlowTraffic = 380;
/// <summary>
/// EmcyFiremen, EmcyPolice and EmcySiren run 473 to 475. EmcyAmbulance is separate, at 21, so the
/// emergency vehicles are not one range.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "EmcyFiremen")]
public const int Traffic_EmcyFiremen = 473;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "EmcyPolice")]
public const int Traffic_EmcyPolice = 474;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "EmcySiren")]
public const int Traffic_EmcySiren = 475;
/// <summary>
/// SuspiciousVehicle, DeadAnimal, Barricade and Ambush close the Traffic category at 563 to 566.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "SuspiciousVehicle")]
public const int Traffic_SuspiciousVehicle = 563;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "DeadAnimal")]
public const int Traffic_DeadAnimal = 564;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Barricade")]
public const int Traffic_Barricade = 565;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Ambush")]
public const int Traffic_Ambush = 566;
/// <summary>
/// The Rewired category here is 'Vehicle Breakdowns', but the fields use the prefix Breakdown_, so
/// the category text and the field prefix differ. The first block, No Fuel to Wheel Misalignment,
/// runs 37 to 44.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "No Fuel")]
public const int Breakdown_No_Fuel = 37;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Mirror")]
public const int Breakdown_Break_Mirror = 38;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Glass")]
public const int Breakdown_Break_Glass = 39;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Wheel Puncture")]
public const int Breakdown_Wheel_Puncture = 40;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Blowout Left Tire")]
public const int Breakdown_Blowout_Left_Tire = 41;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Brakes")]
public const int Breakdown_Break_Brakes = 42;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Overheating")]
public const int Breakdown_Overheating = 43;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Wheel Misalignment")]
public const int Breakdown_Wheel_Misalignment = 44;
/// <summary>
/// Suspension through Steer take 171 to 179. FixAll (198) is a single id after the Traffic run that
/// ends at 197.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Suspension")]
public const int Breakdown_Break_Suspension = 171;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Lights")]
public const int Breakdown_Break_Lights = 172;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Left Mirror")]
public const int Breakdown_Break_Left_Mirror = 173;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Right Mirror")]
public const int Breakdown_Break_Right_Mirror = 174;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Clutch")]
public const int Breakdown_Break_Clutch = 175;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Motor")]
public const int Breakdown_Break_Motor = 176;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Fifth Wheel")]
public const int Breakdown_Break_Fifth_Wheel = 177;
/// <summary>
/// The field name has a doubled underscore between Break and Door. It is an ordinary constant for
/// id 178, and callers must spell it with both underscores.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Door")]
public const int Breakdown_Break__Door = 178;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Steer")]
public const int Breakdown_Break_Steer = 179;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "FixAll")]
public const int Breakdown_FixAll = 198;
/// <summary>
/// MudGlass and the ABS, ASR, ESP, front brake, rear brake and hydraulic breakdowns fill 201 to
/// 207. They differ from the Special Systems toggles ABS, ASR and ESP at 64 to 66.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "MudGlass")]
public const int Breakdown_MudGlass = 201;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break ABS")]
public const int Breakdown_Break_ABS = 202;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break ASR")]
public const int Breakdown_Break_ASR = 203;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break ESP")]
public const int Breakdown_Break_ESP = 204;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break FrontBrake")]
public const int Breakdown_Break_FrontBrake = 205;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break RearBrake")]
public const int Breakdown_Break_RearBrake = 206;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Hydraulic System")]
public const int Breakdown_Break_Hydraulic_System = 207;
/// <summary>
/// Break Transmission is 268, and Tire Friction is 304. Both are single ids placed among Machinery
/// and LogSim values.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Transmission")]
public const int Breakdown_Break_Transmission = 268;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Tire Friction")]
public const int Breakdown_Tire_Friction = 304;
/// <summary>
/// RotaryLight, Empty Battery, LiftJoystick and Battery Overheating take 453 to 456. They come
/// directly after the Vehicle run that ends at EmergencyStop (452).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break RotaryLight")]
public const int Breakdown_Break_RotaryLight = 453;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Empty Battery")]
public const int Breakdown_Empty_Battery = 454;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break LiftJoystick")]
public const int Breakdown_Break_LiftJoystick = 455;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Battery Overheating")]
public const int Breakdown_Battery_Overheating = 456;
/// <summary>
/// The engine and oil conditions run 523 to 529 without a gap. LowMotorOilPreassure is spelled that
/// way in both the field and the display name.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighCoolingLiquidTemperature")]
public const int Breakdown_HighCoolingLiquidTemperature = 523;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "LowMotorOilPreassure")]
public const int Breakdown_LowMotorOilPreassure = 524;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighMotorOilTemperature")]
public const int Breakdown_HighMotorOilTemperature = 525;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "MissingCoolingLiquidTemperatureFeedback")]
public const int Breakdown_MissingCoolingLiquidTemperatureFeedback = 526;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "LowTransmissionOilTemperature")]
public const int Breakdown_LowTransmissionOilTemperature = 527;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighHydraulicOilTemperature")]
public const int Breakdown_HighHydraulicOilTemperature = 528;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighTracksTension")]
public const int Breakdown_HighTracksTension = 529;
/// <summary>
/// Low_Battery is 555 and Battery_Failure is 554, listed here in the reverse of their numeric
/// order. Empty_Battery (454) and Battery_Overheating (456) are other ids.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Low Battery")]
public const int Breakdown_Low_Battery = 555;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Battery Failure")]
public const int Breakdown_Battery_Failure = 554;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "ShotOnArmored")]
public const int Breakdown_ShotOnArmored = 567;
/// <summary>
/// The dumper brake temperature ids are High 603, BrakeTempDumper 604, Low 605 and Mid 606, so they
/// are not in level order. The next id, 607, is Camera_RearCamera, not a breakdown. The remaining
/// dumper faults continue at 608 to 616.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighBrakeTempDumper")]
public const int Breakdown_HighBrakeTempDumper = 603;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "MidBrakeTempDumper")]
public const int Breakdown_MidBrakeTempDumper = 606;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "LowBrakeTempDumper")]
public const int Breakdown_LowBrakeTempDumper = 605;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "BrakeTempDumper")]
public const int Breakdown_BrakeTempDumper = 604;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "UnknownFaultDumper")]
public const int Breakdown_UnknownFaultDumper = 608;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighEngineTemperatureDumper")]
public const int Breakdown_HighEngineTemperatureDumper = 609;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighTransmissionTemperatureDumper")]
public const int Breakdown_HighTransmissionTemperatureDumper = 610;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "FuelEmptyDumper")]
public const int Breakdown_FuelEmptyDumper = 611;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "LowBatteryDumper")]
public const int Breakdown_LowBatteryDumper = 612;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "LowBrakeOilPressureDumper")]
public const int Breakdown_LowBrakeOilPressureDumper = 613;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "LowSteeringOilPressureDumper")]
public const int Breakdown_LowSteeringOilPressureDumper = 614;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "LowTransmissionOilPressureDumper")]
public const int Breakdown_LowTransmissionOilPressureDumper = 615;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "LowEngineOilPressureDumper")]
public const int Breakdown_LowEngineOilPressureDumper = 616;
/// <summary>
/// The three AGX conditions take 627 to 629, after Machinery_AuxBrake (626).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighHydraulicOilTemperatureAGX")]
public const int Breakdown_HighHydraulicOilTemperatureAGX = 627;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighTransmissionOilTemperatureAGX")]
public const int Breakdown_HighTransmissionOilTemperatureAGX = 628;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighEngineTemperatureAGX")]
public const int Breakdown_HighEngineTemperatureAGX = 629;
/// <summary>
/// Trailer holds three constants at scattered ids: 119, 124 and 582. The brake id 119 has a display
/// name that spells out its trailer-only use, unlike its field name.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Trailer", friendlyName = "A brake only for trailers")]
public const int Trailer_TrailerBrake = 119;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Trailer", friendlyName = "Fifth Wheel")]
public const int Trailer_FifthWheel = 124;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Trailer", friendlyName = "MixerOn")]
public const int Trailer_MixerOn = 582;
/// <summary>
/// The weight presets are percentages in steps of 25 at contiguous ids, so id = 154 + percent / 25;
/// 75 gives 154 + 3 = 157, Cargo_Weight75. Only multiples of 25 from 0 to 100 have an id. With
/// integer division, 60 / 25 is 2, which lands on Weight50's id.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "Weight0")]
public const int Cargo_Weight0 = 154;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "Weight25")]
public const int Cargo_Weight25 = 155;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "Weight50")]
public const int Cargo_Weight50 = 156;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "Weight75")]
public const int Cargo_Weight75 = 157;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "Weight100")]
public const int Cargo_Weight100 = 158;
/// <summary>
/// The load positions come in three runs of three: longitudinal Front, Back, Center at 159 to 161,
/// lateral Left, Right, Center at 162 to 164, and vertical Up, Down, Center at 165 to 167. The
/// center comes last in each run, so the center id of an axis is its first id + 2.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLongitudinalFront")]
public const int Cargo_LoadLongitudinalFront = 159;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLongitudinalBack")]
public const int Cargo_LoadLongitudinalBack = 160;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLongitudinalCenter")]
public const int Cargo_LoadLongitudinalCenter = 161;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLateralLeft")]
public const int Cargo_LoadLateralLeft = 162;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLateralRight")]
public const int Cargo_LoadLateralRight = 163;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLateralCenter")]
public const int Cargo_LoadLateralCenter = 164;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadVerticalUp")]
public const int Cargo_LoadVerticalUp = 165;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadVerticalDown")]
public const int Cargo_LoadVerticalDown = 166;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadVerticalCenter")]
public const int Cargo_LoadVerticalCenter = 167;
/// <summary>
/// The viscosity ids are Low 168, High 169 and Mid 170, so they do not rise with viscosity. Map
/// them by name rather than by offset.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LowViscosity")]
public const int Cargo_LowViscosity = 168;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "HighViscosity")]
public const int Cargo_HighViscosity = 169;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "MidViscosity")]
public const int Cargo_MidViscosity = 170;
/// <summary>
/// IncreaseWeight and DecreaseWeight are 351 and 352. They are separate from the fixed percentage
/// presets at 154 to 158.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "IncreaseWeight")]
public const int Cargo_IncreaseWeight = 351;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "DecreaseWeight")]
public const int Cargo_DecreaseWeight = 352;
/// <summary>
/// The scenery cargo weights follow the same 25-step pattern but start at 518, so id = 518 +
/// percent / 25 (50 gives 520). Each scenery id is the matching Cargo_Weight id + 364, for example
/// 156 + 364 = 520.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "SceneryCargoWeight0")]
public const int Cargo_SceneryCargoWeight0 = 518;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "SceneryCargoWeight25")]
public const int Cargo_SceneryCargoWeight25 = 519;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "SceneryCargoWeight50")]
public const int Cargo_SceneryCargoWeight50 = 520;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "SceneryCargoWeight75")]
public const int Cargo_SceneryCargoWeight75 = 521;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "SceneryCargoWeight100")]
public const int Cargo_SceneryCargoWeight100 = 522;
/// <summary>
/// ResetTerrains is 635, well away from the other Cargo ids. The 634 below it is not used by any
/// field here.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "ResetTerrains")]
public const int Cargo_ResetTerrains = 635;
/// <summary>
/// ABS, ASR, ESP and DifferentialLock take 64 to 67. The per-axle lock actions DiffLockForward,
/// DiffLockLong and DiffLockRear are separate ids at 486 to 488.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "ABS")]
public const int Special_Systems_ABS = 64;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "ASR")]
public const int Special_Systems_ASR = 65;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "ESP")]
public const int Special_Systems_ESP = 66;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "DifferentialLock")]
public const int Special_Systems_DifferentialLock = 67;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "Main Door")]
public const int Special_Systems_MainDoor = 122;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "Secondary Doors")]
public const int Special_Systems_SecondaryDoors = 123;
/// <summary>
/// TransferBoxHigh and TransferBoxLow are 484 and 485, and the DiffLock trio continues at 486 to
/// 488. The doors at 122 and 123 are the only other Special Systems ids.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "TransferBoxHigh")]
public const int Special_Systems_TransferBoxHigh = 484;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "TransferBoxLow")]
public const int Special_Systems_TransferBoxLow = 485;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "DiffLockForward")]
public const int Special_Systems_DiffLockForward = 486;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "DiffLockLong")]
public const int Special_Systems_DiffLockLong = 487;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "DiffLockRear")]
public const int Special_Systems_DiffLockRear = 488;
/// <summary>
/// ChangeDaytime (63) and ChangeWeather (97) step through conditions. The fixed setters for time
/// and weather are in 126 to 135.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ChangeDaytime")]
public const int Environment_ChangeDaytime = 63;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ChangeWeather")]
public const int Environment_ChangeWeather = 97;
/// <summary>
/// Fog, Oil and DegradedAsphalt take 106 to 108, and Aquaplaning is 125. These are surface and
/// visibility actions, not part of the time or weather runs.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "Fog")]
public const int Environment_Fog = 106;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "Oil")]
public const int Environment_Oil = 107;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "DegradedAsphalt")]
public const int Environment_DegradedAsphalt = 108;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "Aquaplaning")]
public const int Environment_Aquaplaning = 125;
/// <summary>
/// The times of day are Day 126, Dusk 127, Night 128 and Dawn 129. Cycling forward with id + 1 must
/// wrap from 129 back to 126, since 130 is SetWeatherSunny.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetTimeDay")]
public const int Environment_SetTimeDay = 126;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetTimeDusk")]
public const int Environment_SetTimeDusk = 127;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetTimeNight")]
public const int Environment_SetTimeNight = 128;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetTimeDawn")]
public const int Environment_SetTimeDawn = 129;
/// <summary>
/// The weather setters Sunny, Rainy, Cloudy, Icy, Hail and Snow run 130 to 135. Cycling within them
/// must wrap from 135 back to 130, since 136 is SetIntensityLow.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherSunny")]
public const int Environment_SetWeatherSunny = 130;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherRainy")]
public const int Environment_SetWeatherRainy = 131;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherCloudy")]
public const int Environment_SetWeatherCloudy = 132;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherIcy")]
public const int Environment_SetWeatherIcy = 133;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherHail")]
public const int Environment_SetWeatherHail = 134;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherSnow")]
public const int Environment_SetWeatherSnow = 135;
/// <summary>
/// The weather intensity presets Low, Mid and High are 136 to 138, so a level from 1 to 3 maps to
/// 135 + level. There is no None preset here, and the relative Up and Down steps are 212 and 213.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetIntensityLow")]
public const int Environment_SetIntensityLow = 136;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetIntensityMid")]
public const int Environment_SetIntensityMid = 137;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetIntensityHigh")]
public const int Environment_SetIntensityHigh = 138;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "UpIntensityWeather")]
public const int Environment_UpIntensityWeather = 212;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "DownIntensityWeather")]
public const int Environment_DownIntensityWeather = 213;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "DustCloud")]
public const int Environment_DustCloud = 225;
/// <summary>
/// The snow thickness ids 226 to 229 stand for 0, 15, 30 and 40. These thicknesses are not evenly
/// spaced, so a thickness can't be turned into an id by arithmetic; 30 maps to 228 and 40 to 229.
/// DustCloud (225) sits just before them.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ThicknessSnow0")]
public const int Environment_ThicknessSnow0 = 226;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ThicknessSnow15")]
public const int Environment_ThicknessSnow15 = 227;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ThicknessSnow30")]
public const int Environment_ThicknessSnow30 = 228;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ThicknessSnow40")]
public const int Environment_ThicknessSnow40 = 229;
/// <summary>
/// Lateral Adherence is 321, a single id between the TravelerManagementClean (320) and User (322)
/// values.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "Lateral Adherence")]
public const int Environment_Lateral_Adherence = 321;
/// <summary>
/// The compass wind ids are West 359, East 360, South 361 and North 362. Opposite directions are
/// adjacent pairs, so id ^ 1 does not give the opposite: 359 ^ 1 is 358, Debug_Control_Mode. Pair
/// them by name instead.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWestWind")]
public const int Environment_SetWestWind = 359;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetEastWind")]
public const int Environment_SetEastWind = 360;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetSouthWind")]
public const int Environment_SetSouthWind = 361;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetNorthWind")]
public const int Environment_SetNorthWind = 362;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "UpIntensityWind")]
public const int Environment_UpIntensityWind = 363;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "DownIntensityWind")]
public const int Environment_DownIntensityWind = 364;
/// <summary>
/// The fixed wind intensities are Low 365, Medium 366, High 367 and None 368, so None comes last.
/// Mapping a level from 0 to 3 by 365 + level would give Low for 0 instead of None. The relative Up
/// and Down steps are 363 and 364.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetLowIntensityWind")]
public const int Environment_SetLowIntensityWind = 365;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetMediumIntensityWind")]
public const int Environment_SetMediumIntensityWind = 366;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetHighIntensityWind")]
public const int Environment_SetHighIntensityWind = 367;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetNoneIntensityWind")]
public const int Environment_SetNoneIntensityWind = 368;
/// <summary>
/// Blade Up and Down are 236 and 237. The four turn actions at 238 to 241 go left blade to the
/// left, left blade to the right, right blade to the left, right blade to the right. So id = 238 +
/// 2 × blade + direction, with each of blade and direction 0 or 1; right blade turning right gives
/// 238 + 2 + 1 = 241.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Blade Up")]
public const int SnowPlow_Blade_Up = 236;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Blade Down")]
public const int SnowPlow_Blade_Down = 237;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Turn Left Blade To The Left")]
public const int SnowPlow_Turn_Left_Blade_To_The_Left = 238;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Turn Left Blade To The Right")]
public const int SnowPlow_Turn_Left_Blade_To_The_Right = 239;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Turn Right Blade To The Left")]
public const int SnowPlow_Turn_Right_Blade_To_The_Left = 240;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Turn Right Blade To The Right")]
public const int SnowPlow_Turn_Right_Blade_To_The_Right = 241;
/// <summary>
/// Snowplow Emergency Lights is 247. Blade Control, Floating Mode and Salt Control are 249 to 251,
/// and Salt Spreader Level is 259. The 248 between them is Lights_Snowplow_Rotary_Lights, and
/// SnowPlow_Floating_Mode (250) is separate from Machinery_FloatingMode (588).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Snowplow Emergency Lights")]
public const int SnowPlow_Snowplow_Emergency_Lights = 247;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Blade Control")]
public const int SnowPlow_Blade_Control = 249;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Floating Mode")]
public const int SnowPlow_Floating_Mode = 250;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Salt Control")]
public const int SnowPlow_Salt_Control = 251;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Salt Spreader Level")]
public const int SnowPlow_Salt_Spreader_Level = 259;
/// <summary>
/// The mirror adjustment axes and mode are 244 to 246. The two regulation actions at 461 and 462
/// are separate from both these and the Vehicle rearview ids.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Rearviews", friendlyName = "Horizontal Adjustment")]
public const int Rearviews_HorizontalAdjustment = 244;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Rearviews", friendlyName = "Vertical Adjustment")]
public const int Rearviews_VerticalAdjustment = 245;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Rearviews", friendlyName = "Adjustment Mode")]
public const int Rearviews_AdjustmentMode = 246;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Rearviews", friendlyName = "CheckMirrorRegulation")]
public const int Rearviews_CheckMirrorRegulation = 461;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Rearviews", friendlyName = "RandomMirrorRegulation")]
public const int Rearviews_RandomMirrorRegulation = 462;
/// <summary>
/// Machinery has the most constants of any category, spread over runs from 252 to 641. Boom through
/// Swing fill 252 to 258, and the next Machinery id, 269, comes after SnowPlow, Pickup, Lights and
/// Breakdown values.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Boom")]
public const int Machinery_Boom = 252;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Bucket")]
public const int Machinery_Bucket = 253;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Dump")]
public const int Machinery_Dump = 254;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "LeftTrack")]
public const int Machinery_LeftTrack = 255;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RightTrack")]
public const int Machinery_RightTrack = 256;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Stick")]
public const int Machinery_Stick = 257;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Swing")]
public const int Machinery_Swing = 258;
/// <summary>
/// The single-axis SideshiftMQ (297), StabilizerLeft (298) and StabilizerRight (303) are distinct
/// from their directional versions: SideshiftMQLeft and Right (269 and 270), StabilizerLeftUp and
/// Down (271 and 272), and StabilizerRightUp and Down (276 and 277).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SideshiftMQLeft")]
public const int Machinery_SideshiftMQLeft = 269;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SideshiftMQRight")]
public const int Machinery_SideshiftMQRight = 270;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerLeftUp")]
public const int Machinery_StabilizerLeftUp = 271;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerLeftDown")]
public const int Machinery_StabilizerLeftDown = 272;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BackhoeMode")]
public const int Machinery_BackhoeMode = 273;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "WorkLights")]
public const int Machinery_WorkLights = 274;
/// <summary>
/// RabbitTurtleMode (275) is a separate id from RabbitMode (301) and TurtleMode (302). It is also
/// separate from LogSim_Turtle (317), LogSim_Rabbit (438) and Crane_RabbitCrane (647), so each
/// vehicle family's speed toggle must be read by its own id.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RabbitTurtleMode")]
public const int Machinery_RabbitTurtleMode = 275;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerRightUp")]
public const int Machinery_StabilizerRightUp = 276;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerRightDown")]
public const int Machinery_StabilizerRightDown = 277;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "HandAccelerator")]
public const int Machinery_HandAccelerator = 278;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BucketLocked")]
public const int Machinery_BucketLocked = 279;
/// <summary>
/// ForwardsTrack through StabilizerLeft fill 290 to 298. No field here uses 299 or 300, so the run
/// picks up again at RabbitMode (301).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "ForwardsTrack")]
public const int Machinery_ForwardsTrack = 290;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SidewaysTrack")]
public const int Machinery_SidewaysTrack = 291;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RipperLift")]
public const int Machinery_RipperLift = 292;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RipperTilt")]
public const int Machinery_RipperTilt = 293;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BladeLift")]
public const int Machinery_BladeLift = 294;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BladeTilt")]
public const int Machinery_BladeTilt = 295;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Decelerator")]
public const int Machinery_Decelerator = 296;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SideshiftMQ")]
public const int Machinery_SideshiftMQ = 297;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerLeft")]
public const int Machinery_StabilizerLeft = 298;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RabbitMode")]
public const int Machinery_RabbitMode = 301;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "TurtleMode")]
public const int Machinery_TurtleMode = 302;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerRight")]
public const int Machinery_StabilizerRight = 303;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RpmHandler")]
public const int Machinery_RpmHandler = 492;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "CruiseMode")]
public const int Machinery_CruiseMode = 493;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RetarderMode")]
public const int Machinery_RetarderMode = 494;
/// <summary>
/// The display name contains '&amp;', which can't appear in a C# identifier; the field name has an
/// underscore in its place. The id is 495.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SetSpeed&SpeedDown")]
public const int Machinery_SetSpeed_SpeedDown = 495;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SpeedUp")]
public const int Machinery_SpeedUp = 496;
/// <summary>
/// EnableFloatingDump is 497, and the three FixDump actions, Up, Down and Position, are 507 to 509.
/// Machinery's 492 to 517 run has no gaps.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "EnableFloatingDump")]
public const int Machinery_EnableFloatingDump = 497;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "LoadingBrake")]
public const int Machinery_LoadingBrake = 498;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RetarderPedal")]
public const int Machinery_RetarderPedal = 499;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "IdleMode")]
public const int Machinery_IdleMode = 500;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BlockSticks")]
public const int Machinery_BlockSticks = 501;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SkipIgnitionBlock")]
public const int Machinery_SkipIgnitionBlock = 502;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "OpenBucket")]
public const int Machinery_OpenBucket = 503;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "CloseBucket")]
public const int Machinery_CloseBucket = 504;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "HeavyLoadMode")]
public const int Machinery_HeavyLoadMode = 505;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "AguilonMode")]
public const int Machinery_AguilonMode = 506;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "FixDumpUp")]
public const int Machinery_FixDumpUp = 507;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "FixDumpDown")]
public const int Machinery_FixDumpDown = 508;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "FixDumpPosition")]
public const int Machinery_FixDumpPosition = 509;
/// <summary>
/// EcoMode, PowerMode and MaxPowerMode are 510 to 512 in rising power, so a level from 0 to 2 maps
/// to 510 + level. SwingPriority, EqualPriority and BoomPriority follow at 514 to 516, after
/// GrillsDry (513).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "EcoMode")]
public const int Machinery_EcoMode = 510;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "PowerMode")]
public const int Machinery_PowerMode = 511;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MaxPowerMode")]
public const int Machinery_MaxPowerMode = 512;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "GrillsDry")]
public const int Machinery_GrillsDry = 513;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SwingPriority")]
public const int Machinery_SwingPriority = 514;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "EqualPriority")]
public const int Machinery_EqualPriority = 515;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BoomPriority")]
public const int Machinery_BoomPriority = 516;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "DisableSafetySpeedLimiter")]
public const int Machinery_DisableSafetySpeedLimiter = 517;
/// <summary>
/// SwingBlocked (536) and InputsBlocked (539) are separate from BlockSticks (501).
/// LogSim_ForkOpenClose takes 538 between them.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SwingBlocked")]
public const int Machinery_SwingBlocked = 536;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "InputsBlocked")]
public const int Machinery_InputsBlocked = 539;
/// <summary>
/// The motograder ids start at 540 and 541, skip 542, and continue at 543 to 550. The lift-cylinder
/// pair therefore begins at 543, not 542.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MotograderArticulation")]
public const int Machinery_MotograderArticulation = 540;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MotograderFrontWheelsLean")]
public const int Machinery_MotograderFrontWheelsLean = 541;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MotograderLiftCylinderLeft")]
public const int Machinery_MotograderLiftCylinderLeft = 543;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MotograderLiftCylinderRight")]
public const int Machinery_MotograderLiftCylinderRight = 544;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MotograderDrawbarShift")]
public const int Machinery_MotograderDrawbarShift = 545;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MotograderCircleRotation")]
public const int Machinery_MotograderCircleRotation = 546;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MotograderMoldboardTip")]
public const int Machinery_MotograderMoldboardTip = 547;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MotograderMoldboardSideShift")]
public const int Machinery_MotograderMoldboardSideShift = 548;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MotograderArticulationAutoCenter")]
public const int Machinery_MotograderArticulationAutoCenter = 549;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MotograderFrontWheelsSteering")]
public const int Machinery_MotograderFrontWheelsSteering = 550;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "IsoSaeMode")]
public const int Machinery_IsoSaeMode = 551;
/// <summary>
/// CruiseRetarderMode is 580, separate from CruiseMode (493) and RetarderMode (494). EmergencyBrake
/// through FloatingMode then run 583 to 588.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "CruiseRetarderMode")]
public const int Machinery_CruiseRetarderMode = 580;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "EmergencyBrake")]
public const int Machinery_EmergencyBrake = 583;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "FrontBrakesOn")]
public const int Machinery_FrontBrakesOn = 584;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "LockedThrottle")]
public const int Machinery_LockedThrottle = 585;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "ProgressiveGearUp")]
public const int Machinery_ProgressiveGearUp = 586;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "ProgressiveGearDown")]
public const int Machinery_ProgressiveGearDown = 587;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "FloatingMode")]
public const int Machinery_FloatingMode = 588;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BenchmarkSet")]
public const int Machinery_BenchmarkSet = 590;
/// <summary>
/// The KickOut ids come in two runs of four, boom at 593 to 596 and bucket at 597 to 600, each
/// ordered base, Save, Top, Bottom. A bucket id is the matching boom id + 4; KickOutBoomTop 595 + 4
/// = 599, KickOutBucketTop.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "KickOutBoom")]
public const int Machinery_KickOutBoom = 593;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "KickOutBoomSave")]
public const int Machinery_KickOutBoomSave = 594;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "KickOutBoomTop")]
public const int Machinery_KickOutBoomTop = 595;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "KickOutBoomBottom")]
public const int Machinery_KickOutBoomBottom = 596;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "KickOutBucket")]
public const int Machinery_KickOutBucket = 597;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "KickOutBucketSave")]
public const int Machinery_KickOutBucketSave = 598;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "KickOutBucketTop")]
public const int Machinery_KickOutBucketTop = 599;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "KickOutBucketBottom")]
public const int Machinery_KickOutBucketBottom = 600;
/// <summary>
/// EndOfTruck and HydraulicLock are 601 and 602. ParkingBrakeTest (617) sits after the Breakdown
/// dumper run.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "EndOfTruck")]
public const int Machinery_EndOfTruck = 601;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "HydraulicLock")]
public const int Machinery_HydraulicLock = 602;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "ParkingBrakeTest")]
public const int Machinery_ParkingBrakeTest = 617;
/// <summary>
/// IncreaseARCSpeed, DecreaseARCSpeed and ActivateARC take 618 to 620, directly before
/// Menu_EraseNum (621).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "IncreaseARCSpeed")]
public const int Machinery_IncreaseARCSpeed = 618;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "DecreaseARCSpeed")]
public const int Machinery_DecreaseARCSpeed = 619;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "ActivateARC")]
public const int Machinery_ActivateARC = 620;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "AuxBrake")]
public const int Machinery_AuxBrake = 626;
/// <summary>
/// EngineBrake (630) and BladeRotation (631) follow the AGX breakdowns, and AuxBrake (626) precedes
/// them. None of these brakes share ids with Vehicle_Brake (0) or Machinery_EmergencyBrake (583).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "EngineBrake")]
public const int Machinery_EngineBrake = 630;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BladeRotation")]
public const int Machinery_BladeRotation = 631;
/// <summary>
/// BladeBack, BladeFront and BladeCentral are 637 to 639. They are separate from BladeLift and
/// BladeTilt (294 and 295) and from BladeRotation (631). ReleaseLinkBar (641) follows Menu_Logout
/// (640).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BladeBack")]
public const int Machinery_BladeBack = 637;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BladeFront")]
public const int Machinery_BladeFront = 638;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BladeCentral")]
public const int Machinery_BladeCentral = 639;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "ReleaseLinkBar")]
public const int Machinery_ReleaseLinkBar = 641;
/// <summary>
/// Pickup holds three constants at 264 to 266. No field here uses 260 to 263 just below them.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Pickup", friendlyName = "Transmission1")]
public const int Pickup_Transmission1 = 264;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Pickup", friendlyName = "Transmission2")]
public const int Pickup_Transmission2 = 265;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Pickup", friendlyName = "Chains")]
public const int Pickup_Chains = 266;
/// <summary>
/// The Rewired category is 'TrainingManager Action Category', but the fields use the prefix
/// Training_Manager_Editor_, so the category text and the field prefix differ. LeftClick through
/// Zoom are 280 to 289, and the remaining editor ids are 319, 381 to 383, 394 and 553.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "LeftClick")]
public const int Training_Manager_Editor_LeftClick = 280;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "RightClick")]
public const int Training_Manager_Editor_RightClick = 281;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "PanHorizontal")]
public const int Training_Manager_Editor_PanHorizontal = 282;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "PanVertical")]
public const int Training_Manager_Editor_PanVertical = 283;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "Strafe")]
public const int Training_Manager_Editor_Strafe = 284;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "Acel")]
public const int Training_Manager_Editor_Acel = 285;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "RotatePitch")]
public const int Training_Manager_Editor_RotatePitch = 286;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "RotateYaw")]
public const int Training_Manager_Editor_RotateYaw = 287;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "FastMovement")]
public const int Training_Manager_Editor_FastMovement = 288;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "Zoom")]
public const int Training_Manager_Editor_Zoom = 289;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "CenterClick")]
public const int Training_Manager_Editor_CenterClick = 319;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "Undo")]
public const int Training_Manager_Editor_Undo = 381;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "Redo")]
public const int Training_Manager_Editor_Redo = 382;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "Escape")]
public const int Training_Manager_Editor_Escape = 383;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "CenterCamera")]
public const int Training_Manager_Editor_CenterCamera = 394;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "CameraSpeedUp")]
public const int Training_Manager_Editor_CameraSpeedUp = 553;
/// <summary>
/// Continue (396) is the only constant in the Training Manager Runtime category, and
/// Exercise_EscapePressed (101) is the only one in Exercise. Training_Manager_Editor_Escape (383)
/// is a separate id from both.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Training Manager Runtime", friendlyName = "Continue")]
public const int Training_Manager_Runtime_Continue = 396;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Exercise", friendlyName = "EscapePressed")]
public const int Exercise_EscapePressed = 101;
/// <summary>
/// LogSim opens with Lift through RetractableForkForwardshift at 305 to 315. No field here uses
/// 316, and TinesPoints (318) is listed before Turtle (317). AccesorieControl is spelled that way
/// in the field and the display name.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "Lift")]
public const int LogSim_Lift = 305;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "Tilt")]
public const int LogSim_Tilt = 306;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "SideShift")]
public const int LogSim_SideShift = 307;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "ForwardShift")]
public const int LogSim_ForwardShift = 308;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "LowGas")]
public const int LogSim_LowGas = 309;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "WaBrake")]
public const int LogSim_WaBrake = 310;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "AccesorieControl")]
public const int LogSim_AccesorieControl = 311;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "RetractableForkTilt")]
public const int LogSim_RetractableForkTilt = 312;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "RetractableForkLift")]
public const int LogSim_RetractableForkLift = 313;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "RetractableForkSideshift")]
public const int LogSim_RetractableForkSideshift = 314;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "RetractableForkForwardshift")]
public const int LogSim_RetractableForkForwardshift = 315;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "TinesPoints")]
public const int LogSim_TinesPoints = 318;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "Turtle")]
public const int LogSim_Turtle = 317;
/// <summary>
/// Rabbit (438) is not adjacent to Turtle (317). It opens the LogSim run 438 to 446, which
/// continues with InchingPedal and the gearbox modes.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "Rabbit")]
public const int LogSim_Rabbit = 438;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "InchingPedal")]
public const int LogSim_InchingPedal = 439;
/// <summary>
/// GearboxModeF, GearboxModeR and GearboxModeN are 440 to 442. They are separate from the Gearbox
/// category's Drive (93), Reverse (91) and Neutral (92), so one input does not satisfy both sets.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "GearboxModeF")]
public const int LogSim_GearboxModeF = 440;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "GearboxModeR")]
public const int LogSim_GearboxModeR = 441;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "GearboxModeN")]
public const int LogSim_GearboxModeN = 442;
/// <summary>
/// The digits in these two field names appear exactly as in the display names and are part of the
/// identifiers; the ids are 443 and 444. ForkClose, ForkFar (445 and 446) and ForkOpenClose (538)
/// follow.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "Steer_0_180_Horizontal")]
public const int LogSim_Steer_0_180_Horizontal = 443;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "Steer_90_270_Vertical")]
public const int LogSim_Steer_90_270_Vertical = 444;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "ForkClose")]
public const int LogSim_ForkClose = 445;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "ForkFar")]
public const int LogSim_ForkFar = 446;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "ForkOpenClose")]
public const int LogSim_ForkOpenClose = 538;
/// <summary>
/// The breathalyzer presets None, Low, Medium and High rise from 322 to 325, so a level from 0 to 3
/// maps to 322 + level (level 3 gives 325, BreathalyzerHighLevel).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerNoneLevel")]
public const int User_BreathalyzerNoneLevel = 322;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerLowLevel")]
public const int User_BreathalyzerLowLevel = 323;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerMediumLevel")]
public const int User_BreathalyzerMediumLevel = 324;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerHighLevel")]
public const int User_BreathalyzerHighLevel = 325;
/// <summary>
/// The tiredness presets have no Low level: None is 326, Medium 327 and High 328. A 0 to 3 scale
/// like the breathalyzer's does not carry over; index 1 lands on Medium.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "User", friendlyName = "TirednessNoneLevel")]
public const int User_TirednessNoneLevel = 326;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "User", friendlyName = "TirednessMediumLevel")]
public const int User_TirednessMediumLevel = 327;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "User", friendlyName = "TirednessHighLevel")]
public const int User_TirednessHighLevel = 328;
/// <summary>
/// The relative steps are 369 and 370 for breathalyzer Up and Down and 371 and 372 for tiredness Up
/// and Down. They are separate ids from the fixed presets.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerLevelUp")]
public const int User_BreathalyzerLevelUp = 369;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerLevelDown")]
public const int User_BreathalyzerLevelDown = 370;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "User", friendlyName = "TirednessLevelUp")]
public const int User_TirednessLevelUp = 371;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "User", friendlyName = "TirednessLevelDown")]
public const int User_TirednessLevelDown = 372;
/// <summary>
/// The five passenger request actions run 373 to 377, with the handicapped variant one above the
/// common one in each pair. So the handicapped id is the common id + 1 (373 + 1 = 374,
/// StopRequestedByHandicapped).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Passenger", friendlyName = "StopRequestedByCommon")]
public const int Passenger_StopRequestedByCommon = 373;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Passenger", friendlyName = "StopRequestedByHandicapped")]
public const int Passenger_StopRequestedByHandicapped = 374;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Passenger", friendlyName = "UploadRequestedByCommon")]
public const int Passenger_UploadRequestedByCommon = 375;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Passenger", friendlyName = "UploadRequestedByHandicapped")]
public const int Passenger_UploadRequestedByHandicapped = 376;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Passenger", friendlyName = "ReleasePassengersRequests")]
public const int Passenger_ReleasePassengersRequests = 377;
/// <summary>
/// The four air levers run 556 to 559, so lever n from 1 to 4 maps to 555 + n (n = 3 gives 558).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AirConditioning", friendlyName = "AirLever1")]
public const int AirConditioning_AirLever1 = 556;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AirConditioning", friendlyName = "AirLever2")]
public const int AirConditioning_AirLever2 = 557;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AirConditioning", friendlyName = "AirLever3")]
public const int AirConditioning_AirLever3 = 558;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AirConditioning", friendlyName = "AirLever4")]
public const int AirConditioning_AirLever4 = 559;
/// <summary>
/// FanSpeed0 is 560 and FanSpeed1 is 562, with AirSwitch (561) between them, so the fan speeds are
/// not adjacent. AirSwitch is listed last here although its id is in the middle.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AirConditioning", friendlyName = "FanSpeed0")]
public const int AirConditioning_FanSpeed0 = 560;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AirConditioning", friendlyName = "FanSpeed1")]
public const int AirConditioning_FanSpeed1 = 562;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AirConditioning", friendlyName = "AirSwitch")]
public const int AirConditioning_AirSwitch = 561;
/// <summary>
/// The tire pressure presets are Road 576, Trail 577 and Sand 578, while CriticTirePressure is 570.
/// The inflation states are On 571, Load 574 and StandBy 575, and no field here uses 572 or 573.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AutomaticInflation", friendlyName = "RoadTirePressure")]
public const int AutomaticInflation_RoadTirePressure = 576;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AutomaticInflation", friendlyName = "TrailTirePressure")]
public const int AutomaticInflation_TrailTirePressure = 577;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AutomaticInflation", friendlyName = "SandTirePressure")]
public const int AutomaticInflation_SandTirePressure = 578;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AutomaticInflation", friendlyName = "CriticTirePressure")]
public const int AutomaticInflation_CriticTirePressure = 570;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AutomaticInflation", friendlyName = "InflationOn")]
public const int AutomaticInflation_InflationOn = 571;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AutomaticInflation", friendlyName = "InflationLoad")]
public const int AutomaticInflation_InflationLoad = 574;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "AutomaticInflation", friendlyName = "InflationStandBy")]
public const int AutomaticInflation_InflationStandBy = 575;
/// <summary>
/// Aux holds three constants at 623 to 625: MuteSound, PlatformEmergencyStop and PlatformSpeed.
/// PlatformEmergencyStop is a separate id from Vehicle_EmergencyStop (452).
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Aux", friendlyName = "MuteSound")]
public const int Aux_MuteSound = 623;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Aux", friendlyName = "PlatformEmergencyStop")]
public const int Aux_PlatformEmergencyStop = 624;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Aux", friendlyName = "PlatformSpeed")]
public const int Aux_PlatformSpeed = 625;
/// <summary>
/// The crane actions run 642 to 647 without a gap and are the highest ids in the class. RabbitCrane
/// (647) is the maximum value, so code that sizes an array by the largest action id needs 648 slots
/// to index every constant.
/// </summary>
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Crane", friendlyName = "BoomTelescopic")]
public const int Crane_BoomTelescopic = 642;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Crane", friendlyName = "BoomLift")]
public const int Crane_BoomLift = 643;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Crane", friendlyName = "CraneRotation")]
public const int Crane_CraneRotation = 644;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Crane", friendlyName = "HookLift")]
public const int Crane_HookLift = 645;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Crane", friendlyName = "HookCamera")]
public const int Crane_HookCamera = 646;
[Rewired.Dev.ActionIdFieldInfo(categoryName = "Crane", friendlyName = "RabbitCrane")]
public const int Crane_RabbitCrane = 647;
}
