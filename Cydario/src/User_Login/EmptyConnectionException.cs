/*
 * Exception type offering parameterless, message and message-plus-inner constructors that forward
 * their arguments to System.Exception unchanged.
 */
using System;

namespace Cydario.User_Login
{
    class EmptyConnectionException : Exception
    {
        public EmptyConnectionException()
        {
        }

        public EmptyConnectionException(string p) : base(p)
        {
        }

        public EmptyConnectionException(string p, Exception inner) : base(p, inner)
        {
        }
    }
}
