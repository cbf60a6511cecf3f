using Microsoft.EntityFrameworkCore;

namespace OfficeServer
{
    /// <summary>The office database (PostgreSQL).</summary>
    public class efOffice : DbContext
    {
        private readonly string connectionString;

        public efOffice(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public virtual DbSet<BilledFrequency> BilledFrequency { get; set; }
        public virtual DbSet<ReportOptions> ReportOptions { get; set; }
        public virtual DbSet<NoteMacros> NoteMacros { get; set; }
        public virtual DbSet<VisitMaster> VisitMaster { get; set; }
        public virtual DbSet<Patients> Patients { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseNpgsql(connectionString);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<NoteMacros>().HasKey(o => o.NoteMacroID);
            modelBuilder.Entity<VisitFinal>().HasKey(o => o.VisitID);
            modelBuilder.Entity<FeeSchedules>().HasKey(o => o.FeeScheduleID);
            modelBuilder.Entity<Patients>().HasKey(o => o.PatientID);
            modelBuilder.Entity<Payors>().HasKey(o => o.PayorID);
            modelBuilder.Entity<Documents>().HasKey(o => o.DocumentID);
            modelBuilder.Entity<Providers>().HasKey(o => o.ProviderID);
            modelBuilder.Entity<Providers>().HasOne(o => o.Specialties).WithMany().HasForeignKey(o => o.SpecialtyID);
            modelBuilder.Entity<Specialties>().HasKey(o => o.SpecialtyID);
            modelBuilder.Entity<Users>().HasKey(o => o.UserID);
            modelBuilder.Entity<Residents>().HasKey(o => o.ResidentID);
            modelBuilder.Entity<Offices>().HasKey(o => o.OfficeID);
            modelBuilder.Entity<PointPreferences>().HasKey(o => o.OfficeID);
            modelBuilder.Entity<Offices>().HasOne(o => o.PointPreferences).WithOne().HasForeignKey<PointPreferences>(o => o.OfficeID);
            modelBuilder.Entity<VisitProcedures>().HasKey(o => new { o.VisitID, o.Provider, o.Ordinal });
            modelBuilder.Entity<VisitDiagnosis>().HasKey(o => new { o.VisitID, o.Provider, o.Ordinal, o.DiagnosisOrdinal });
            modelBuilder.Entity<VisitFinal>().HasOne(o => o.FeeSchedules).WithMany().HasForeignKey("FeeScheduleID");

            var visit = modelBuilder.Entity<VisitMaster>();
            visit.HasKey(o => o.VisitID);
            visit.HasOne(o => o.VisitFinal).WithOne().HasForeignKey<VisitFinal>(o => o.VisitID);
            visit.HasOne(o => o.ChildVisit).WithOne(o => o.ParentVisit).HasForeignKey<VisitMaster>(o => o.ChildVisitID);
            visit.HasOne(o => o.Patients).WithMany().HasForeignKey("PatientID");
            visit.HasOne(o => o.Payors).WithMany().HasForeignKey("PayorID");
            visit.HasOne(o => o.Documents).WithMany().HasForeignKey(o => o.AuditedDocumentID);
            visit.HasOne(o => o.ProvidersAttending).WithMany().HasForeignKey("AttendingProviderID");
            visit.HasOne(o => o.AdditionalProvider).WithMany().HasForeignKey("AdditionalProviderID");
            visit.HasOne(o => o.ProvidersRequesting).WithMany().HasForeignKey(o => o.RequestingProviderID);
            visit.HasOne(o => o.Users).WithMany().HasForeignKey("UserID");
            visit.HasOne(o => o.Residents).WithMany().HasForeignKey("ResidentID");
            visit.HasOne(o => o.Offices).WithMany().HasForeignKey(o => o.OfficeID);
            visit.HasMany(o => o.VisitProcedures).WithOne().HasForeignKey(o => o.VisitID);
            visit.HasMany(o => o.VisitDiagnosis).WithOne().HasForeignKey(o => o.VisitID);
            visit.HasMany(o => o.NoteMacros).WithOne().HasForeignKey("VisitID");
        }
    }
}
