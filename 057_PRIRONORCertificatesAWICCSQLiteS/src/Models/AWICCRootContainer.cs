/*
 * Entity Framework context for certificate data kept in SQLite, exposing one set per stored table
 * and saving through AcceptChanges. Model building is handed to the database manager passed in
 * with a connection, which receives the model builder and this context during OnModelCreating.
 */
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using System;
using System.Data.Entity;
using System.Data.SQLite;
using System.Threading;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class AWICCRootContainer : DbContext
    {
        private readonly IDatabaseManager _databaseManager;

        /// <summary>
        /// Reads the connection string named AWICCRootContainer from the application configuration;
        /// this path leaves the database manager unset.
        /// </summary>
        public AWICCRootContainer()
            : base("name=AWICCRootContainer")
        {
        }

        /// <summary>
        /// With ownsConnection true the context disposes the connection along with itself; a null
        /// manager is rejected at once.
        /// </summary>
        public AWICCRootContainer(SQLiteConnection connection, bool ownsConnection, IDatabaseManager databaseManager)
            : base(connection, ownsConnection)
        {
            _databaseManager = databaseManager ?? throw new ArgumentNullException(nameof(databaseManager));
        }

        /// <summary>
        /// Saves all tracked changes and drops the count of written rows that SaveChanges returns.
        /// </summary>
        public void AcceptChanges()
        {
            SaveChanges();
        }

        public virtual DbSet<Certificate> CertificateSet { get; set; }
        public virtual DbSet<Customer> CustomerSet { get; set; }
        public virtual DbSet<Device> DeviceSet { get; set; }
        public virtual DbSet<Lane> LaneSet { get; set; }
        public virtual DbSet<Range> RangeSet { get; set; }
        public virtual DbSet<Property> PropertySet { get; set; }
        public virtual DbSet<SelectedWeightSet> SelectedWeightSetSet { get; set; }
        public virtual DbSet<WeightSetItem> WeightSetItemSet { get; set; }
        public virtual DbSet<WeightUsage> WeightUsageSet { get; set; }
        public virtual DbSet<Conveyor> ConveyorSet { get; set; }
        public virtual DbSet<Article> ArticleSet { get; set; }
        public virtual DbSet<ArticleCalibration> ArticleCalibrationSet { get; set; }
        public virtual DbSet<NumericValue> NumericValueSet { get; set; }
        public virtual DbSet<TestLoad> TestLoadSet { get; set; }
        public virtual DbSet<ArticleImage> ArticleImageSet { get; set; }
        public virtual DbSet<RepeatabilityIndication> RepeatabilityIndicationSet { get; set; }
        public virtual DbSet<RepeatabilityTest> RepeatabilityTestSet { get; set; }
        public virtual DbSet<ExternalScale> ExternalScaleSet { get; set; }
        public virtual DbSet<ElectricComps> ElectricComponents { get; set; }

        /// <summary>
        /// EF6 builds and caches the model once per context type, so this runs, and the manager is
        /// consulted, only for the first context that needs the model.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            _databaseManager.Initialize(modelBuilder, this, CancellationToken.None);
        }
    }
}
