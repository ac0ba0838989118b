/*
 * Exception whose message carries an error group and a code. The enum overload casts to int and
 * delegates, so error 1, code 7 and message "timeout" yield "[SMK 1.7] timeout".
 */
using System;

namespace TellaDor.Exceptions
{
    public class SMKException : Exception
    {
        public enum Errors
        {
            UnexpectedException = 1,
            Deferred = 2
        }

        public SMKException(Errors error, int code, string message) : this((int)error, code, message)
        {
        }

        public SMKException(int error, int code, string message) : base(string.Format("[SMK {0}.{1}] {2}", error, code, message))
        {
        }
    }
}
