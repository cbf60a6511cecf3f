/*
 * Maps the office entities onto PostgreSQL through EF Core. Each instance is built from a raw
 * connection string that OnConfiguring hands to Npgsql. OnModelCreating declares every key and
 * relationship explicitly: many lookup tables use composite keys that start with OfficeID. The
 * one-to-one visit rows share VisitID as their key. Procedures and diagnoses nest through a
 * three-part key. VisitMaster ties them together as the root of the visit graph. Entities without
 * a DbSet here still enter the model through these configurations.
 */
using Microsoft.EntityFrameworkCore;

namespace OfficeServer
{
    /// <summary>The office database (PostgreSQL).</summary>
    public class efOffice : DbContext
    {
        /// <summary>
        /// Read by OnConfiguring whenever EF Core configures this context.
        /// </summary>
        private readonly string connectionString;

        /// <summary>
        /// No DbContextOptions are accepted, so the provider and connection always come from
        /// OnConfiguring.
        /// </summary>
        public efOffice(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Entities without a set here, such as VisitFinal, VisitHistory or Documents, are reached
        /// through VisitMaster navigations or Set&lt;T&gt;().
        /// </summary>
        public virtual DbSet<BilledFrequency> BilledFrequency { get; set; }
        public virtual DbSet<ReportOptions> ReportOptions { get; set; }
        public virtual DbSet<NoteMacros> NoteMacros { get; set; }
        public virtual DbSet<VisitMaster> VisitMaster { get; set; }
        public virtual DbSet<Patients> Patients { get; set; }
        public virtual DbSet<ProvidersAttending> ProvidersAttending { get; set; }
        public virtual DbSet<ProvidersRequesting> ProvidersRequesting { get; set; }
        public virtual DbSet<Payors> Payors { get; set; }
        public virtual DbSet<FeeSchedules> FeeSchedules { get; set; }
        public virtual DbSet<Residents> Residents { get; set; }
        public virtual DbSet<Users> Users { get; set; }
        public virtual DbSet<VisitAuditPrep> VisitAuditPrep { get; set; }
        /// <summary>
        /// The set is named Specialties, while its entity type is ProviderSpecialty.
        /// </summary>
        public virtual DbSet<ProviderSpecialty> Specialties { get; set; }
        public virtual DbSet<RiskElements> RiskElements { get; set; }
        public virtual DbSet<OfficePreferences> OfficePreferences { get; set; }
        public virtual DbSet<Modifiers> Modifiers { get; set; }
        public virtual DbSet<FeeSchedulesData> FeeSchedulesData { get; set; }
        public virtual DbSet<VisitCMSDecision> VisitCMSDecision { get; set; }
        public virtual DbSet<VisitAMADecision> VisitAMADecision { get; set; }
        public virtual DbSet<VisitTrailblazerDecision> VisitTrailblazerDecision { get; set; }
        public virtual DbSet<DatabaseVersion> DatabaseVersion { get; set; }
        public virtual DbSet<AuditTrails> AuditTrails { get; set; }
        public virtual DbSet<Offices> Offices { get; set; }
        public virtual DbSet<UserOffices> UserOffices { get; set; }
        public virtual DbSet<UserPermissions> UserPermissions { get; set; }
        public virtual DbSet<Logins> Logins { get; set; }

        /// <summary>
        /// Runs when the context is first used and selects Npgsql with the stored connection
        /// string.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseNpgsql(connectionString);
        }

