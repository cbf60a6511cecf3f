using Microsoft.EntityFrameworkCore;

namespace OfficeServerSqlite
{
    /// <summary>
    /// The office copy in an SQLite file (Tools > Export Office / Merge Office): the office
    /// database's model, with this namespace's own BilledFrequency and ReportOptions records.
    /// </summary>
    public class efOfficeSqlite : OfficeServer.efOffice
    {
        private readonly string fileName;

        public efOfficeSqlite(string fileName) : base(null)
        {
            this.fileName = fileName;
        }

        public new virtual DbSet<BilledFrequency> BilledFrequency { get; set; }
        public new virtual DbSet<ReportOptions> ReportOptions { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite("Data Source=" + fileName);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Ignore<OfficeServer.BilledFrequency>();
            modelBuilder.Ignore<OfficeServer.ReportOptions>();
        }
    }
}
