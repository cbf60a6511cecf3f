/*
 * Gives callers create, read, update and delete operations on billed-frequency rows through a
 * public facade that forwards each call to an internal data-access class. Each data-access method
 * opens its own context from a shared clsOffice via GetEntity(false), does its work, and saves or
 * reads before that context is disposed. Data moves between callers and the database as
 * clsBilledFrequencyData objects: CopyProperties writes them onto OfficeServer or
 * OfficeServerSqlite entities, and explicit conversion operators turn entities back into data
 * objects. Equality, hashing and change notification on the data object cover the same six fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.BilledFrequency
{
    /// <summary>
    /// Thin facade in which each public method forwards unchanged to the one clsBilledFrequency
    /// built in the constructor, so results, nulls and exceptions come straight from there.
    /// </summary>
    public class BilledFrequency
    {
        private clsOffice cls_Office;
        private clsBilledFrequency cls_BilledFrequency;

        /// <summary>
        /// public interface for displaying / updating BilledFrequency items
        /// </summary>
        public BilledFrequency()
        {
            // One clsOffice is created here and handed to clsBilledFrequency, and every later call
            // on this instance draws its contexts from it.
            cls_Office = new clsOffice();
            cls_BilledFrequency = new clsBilledFrequency(cls_Office);
        }

        public string AddBilledFrequency(clsBilledFrequencyData BFData)
        {
            return cls_BilledFrequency.AddBilledFrequency(BFData);
        }

        public void AddBilledFrequencies(IEnumerable<clsBilledFrequencyData> BFData)
        {
            cls_BilledFrequency.AddBilledFrequencies(BFData);
        }

        public void UpdateBilledFrequency(clsBilledFrequencyData BFData)
        {
            cls_BilledFrequency.UpdateBilledFrequency(BFData);
        }

        public void DeleteBilledFrequency(string _BilledFrequencyID)
        {
            cls_BilledFrequency.DeleteBilledFrequency(_BilledFrequencyID);
        }

        public clsBilledFrequencyData GetBilledFrequency(string _BilledFrequencyID)
        {
            return cls_BilledFrequency.GetBilledFrequency(_BilledFrequencyID);
        }

        public IEnumerable<clsBilledFrequencyData> GetBilledFreqencies(string _OfficeID) 
        {
            return cls_BilledFrequency.GetBilledFreqencies(_OfficeID);
        }
    }
    
    
    /// <summary>
    /// Data access for Billed Frequency Entity
    /// </summary>
    internal class clsBilledFrequency
    {
        /// <summary>
        /// Shared with the facade and used as the source of a fresh context in each method.
        /// </summary>
        private clsOffice cls_Office;

        public clsBilledFrequency(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// Returns the ID already held on BFData rather than a value read back from the database; a
        /// new clsBilledFrequencyData carries a GUID from its constructor.
        /// </summary>
        public string AddBilledFrequency(clsBilledFrequencyData BFData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.BilledFrequency tBilledFrequency = new OfficeServer.BilledFrequency();
                // dest is already a new entity here, so CopyProperties skips its lookup by ID and
                // only copies the six fields onto it.
                clsBilledFrequencyData.CopyProperties(BFData, tBilledFrequency, ef_Office);
                ef_Office.BilledFrequency.Add(tBilledFrequency);
                ef_Office.SaveChanges();
            }

            return BFData.BilledFrequencyID;
        }

        /// <summary>
        /// All items go into one context and are written by a single SaveChanges after the loop, so
        /// nothing is saved until every item has been copied; an empty sequence still reaches
        /// SaveChanges with nothing pending.
        /// </summary>
        public void AddBilledFrequencies(IEnumerable<clsBilledFrequencyData> BFData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                foreach (clsBilledFrequencyData data in BFData)
                {
                    OfficeServer.BilledFrequency tBilledFrequency = new OfficeServer.BilledFrequency();
                    clsBilledFrequencyData.CopyProperties(data, tBilledFrequency, ef_Office);
                    ef_Office.BilledFrequency.Add(tBilledFrequency);
                }
                
                ef_Office.SaveChanges();
            }
        }

        public void UpdateBilledFrequency(clsBilledFrequencyData BFData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // First throws InvalidOperationException when no row has this ID, so updating an
                // unknown ID fails instead of inserting; otherwise the tracked entity is
                // overwritten in place and saved.
                OfficeServer.BilledFrequency tBilledFrequency = ef_Office.BilledFrequency.Where(p => p.BilledFrequencyID == BFData.BilledFrequencyID).First();
                clsBilledFrequencyData.CopyProperties(BFData, tBilledFrequency, ef_Office);
                ef_Office.SaveChanges();
            }
        }

        public void DeleteBilledFrequency(string _BilledFrequencyID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // As in UpdateBilledFrequency, First throws when the ID is not found.
                OfficeServer.BilledFrequency tBillFrequency = ef_Office.BilledFrequency.Where(p => p.BilledFrequencyID == _BilledFrequencyID).First();
                ef_Office.BilledFrequency.Remove(tBillFrequency);
                ef_Office.SaveChanges();
            }
        }

        public clsBilledFrequencyData GetBilledFrequency(string _BilledFrequencyID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // Any and then First run as two queries; the row is converted to a data object
                // inside the using block, so the result does not depend on the context after it is
                // disposed.
                IQueryable<OfficeServer.BilledFrequency> items = ef_Office.BilledFrequency.Where(p => p.BilledFrequencyID == _BilledFrequencyID);
                if (items.Any())
                {
                    return (clsBilledFrequencyData)items.First();
                }
                else
                {
                    // Null tells the caller that no row matched.
                    return null;
                }
            }
        }

        /// <summary>
        /// Copies every row for one office into an array while the context is still open; an office
        /// with no rows returns null, not an empty sequence.
        /// </summary>
        public IEnumerable<clsBilledFrequencyData> GetBilledFreqencies(string _OfficeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                IQueryable<OfficeServer.BilledFrequency> items = ef_Office.BilledFrequency.Where(p => p.OfficeID == _OfficeID);
                
                int cntr = 0;
                if (items.Any())
                {
                    // Count is a separate query from the enumeration below; the array is sized
                    // from it and filled in query order.
                    clsBilledFrequencyData[] results = new clsBilledFrequencyData[items.Count()];

                    foreach (OfficeServer.BilledFrequency BilledFrequency in items)
                    {
                        results[cntr] = (clsBilledFrequencyData)BilledFrequency;
                        cntr++;
                    }

                    return results.AsEnumerable<clsBilledFrequencyData>();
                }
                else
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// Detached copy of a billed-frequency row passed across calls; each setter raises
    /// PropertyChanged only when the new value differs from the stored one.
    /// </summary>
    public class clsBilledFrequencyData
    {
        private string strBilledFrequencyID;
        private string strOfficeID;
        private string strProviderID;
        private string strSpecialityID;
        private string strBilledFrequencyListName;
        private byte[] btBilledFrequencyData;

        public clsBilledFrequencyData()
        {
            // Each new object gets a fresh GUID in 32-hex-digit 'N' form as its ID, which lets
            // AddBilledFrequency return it without reading the database; the other strings start
            // null except the list name, which starts empty.
            BilledFrequencyID = System.Guid.NewGuid().ToString("N");
            OfficeID = null;
            ProviderID = null;
            SpecialityID = null;
            BilledFrequencyListName = "";
            BilledFrequencyData = null;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string BilledFrequencyID
        {
            get { return strBilledFrequencyID; }
            set
            {
                if (strBilledFrequencyID != value)
                {
                    strBilledFrequencyID = value;
                    OnPropertyChanged("BilledFrequencyID");
                }
            }
        }
        public string OfficeID
        {
            get { return strOfficeID; }
            set
            {
                if (strOfficeID != value)
                {
                    strOfficeID = value;
                    OnPropertyChanged("OfficeID");
                }
            }
        }
        public string ProviderID
        {
            get { return strProviderID; }
            set
            {
                if (strProviderID != value)
                {
                    strProviderID = value;
                    OnPropertyChanged("ProviderID");
                }
            }
        }
        public string SpecialityID
        {
            get { return strSpecialityID; }
            set
            {
                if (strSpecialityID != value)
                {
                    strSpecialityID = value;
                    OnPropertyChanged("SpecialityID");
                }
            }
        }
        public string BilledFrequencyListName
        {
            get { return strBilledFrequencyListName; }
            set
            {
                if (strBilledFrequencyListName != value)
                {
                    strBilledFrequencyListName = value;
                    OnPropertyChanged("BilledFrequencyListName");
                }
            }
        }
        /// <summary>
        /// The comparison is by array reference, so assigning a new array holding the same bytes
        /// still raises PropertyChanged.
        /// </summary>
        public byte[] BilledFrequencyData
        {
            get { return btBilledFrequencyData; }
            set
            {
                if (btBilledFrequencyData != value)
                {
                    btBilledFrequencyData = value;
                    OnPropertyChanged("BilledFrequencyData");
                }
            }

        }
 
        /// <summary>
        /// Compares the data object with an iBilledFrequency field by field, matching SpecialityID
        /// against SpecialtyID; byte arrays compare by reference, so two arrays with equal contents
        /// give false.
        /// </summary>
        public static bool operator ==(clsBilledFrequencyData first, iBilledFrequency second)
        {
            bool retval = true;

            // opposite of != 
            // if both objects are the same reference (or both null) -> true
            if (Object.ReferenceEquals(first, second))
            {
                return true;
            }
            else if ((object)first == null || second == null)
            {
                // Reached when only one side is null; casting first to object makes its null check
                // a reference test instead of another call to this operator.
                return false;
            }

            // compare each property
            retval = retval && first.BilledFrequencyID == second.BilledFrequencyID;
            retval = retval && first.OfficeID == second.OfficeID;
            retval = retval && first.ProviderID == second.ProviderID;
            retval = retval && first.SpecialityID == second.SpecialtyID;
            retval = retval && first.BilledFrequencyListName == second.BilledFrequencyListName;
            retval = retval && first.BilledFrequencyData == second.BilledFrequencyData;
            return retval;

        }

        public static bool operator !=(clsBilledFrequencyData first, iBilledFrequency second)
        {
            return !(first == second);
        }
        
        /// <summary>
        /// Null maps to null. The constructor's new GUID is overwritten by the initializer, so the
        /// result keeps the entity's ID.
        /// </summary>
        public static explicit operator clsBilledFrequencyData(OfficeServer.BilledFrequency orig)
        {
            if (orig == null)
            {
                return null;
            }
            
            
            return new clsBilledFrequencyData()
            {
                BilledFrequencyID = orig.BilledFrequencyID,
                OfficeID = orig.OfficeID,
                ProviderID = orig.ProviderID,
                SpecialityID = orig.SpecialtyID,
                BilledFrequencyListName = orig.BilledFrequencyListName,
                BilledFrequencyData = orig.BilledFrequencyData
            };
        }

        /// <summary>
        /// Same mapping as above, for the Sqlite entity type.
        /// </summary>
        public static explicit operator clsBilledFrequencyData(OfficeServerSqlite.BilledFrequency orig)
        {
            if (orig == null)
            {
                return null;
            }
            
            
            return new clsBilledFrequencyData()
            {
                BilledFrequencyID = orig.BilledFrequencyID,
                OfficeID = orig.OfficeID,
                ProviderID = orig.ProviderID,
                SpecialityID = orig.SpecialtyID,
                BilledFrequencyListName = orig.BilledFrequencyListName,
                BilledFrequencyData = orig.BilledFrequencyData
            };
        }
        
        /// <summary>
        /// Copies orig onto dest and returns dest as iBilledFrequency, or null when either is null.
        /// When dest is null and orig is not, the row with orig's ID is looked up in the context,
        /// cast to efOffice or efOfficeSqlite by isOfficeServer, and a new entity is created if
        /// none matches; adding that new entity to a set is left to the caller. dest must be the
        /// entity type that isOfficeServer selects, or the cast below throws.
        /// </summary>
        public static iBilledFrequency CopyProperties(clsBilledFrequencyData orig, object dest,  Microsoft.EntityFrameworkCore.DbContext ef_Office, bool isOfficeServer = true)
        {
            if (dest != null)
            {   
                if (orig == null)
                {
                    // Only the local dest is cleared here; the caller's object is untouched and
                    // null is returned below.
                    dest = null;
                }
            }
            else
            {
                if (orig != null)
                {
                    if (isOfficeServer)
                    {
                        IQueryable<OfficeServer.BilledFrequency> tBilledFrequency =
                            ((efOffice)ef_Office).BilledFrequency.Where(o => o.BilledFrequencyID == orig.BilledFrequencyID);
                        if (tBilledFrequency.Any())
                        {
                            dest = tBilledFrequency.First();
                        }
                    }
                    else
                    {
                        IQueryable<OfficeServerSqlite.BilledFrequency> tBilledFrequency =
                            ((OfficeServerSqlite.efOfficeSqlite)ef_Office).BilledFrequency.Where(o => o.BilledFrequencyID == orig.BilledFrequencyID);
                        
                        if (tBilledFrequency.Any())
                        {
                            dest = tBilledFrequency.First();
                        }
                    }
                
                    if (dest == null)
                    {
                        if (isOfficeServer)
                        {
                            dest = new OfficeServer.BilledFrequency();
                        }
                        else
                        {
                            dest = new OfficeServerSqlite.BilledFrequency();
                        }
                    }   
                }
            }

            if ((dest == null) || (orig == null))
            {
                return null;
            }
            else
            {
                if (isOfficeServer) {
                    return CopyProperties(orig, (iBilledFrequency)((OfficeServer.BilledFrequency)dest), isOfficeServer);
                }
                else {
                    return CopyProperties(orig, (iBilledFrequency)((OfficeServerSqlite.BilledFrequency)dest), isOfficeServer);
                }
            }
            
        }

        /// <summary>
        /// Copies all six fields, SpecialityID into SpecialtyID, with no null checks, so both
        /// arguments must be non-null as the public overload ensures.
        /// </summary>
        private static iBilledFrequency CopyProperties(clsBilledFrequencyData orig, iBilledFrequency dest, bool isOfficeServer)
        {
            dest.BilledFrequencyID = orig.BilledFrequencyID;
            dest.OfficeID = orig.OfficeID;
            dest.ProviderID = orig.ProviderID;
            dest.SpecialtyID = orig.SpecialityID;
            dest.BilledFrequencyListName = orig.BilledFrequencyListName;
            dest.BilledFrequencyData = orig.BilledFrequencyData;
            return dest;
        }
        
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                // The reported name carries the prefix "AttendingProvider.", for example
                // "AttendingProvider.OfficeID", so listeners must match on that full string.
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("AttendingProvider." + propertyName));
            }
        }
        
        /// <summary>
        /// Uses the same fields as operator ==, but obj must itself be a clsBilledFrequencyData;
        /// byte arrays again compare by reference.
        /// </summary>
        public override bool Equals(Object obj)
        {
            clsBilledFrequencyData dat = obj as clsBilledFrequencyData;
            return dat != null && dat.BilledFrequencyID == BilledFrequencyID && dat.OfficeID == OfficeID && dat.ProviderID == ProviderID && dat.SpecialityID == SpecialityID && dat.BilledFrequencyListName == BilledFrequencyListName && dat.BilledFrequencyData == BilledFrequencyData;
        }


        /// <summary>
        /// Mixes the six fields in a fixed order with a seed and multiplier, hashing the byte array
        /// by reference to match Equals. The value changes whenever a field changes, so an object
        /// used as a key in a hash-based collection should not be mutated.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1064895976;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strBilledFrequencyID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strProviderID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strSpecialityID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strBilledFrequencyListName);
            hashCode = hashCode * -1521134295 + EqualityComparer<byte[]>.Default.GetHashCode(btBilledFrequencyData);
            return hashCode;
        }

    }
}
