using System;

namespace Mibemex
{
    /// <summary>
    /// A failure of the program's own data layer (such as a database of another version) that the
    /// login screen answers with the database version dialog.
    /// </summary>
    public class mibemexException : Exception
    {
        public mibemexException(string message) : base(message) { }
    }
}
