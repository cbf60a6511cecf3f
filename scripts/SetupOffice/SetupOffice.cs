using System;
using System.Linq;
using Mibemex;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Versioning;

/// <summary>
/// Setup step for a fresh install (scripts/setup-db.sh): creates the office database schema at
/// the program's version, one office and one administrator, through the program's own data
/// classes. Running it again changes nothing.
/// Usage: SetupOffice.exe server[,port] database username password
/// </summary>
public static class SetupOffice
{
    public const string OfficeName = "Main Office";
    public const string AdminFirstName = "Mibemex";
    public const string AdminLastName = "Administrator";
    public const string AdminPassword = "mibemex";

    /// <summary>Every permission ID the program checks; the administrator holds them all.</summary>
    private static readonly string[] Permissions =
    {
        "4b730b3e92cc498c8ba0c11b5426f253", "5d8bf1f204e745d9ac230d76eed80cbe", "8fe9ad52ae4d49ac884628d081e4903a",
        "afbd43ae691c435f91c5c498fba10306", "bb3b3958328d4a90bf04aa9ac08c64d0", "c0263cac6af245fc85c64544c9791ea4",
        "c586d1a3787c4fdc9cd342ed6534f67b", "cb218ab9caa94f77bfc4c8fa39d65c22", "cb6c4d56f6a04e1bac7c699fd7fb4b85",
        "ce895b4d19a24404a22fe4d62c25672c", "dc5784bfec4a4c04a18bebe7da2fed3b"
    };

    public static int Main(string[] args)
    {
        MibemexVariables.SetData("OfficePath", args[0]);
        MibemexVariables.SetData("OfficeDatabase", args[1]);
        MibemexVariables.SetData("OfficeUsername", args[2]);
        MibemexVariables.SetData("OfficePassword", args[3]);
        CreateOfficeAndAdministrator();
        Console.WriteLine("Office database " + args[1] + ": office \"" + OfficeName + "\", user \"" + AdminLastName + ", " + AdminFirstName + "\".");
        return 0;
    }

    /// <summary>
    /// On the office database the connection variables name: the schema and its version, the
    /// office and the administrator (with every permission and the office), where missing.
    /// </summary>
    public static void CreateOfficeAndAdministrator()
    {
        string officeID;
        using (var entity = new clsOffice().GetEntity(false))
        {
            if (entity.DatabaseVersion.Count() == 0 && !Versioning.RunDatabaseScript(false, out _))
            {
                throw new Exception("The office database version could not be set.");
            }
            var office = entity.Offices.FirstOrDefault(o => o.Name == OfficeName);
            if (office == null)
            {
                office = new OfficeServer.Offices { OfficeID = Guid.NewGuid().ToString(), Name = OfficeName };
                entity.Offices.Add(office);
                entity.SaveChanges();
            }
            officeID = office.OfficeID;
        }
        var users = new Users();
        if (!users.GetUsers().Any(u => u.FirstName == AdminFirstName && u.LastName == AdminLastName))
        {
            var admin = new clsUsersData { FirstName = AdminFirstName, LastName = AdminLastName };
            admin.Permissions.UnionWith(Permissions);
            admin.OfficeLookup[officeID] = new clsOfficesData { OfficeID = officeID, Name = OfficeName };
            users.SaveUser(admin, AdminPassword);
        }
    }
}
