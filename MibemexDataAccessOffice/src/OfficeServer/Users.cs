using System;

namespace OfficeServer
{
    public class Users
    {
        public string UserID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public bool Archive { get; set; }
        /// <summary>Salt and PBKDF2 hash of the password, both Base64, joined by ':'.</summary>
        public string Password { get; set; }
        public bool Locked { get; set; }
        public DateTime RevisionDate { get; set; }
    }
}
