using System;

namespace OfficeServer
{
    /// <summary>
    /// The login of a user while a program runs: which program (SessionID), which office, and when
    /// the program last renewed it.
    /// </summary>
    public class Logins
    {
        public string UserID { get; set; }
        public string SessionID { get; set; }
        public string OfficeID { get; set; }
        public DateTime LastActive { get; set; }
    }
}
