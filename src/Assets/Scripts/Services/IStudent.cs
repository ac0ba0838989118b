namespace TellaDor.Services
{
    /// <summary>The trainee of the session.</summary>
    public interface IStudent
    {
        string Name { get; set; }

        /// <summary>The identity number typed at the login (CIP or CPF).</summary>
        string CIP { get; set; }
    }
}
