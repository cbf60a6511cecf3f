using Microsoft.EntityFrameworkCore;

namespace OfficeServerSqlite
{
    /// <summary>The office copy in an SQLite file (Tools > Export Office / Merge Office).</summary>
    public class efOfficeSqlite : DbContext
    {
        private readonly string fileName;

        public efOfficeSqlite(string fileName)
        {
            this.fileName = fileName;
        }

        public virtual DbSet<BilledFrequency> BilledFrequency { get; set; }
        public virtual DbSet<ReportOptions> ReportOptions { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite("Data Source=" + fileName);
        }
    }
}
