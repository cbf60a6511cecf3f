/*
 * Maps the Provided reference tables to entity classes and declares each table's key. The reader
 * classes obtain an instance through clsProvided's GetEntity and dispose it after one query. The
 * connection string passed to the constructor is kept and applied in OnConfiguring, so each
 * instance connects with the string it was built with.
 */
using Microsoft.EntityFrameworkCore;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    /// <summary>The Provided database (PostgreSQL): the tables and columns the Provided data classes read.</summary>
    public class efProvided : DbContext
    {
        /// <summary>
        /// Set once in the constructor and read only in OnConfiguring.
        /// </summary>
        private readonly string connectionString;

        public efProvided(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// The DbSet property names are also the table names, by EF Core convention, since
        /// OnModelCreating maps no table names.
        /// </summary>
        public virtual DbSet<ServiceTypes> ServiceTypes { get; set; }
        public virtual DbSet<CPTCodes> CPTCodes { get; set; }
        public virtual DbSet<Procedures> Procedures { get; set; }
        public virtual DbSet<DiagnosisCodes> DiagnosisCodes { get; set; }
        public virtual DbSet<Modifiers> Modifiers { get; set; }
        public virtual DbSet<Addons> Addons { get; set; }
        public virtual DbSet<AddonPrimaries> AddonPrimaries { get; set; }
        public virtual DbSet<QuestionTypes> QuestionTypes { get; set; }
        public virtual DbSet<OtherQuestions> OtherQuestions { get; set; }
        public virtual DbSet<QuestionValidations> QuestionValidations { get; set; }
        public virtual DbSet<RiskElements> RiskElements { get; set; }
        public virtual DbSet<RiskElementLevels> RiskElementLevels { get; set; }
        public virtual DbSet<HistoryElements> HistoryElements { get; set; }
        public virtual DbSet<ExamTypes> ExamTypes { get; set; }
        public virtual DbSet<ExamSystemAreas> ExamSystemAreas { get; set; }
        public virtual DbSet<ExamElements> ExamElements { get; set; }
        public virtual DbSet<CPTCodeLevels> CPTCodeLevels { get; set; }

        /// <summary>
        /// Runs when the context is first used, not in the constructor, so the connection string
        /// field is already set by then.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseNpgsql(connectionString);
        }

        /// <summary>
        /// Only keys are declared; columns, types and relations follow EF Core's conventions from
        /// the entity properties.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ServiceTypes>().HasKey(o => o.ServiceTypeID);
            // Including BeginDate in a key lets one code hold several rows with different begin
            // dates. A second row with the same code, service type and begin date violates the
            // key.
            modelBuilder.Entity<CPTCodes>().HasKey(o => new { o.Code, o.ServiceTypeID, o.BeginDate });
            modelBuilder.Entity<Procedures>().HasKey(o => new { o.Code, o.BeginDate });
            modelBuilder.Entity<DiagnosisCodes>().HasKey(o => new { o.Code, o.BeginDate });
            // Keys made of a single text or ID column allow only one row per value.
            modelBuilder.Entity<Modifiers>().HasKey(o => o.Modifier);
            modelBuilder.Entity<Addons>().HasKey(o => o.Code);
            modelBuilder.Entity<AddonPrimaries>().HasKey(o => new { o.AddonCode, o.PrimaryCode });
            modelBuilder.Entity<QuestionTypes>().HasKey(o => new { o.QuestionTypeID, o.ServiceTypeID });
            modelBuilder.Entity<OtherQuestions>().HasKey(o => new { o.QuestionTypeID, o.Number, o.BeginDate });
            modelBuilder.Entity<QuestionValidations>().HasKey(o => new { o.QuestionTypeID, o.Ordinal, o.BeginDate });
            modelBuilder.Entity<RiskElements>().HasKey(o => o.ElementID);
            // RiskElementLevels uses RiskElements' key column as its own key, so each element has
            // at most one level row.
            modelBuilder.Entity<RiskElementLevels>().HasKey(o => o.ElementID);
            modelBuilder.Entity<HistoryElements>().HasKey(o => o.HistoryElementID);
            modelBuilder.Entity<ExamTypes>().HasKey(o => o.ExamTypeID);
            modelBuilder.Entity<ExamSystemAreas>().HasKey(o => o.SystemAreaID);
            modelBuilder.Entity<ExamElements>().HasKey(o => o.ExamElementID);
            modelBuilder.Entity<CPTCodeLevels>().HasKey(o => new { o.Code, o.ServiceTypeID, o.BeginDate });
        }
    }
}
