/*
 * Server row for one office's modifier code, with its description, an archive flag and a revision
 * number and date.
 */
using System;

namespace OfficeServer
{
    public class Modifiers
    {
        public string ModifierID { get; set; }
        public string OfficeID { get; set; }
        public string Modifier { get; set; }
        public string Description { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }
    }
}
