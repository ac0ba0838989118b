using TellaDor.Services.Interop;
using System;

namespace TellaDor.Services.Interop
{
    /// <summary>
    /// Attribute that carries a single path string; the constructor stores it in Path as given.
    /// </summary>
    public class TPSource : Attribute
    {
        public string Path;
        public TPSource(string path)
        {
            this.Path = path;
        }

       
    }
    #region Login

    /// <summary>
    /// Clase que contiene los parametros devueltos
    /// por un login de un usuario.
    /// </summary>
    public class LoginInteropResult : InterOpResult
    {
        /// <summary>
        /// Código del evento devuelto por el login
        /// </summary>
        public LOGIN_CODES loginCodes;

        /// <summary>
        /// Leaves loginCodes at its enum default; the base state comes from InterOpResult's
        /// parameterless constructor.
        /// </summary>
        public LoginInteropResult()
        {

        }
        /// <summary>
        /// Forwards code, message and interrupt flag to InterOpResult; loginCodes keeps its default
        /// and must be set afterwards.
        /// </summary>
        public LoginInteropResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt) : base( m_ReturnCode, m_Message, m_HasToInterrupt)
        {

        }
        /// <summary>
        /// Same as above, also passing the inner exception through to the base.
        /// </summary>
        public LoginInteropResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt, Exception m_InnerException) : base(m_ReturnCode, m_Message, m_HasToInterrupt, m_InnerException)
        {

        }
    }

    /// <summary>
    /// Clase que contiene los parametros devueltos
    /// por un logout de un usuario.
    /// </summary>
    public class LogoutInteropResult : InterOpResult
    {
        /// <summary>
        /// Código del evento devuelto por el login
        /// </summary>
        public LOGIN_CODES loginCodes;

        public LogoutInteropResult()
        {

        }
        /// <summary>
        /// Mirrors the login constructors; loginCodes is not set by any of them.
        /// </summary>
        public LogoutInteropResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt) : base(m_ReturnCode, m_Message, m_HasToInterrupt)
        {

        }
        public LogoutInteropResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt, Exception m_InnerException) : base(m_ReturnCode, m_Message, m_HasToInterrupt, m_InnerException)
        {

        }
    }
    #endregion


}