        /// <summary>
        /// Keys are declared explicitly because most of them are composite or are not named Id, so
        /// convention alone would not find them.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<NoteMacros>().HasKey(o => o.NoteMacroID);
            // VisitFinal and the decision rows use VisitID as their whole key, which also serves
            // as the foreign key to VisitMaster configured further down.
            modelBuilder.Entity<VisitFinal>().HasKey(o => o.VisitID);
            modelBuilder.Entity<VisitCMSDecision>().HasKey(o => o.VisitID);
            modelBuilder.Entity<VisitAMADecision>().HasKey(o => o.VisitID);
            modelBuilder.Entity<VisitTrailblazerDecision>().HasKey(o => o.VisitID);
            modelBuilder.Entity<FeeSchedules>().HasKey(o => o.FeeScheduleID);
            // Patients, payors, providers and residents are keyed per office, so the same
            // PatientID may exist in two offices as two different rows.
            modelBuilder.Entity<Patients>().HasKey(o => new { o.OfficeID, o.PatientID });
            modelBuilder.Entity<Payors>().HasKey(o => new { o.OfficeID, o.PayorID });
            modelBuilder.Entity<Documents>().HasKey(o => o.DocumentID);
            modelBuilder.Entity<Pages>().HasKey(o => o.PageID);
            modelBuilder.Entity<Images>().HasKey(o => o.ImageID);
            modelBuilder.Entity<Points>().HasKey(o => o.PointID);
            modelBuilder.Entity<ProvidersAttending>().HasKey(o => new { o.OfficeID, o.ProviderID });
            // Each attending provider points at one specialty through SpecialtyID; a specialty may
            // serve many providers.
            modelBuilder.Entity<ProvidersAttending>().HasOne(o => o.Specialties).WithMany().HasForeignKey(o => o.SpecialtyID);
            modelBuilder.Entity<ProvidersRequesting>().HasKey(o => new { o.OfficeID, o.ProviderID });
            modelBuilder.Entity<ProviderSpecialty>().HasKey(o => o.SpecialtyID);
            modelBuilder.Entity<Users>().HasKey(o => o.UserID);
            modelBuilder.Entity<UserOffices>().HasKey(o => new { o.UserID, o.OfficeID });
            modelBuilder.Entity<UserPermissions>().HasKey(o => new { o.UserID, o.PermissionID });
            // Keyed by UserID, so a user has at most one Logins row.
            modelBuilder.Entity<Logins>().HasKey(o => o.UserID);
            modelBuilder.Entity<Residents>().HasKey(o => new { o.OfficeID, o.ResidentID });
            modelBuilder.Entity<VisitAuditPrep>().HasKey(o => o.VisitAuditPrepID);
            modelBuilder.Entity<RiskElements>().HasKey(o => o.RiskElementID);
            modelBuilder.Entity<OfficePreferences>().HasKey(o => new { o.OfficeID, o.PreferenceName });
            modelBuilder.Entity<Modifiers>().HasKey(o => o.ModifierID);
            // Modifier is part of the key, so one code can carry a separate entry per modifier
            // within a fee schedule. As a key column it must have a value.
            modelBuilder.Entity<FeeSchedulesData>().HasKey(o => new { o.FeeScheduleID, o.Code, o.Modifier });
            modelBuilder.Entity<Offices>().HasKey(o => o.OfficeID);
            modelBuilder.Entity<AuditTrails>().HasKey(o => o.AuditTrailID);
            modelBuilder.Entity<PointPreferences>().HasKey(o => o.OfficeID);
            // PointPreferences uses OfficeID as both key and foreign key, giving an office at most
            // one preferences row.
            modelBuilder.Entity<Offices>().HasOne(o => o.PointPreferences).WithOne().HasForeignKey<PointPreferences>(o => o.OfficeID);
            // Provider is part of the key, so ordinals are numbered separately for each Provider
            // value within a visit.
            modelBuilder.Entity<VisitProcedures>().HasKey(o => new { o.VisitID, o.Provider, o.Ordinal });
            // Extends the procedure key with DiagnosisOrdinal. For example, the diagnoses of
            // procedure (V1, true, 2) are (V1, true, 2, 1), (V1, true, 2, 2) and so on.
            modelBuilder.Entity<VisitDiagnosis>().HasKey(o => new { o.VisitID, o.Provider, o.Ordinal, o.DiagnosisOrdinal });
            // Many VisitFinal rows can share one fee schedule through FeeScheduleID.
            modelBuilder.Entity<VisitFinal>().HasOne(o => o.FeeSchedules).WithMany().HasForeignKey(o => o.FeeScheduleID);
            modelBuilder.Entity<VisitMedicalNecessity>().HasKey(o => new { o.VisitID, o.QuestionNumber });
            modelBuilder.Entity<VisitOtherQuestions>().HasKey(o => new { o.VisitID, o.QuestionTypeID, o.QuestionNumber });
            modelBuilder.Entity<VisitNoteMacros>().HasKey(o => new { o.VisitID, o.NoteMacroID });
            // Each visit-macro link resolves its NoteMacro by NoteMacroID; this navigation is what
            // VisitMaster.NoteMacros reads.
            modelBuilder.Entity<VisitNoteMacros>().HasOne(o => o.NoteMacro).WithMany().HasForeignKey(o => o.NoteMacroID);
            modelBuilder.Entity<VisitHistory>().HasKey(o => new { o.VisitID, o.HistoryItemID });
            modelBuilder.Entity<VisitHistoryUnobtainable>().HasKey(o => new { o.VisitID, o.HistoryItemID });
            modelBuilder.Entity<VisitExamElements>().HasKey(o => new { o.VisitID, o.ExamTypeID, o.ExamElementID });
            modelBuilder.Entity<VisitHistoryLevels>().HasKey(o => o.VisitID);
            // Uses the first three diagnosis key columns as the foreign key to its procedure, so a
            // diagnosis row cannot exist without a matching procedure row.
            modelBuilder.Entity<VisitProcedures>().HasMany(o => o.VisitDiagnosis).WithOne().HasForeignKey(o => new { o.VisitID, o.Provider, o.Ordinal });

