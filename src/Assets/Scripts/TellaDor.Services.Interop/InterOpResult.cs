/*
 * Immutable result of an interop call: a return code, a message, whether to interrupt, and an
 * optional exception.
 */
using System;

namespace TellaDor.Services.Interop
{
    public class InterOpResult
    {
        public int ReturnCode { get; }
        public string Message { get; }
        public bool HasToInterrupt { get; }
        public Exception InnerException { get; }

        /// <summary>
        /// Leaves every property at its default: code 0, a null message, false and no exception.
        /// </summary>
        public InterOpResult()
        {

        }

        public InterOpResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt) : this(m_ReturnCode, m_Message, m_HasToInterrupt, null)
        {

        }

        public InterOpResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt, Exception m_InnerException)
        {
            ReturnCode = m_ReturnCode;
            Message = m_Message;
            HasToInterrupt = m_HasToInterrupt;
            InnerException = m_InnerException;
        }
    }
}
