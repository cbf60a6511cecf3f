/*
 * Reads and saves users together with their office memberships and permissions, held in the
 * UserOffices and UserPermissions tables. Both read paths fetch the user rows first and hand them
 * to ToUsersData, which loads memberships and permissions for all those users in two extra
 * queries. SaveUser rewrites a user's rows in one SaveChanges and stores the password as a salt
 * and a PBKDF2 hash, which PasswordMatches checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.EntityFrameworkCore;
using Mibemex.DataAccess.Office.Office;
using OfficeServer;

namespace Mibemex.DataAccess.Office.User
{
    /// <summary>
    /// Reads the users of the office database.
    /// </summary>
    public class Users
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>
        /// Every user, or with revisedAfter only those changed since then.
        /// </summary>
        public IEnumerable<clsUsersData> GetUsers(DateTime? revisedAfter = null)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // CheckDatabaseVersion runs before any user row is read on this path;
                // GetOfficeUsers does not call it.
                Versioning.Versioning.CheckDatabaseVersion(ef_Office);
                // revisedAfter is tested inside the query. Null gives every user, and a value
                // gives only users with a strictly later RevisionDate.
                var rows = ef_Office.Users.Where(u => revisedAfter == null || u.RevisionDate > revisedAfter).ToList();
                return ToUsersData(ef_Office, rows);
            }
        }

        public IEnumerable<clsUsersData> GetOfficeUsers(string officeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                var rows = ef_Office.Users.Where(u => ef_Office.UserOffices.Any(o => o.UserID == u.UserID && o.OfficeID == officeID)).ToList();
                return ToUsersData(ef_Office, rows);
            }
        }

        private static List<clsUsersData> ToUsersData(efOffice ef_Office, List<OfficeServer.Users> rows)
        {
            var ids = rows.Select(u => u.UserID).ToList();
            // A single join covers all the users at once instead of one query per user; the office
            // name and revision come from Offices.
            var offices = (from uo in ef_Office.UserOffices
                           join o in ef_Office.Offices on uo.OfficeID equals o.OfficeID
                           where ids.Contains(uo.UserID)
                           select new { uo.UserID, o.OfficeID, o.Name, o.Revision }).ToList();
            var permissions = ef_Office.UserPermissions.Where(p => ids.Contains(p.UserID)).ToList();
            // Users are sorted by last name, then first name. ToDictionary throws
            // ArgumentException if a user has two UserOffices rows for the same office.
            return rows.OrderBy(u => u.LastName).ThenBy(u => u.FirstName).Select(u => new clsUsersData
            {
                UserID = u.UserID,
                FirstName = u.FirstName,
                LastName = u.LastName,
                Archive = u.Archive,
                RevisionDate = u.RevisionDate,
                Permissions = new HashSet<string>(permissions.Where(p => p.UserID == u.UserID).Select(p => p.PermissionID)),
                OfficeLookup = offices.Where(o => o.UserID == u.UserID)
                    .ToDictionary(o => o.OfficeID, o => new clsOfficesData { OfficeID = o.OfficeID, Name = o.Name, Revision = o.Revision })
            }).ToList();
        }

        /// <summary>
        /// Saves the user with its offices and permissions (a new user gets a new UserID). A
        /// password that is not null replaces the stored one.
        /// </summary>
        public void SaveUser(clsUsersData user, string password)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                if (string.IsNullOrEmpty(user.UserID))
                {
                    // A new user gets a GUID as its ID, and the caller's object receives it too.
                    user.UserID = Guid.NewGuid().ToString();
                }
                OfficeServer.Users row = ef_Office.Users.Find(user.UserID);
                if (row == null)
                {
                    row = new OfficeServer.Users { UserID = user.UserID };
                    ef_Office.Users.Add(row);
                }
                row.FirstName = user.FirstName;
                row.LastName = user.LastName;
                row.Archive = user.Archive;
                // The caller's object gets the same UTC time as the row, so it matches what was
                // stored.
                row.RevisionDate = user.RevisionDate = DateTime.UtcNow;
                // Null leaves the stored password as it is. Any other string, the empty one
                // included, is hashed and replaces it.
                if (password != null)
                {
                    row.Password = HashPassword(password);
                }
                // Memberships and permissions are replaced, not merged: all old rows are removed
                // and the current sets are added, and the single SaveChanges applies both
                // together.
                ef_Office.UserOffices.RemoveRange(ef_Office.UserOffices.Where(o => o.UserID == user.UserID));
                ef_Office.UserOffices.AddRange(user.OfficeLookup.Keys.Select(id => new UserOffices { UserID = user.UserID, OfficeID = id }));
                ef_Office.UserPermissions.RemoveRange(ef_Office.UserPermissions.Where(p => p.UserID == user.UserID));
                ef_Office.UserPermissions.AddRange(user.Permissions.Select(id => new UserPermissions { UserID = user.UserID, PermissionID = id }));
                ef_Office.SaveChanges();
            }
        }

        /// <summary>A new salt and the PBKDF2 hash of the password, as stored in Users.Password.</summary>
        private static string HashPassword(string password)
        {
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                // Each call makes a fresh random 16-byte salt, so the same password gives a
                // different stored value each time.
                rng.GetBytes(salt);
            }
            // The salt and hash are stored in Base64 joined by a colon: 24 characters, then ':',
            // then 44 characters. Base64 never contains ':', so the split in PasswordMatches finds
            // exactly two parts.
            return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(Hash(password, salt));
        }

        private static byte[] Hash(string password, byte[] salt)
        {
            // Uses 10000 iterations and a 32-byte result. Hash serves both storing and checking,
            // so changing these values makes existing stored passwords stop matching.
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 10000))
            {
                return pbkdf2.GetBytes(32);
            }
        }

        /// <summary>Whether the password matches a stored Users.Password.</summary>
        internal static bool PasswordMatches(string stored, string password)
        {
            string[] parts = (stored ?? "").Split(':');
            // A null stored value, one without exactly one colon, or an empty password gives
            // false. Invalid Base64 in either part makes FromBase64String throw.
            if (parts.Length != 2 || string.IsNullOrEmpty(password))
            {
                return false;
            }
            return Hash(password, Convert.FromBase64String(parts[0])).SequenceEqual(Convert.FromBase64String(parts[1]));
        }
    }
}
