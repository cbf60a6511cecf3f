/*
 * Internal value type bundling one visit send log entry: source visit, office and revision beside
 * target visit and office.
 */
using System;

namespace Cydario.Visit_Summaries
{
    /// <summary>
    /// Structure for visit send data for StoreVisitSendLogEntry
    /// </summary>
    struct VisitSendLogData
    {
        /// <summary>
        /// In a default instance every string is null and each Int32 zero.
        /// </summary>
        public string SourceVisitID;
        public Int32 SourceSecondaryID;
        public string SourceOfficeID;
        public string SourceOfficeName;
        public Int32 SourceRevision;
        public string TargetVisitID;
        public Int32 TargetSecondaryID;
        public string TargetOfficeID;
        public string TargetOfficeName;
        public DateTime RevisionDate;
    }
}
