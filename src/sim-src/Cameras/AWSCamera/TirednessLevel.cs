/*
 * Three tiredness levels, from none to high, that the camera service passes on to its main camera.
 */
namespace TellaDor.Services
{
    public enum TirednessLevel
    {
        NONE,
        MEDIUM,
        HIGH
    }
}
