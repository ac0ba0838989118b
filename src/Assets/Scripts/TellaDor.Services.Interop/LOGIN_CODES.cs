namespace TellaDor.Services.Interop
{
    /// <summary>
    /// Códigos de los eventos devueltos por un login o un logout.
    /// </summary>
    public enum LOGIN_CODES
    {
    }
}
