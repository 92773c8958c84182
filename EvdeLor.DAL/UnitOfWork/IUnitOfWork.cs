/*
 * Declares a unit of work that exposes the shared EvdeLorScreenEntities context, its connection
 * strings and its loading switches, with CommitChanges to persist staged changes.
 */
using EvdeLor.DAL.DataContext;
using System.Data.Objects;

namespace EvdeLor.DAL.UnitOfWork
{
    public interface IUnitOfWork
    {
        string ConnectionString { get; }
        string SQLConnectionString { get; }

        EvdeLorScreenEntities Context { get; }

        bool LazyLoadingEnabled { get; set; }
        bool ProxyCreationEnabled { get; set; }
        /// <summary>
        /// Commits the changes to the DB.
        /// </summary>
        int CommitChanges();
        int CommitChanges(SaveOptions pOptions);
    }
}