            // Lower-case names, so the versioning scripts' unquoted "DatabaseVersion"/"Version" find them.
            modelBuilder.Entity<DatabaseVersion>().ToTable("databaseversion").HasKey(o => o.Version);
            // The key column is lower-cased as well, to match the table name above.
            modelBuilder.Entity<DatabaseVersion>().Property(o => o.Version).HasColumnName("version");

            // VisitMaster is configured last through one builder, since most of its relationships
            // point at entities keyed above.
            var visit = modelBuilder.Entity<VisitMaster>();
            visit.HasKey(o => o.VisitID);
            // Each one-to-one row takes the visit's VisitID as its foreign key, so saving one
            // requires the VisitMaster row to exist.
            visit.HasOne(o => o.VisitFinal).WithOne().HasForeignKey<VisitFinal>(o => o.VisitID);
            visit.HasOne(o => o.VisitCMSDecision).WithOne().HasForeignKey<VisitCMSDecision>(o => o.VisitID);
            visit.HasOne(o => o.VisitAMADecision).WithOne().HasForeignKey<VisitAMADecision>(o => o.VisitID);
            visit.HasOne(o => o.VisitTrailblazerDecision).WithOne().HasForeignKey<VisitTrailblazerDecision>(o => o.VisitID);
            visit.HasOne(o => o.VisitHistoryLevels).WithOne().HasForeignKey<VisitHistoryLevels>(o => o.VisitID);
            // The foreign key ChildVisitID lives on VisitMaster itself, pairing each child visit
            // with at most one parent.
            visit.HasOne(o => o.ChildVisit).WithOne(o => o.ParentVisit).HasForeignKey<VisitMaster>(o => o.ChildVisitID);
            // The visit's OfficeID is reused in each composite foreign key. For example, PatientID
            // P1 in office O2 resolves only to the Patients row (O2, P1).
            visit.HasOne(o => o.Patients).WithMany().HasForeignKey(o => new { o.OfficeID, o.PatientID });
            visit.HasOne(o => o.Payors).WithMany().HasForeignKey(o => new { o.OfficeID, o.PayorID });
            // Links the audited document by AuditedDocumentID; many visits may share a document.
            visit.HasOne(o => o.Documents).WithMany().HasForeignKey(o => o.AuditedDocumentID);
            visit.HasOne(o => o.ProvidersAttending).WithMany().HasForeignKey(o => new { o.OfficeID, o.AttendingProviderID });
            // A second relationship to ProvidersAttending, separate from the attending one, so
            // both navigations can be loaded together.
            visit.HasOne(o => o.AdditionalProvider).WithMany().HasForeignKey(o => new { o.OfficeID, o.AdditionalProviderID });
            visit.HasOne(o => o.ProvidersRequesting).WithMany().HasForeignKey(o => new { o.OfficeID, o.RequestingProviderID });
            // The only user lookup that uses no OfficeID.
            visit.HasOne(o => o.Users).WithMany().HasForeignKey(o => o.UserID);
            visit.HasOne(o => o.Residents).WithMany().HasForeignKey(o => new { o.OfficeID, o.ResidentID });
            visit.HasOne(o => o.Offices).WithMany().HasForeignKey(o => o.OfficeID);
            // Every detail collection is linked by VisitID alone. VisitDiagnosis rows are
            // reachable both here and through their procedure.
            visit.HasMany(o => o.VisitProcedures).WithOne().HasForeignKey(o => o.VisitID);
            visit.HasMany(o => o.VisitDiagnosis).WithOne().HasForeignKey(o => o.VisitID);
            // NoteMacros is computed from VisitNoteMacros and has no column.
            visit.Ignore(o => o.NoteMacros);
            visit.HasMany(o => o.VisitNoteMacros).WithOne().HasForeignKey(o => o.VisitID);
            visit.HasMany(o => o.VisitMedicalNecessity).WithOne().HasForeignKey(o => o.VisitID);
            visit.HasMany(o => o.VisitOtherQuestions).WithOne().HasForeignKey(o => o.VisitID);
            visit.HasMany(o => o.VisitHistory).WithOne().HasForeignKey(o => o.VisitID);
            visit.HasMany(o => o.VisitHistoryUnobtainable).WithOne().HasForeignKey(o => o.VisitID);
            visit.HasMany(o => o.VisitExamElements).WithOne().HasForeignKey(o => o.VisitID);
        }
    }
}
