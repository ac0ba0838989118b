using TellaDor.HUD;

namespace Host
{
    public static partial class Vehicles
    {
        // The motor grader's panels (the CAT 140's, the code's only ones of a grader) on the database's grader, the CAT 120:
        // the product has no CAT 140 id
        internal static void GraderScreen()
        {
            Kinds.Screen(Grader, screen =>
            {
                Kinds.Panel<HDES_PI_140_DisplayScreen, HCOM_PI_140_DisplayScreen>(screen, "DisplayScreen");
                Kinds.Panel<HDES_PI_140_Icons, HCOM_PI_140_Icons>(screen, "Icons");
                Kinds.Panel<HDES_PI_140_MachineImage, HCOM_PI_140_MachineImage>(screen, "MachineImage");
                Kinds.Panel<HDES_PI_140_ArticulationPositionNorm, HCOM_PI_140_ArticulationPositionNorm>(screen, "Articulation");
                Kinds.Panel<HDES_PI_140_Servos, HCOM_PI_140_Servos>(screen, "Servos");
            });
        }
    }
}
