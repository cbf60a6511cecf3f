/*
 * Builds the version 18 upgrade by calling build14 first, then returning SQL that records 18.0.
 */
using System;
using System.Transactions;


namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        #region builds
        //UPDATE DatabaseVersion SET Version='18.0';
        private String build18(dynamic connection)
        {
            // Whatever SQL build14 returns is discarded here.
            build14(connection); //Incluimos cambios

            return "UPDATE DatabaseVersion SET Version='18.0';";
        }
        #endregion
    }
}
