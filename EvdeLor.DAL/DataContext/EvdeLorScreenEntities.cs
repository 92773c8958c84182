/*
 * An Entity Framework DbContext with one DbSet per table; GenericDataHandler reaches each set
 * through Set<TEntity>().
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using EvdeLor.DAL.Objects;


namespace EvdeLor.DAL.DataContext
{
    public class EvdeLorScreenEntities : DbContext
    {
        /// <summary>
        /// The default argument names a connection-string entry in the application config. The
        /// 600-second command timeout applies to every query run through this context.
        /// </summary>
        public EvdeLorScreenEntities(string nameOrConnectionString = "name=EvdeLorScreenEntities")
            : base(nameOrConnectionString)
        {
            ((IObjectContextAdapter)this).ObjectContext.CommandTimeout = 600;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here rejects code-first model building, so the model must come from the
            // mapping that the connection string refers to.
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<Advertise> Advertises { get; set; }
        public DbSet<AppSetting> AppSettings { get; set; }
        public DbSet<BaseTemplate> BaseTemplates { get; set; }
        public DbSet<Resource> Resources { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<Campaign> Campaigns { get; set; }
        public DbSet<Device> Devices { get; set; }

        public DbSet<AdType> AdTypes { get; set; }
        public DbSet<Layout> Layouts { get; set; }
        public DbSet<Theme> Themes { get; set; }
    }
}
