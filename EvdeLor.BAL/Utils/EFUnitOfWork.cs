/*
 * Wraps an Entity Framework context built from a connection string, turns off proxy creation and
 * lazy loading on it, and exposes its save operations. The parameterless constructor uses the
 * static default string. Dispose releases the context and then forces a garbage collection.
 * CommitChanges expands validation failures into per-property messages before rethrowing.
 */
using System.Data.SqlClient;
using EvdeLor.DAL.DataContext;
using System;
using System.Runtime.CompilerServices;
using EvdeLor.DAL.UnitOfWork;
using System.Data.Objects;
using System.Data.Entity.Validation;
using System.Data.Entity.Infrastructure;

namespace EvdeLor.BAL.Utils
{
    /// <summary>
    /// Wraps one EvdeLorScreenEntities context. Managers create one per call inside a using block,
    /// so no change tracking is shared between calls.
    /// </summary>
    public class EFUnitOfWork : IUnitOfWork, IDisposable
    {
        //Private Variables
        private EvdeLorScreenEntities _dataContainer;

        //Properties
        private static string _defaultConnectionString;

        /// <summary>
        /// Read from the context's live connection, while SQLConnectionString keeps the exact value
        /// passed to the constructor.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return _dataContainer.Database.Connection.ConnectionString;
            }
        }

        public EvdeLorScreenEntities DataContainer
        {
            get
            {
                return _dataContainer;
            }
        }

        EvdeLorScreenEntities IUnitOfWork.Context
        {
            get { return DataContainer; }
        }

        //Default static value can be set via code at start of application
        public static string DefaultConnectionString
        {
            // Read each time the parameterless constructor runs, so a change affects only units
            // created afterwards.
            get { return EFUnitOfWork._defaultConnectionString; }
            set { EFUnitOfWork._defaultConnectionString = value; }
        }

        public bool LazyLoadingEnabled
        {
            get { return _dataContainer.Configuration.LazyLoadingEnabled; }
            set { _dataContainer.Configuration.LazyLoadingEnabled = value; }
        }

        public bool ProxyCreationEnabled
        {
            get { return _dataContainer.Configuration.ProxyCreationEnabled; }
            set { _dataContainer.Configuration.ProxyCreationEnabled = value; }
        }

        public string SQLConnectionString { get; private set; }

        //Construtors
        public EFUnitOfWork()
            : this(DefaultConnectionString)
        {
        }

        public EFUnitOfWork(string pConnectionString)
        {
            _dataContainer = new EvdeLorScreenEntities(pConnectionString);
            SQLConnectionString = pConnectionString;
            // With proxies and lazy loading off, entities come back as plain objects, and
            // navigation properties stay unloaded unless a query includes them.
            ProxyCreationEnabled = false;
            LazyLoadingEnabled = false;
        }

        //Destructor
        ~EFUnitOfWork()
        {
            // Runs only when Dispose was not called, because Dispose suppresses finalization.
            this.Dispose();
        }

        //Deterministic Destruction
        public void Dispose()
        {
            _dataContainer?.Dispose();
            GC.Collect();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the number of entries written; when entity validation fails, the failure is
        /// thrown on with each property's message.
        /// </summary>
        public int CommitChanges()
        {
            try
            {
                return _dataContainer.SaveChanges();
            }
            catch (DbEntityValidationException e)
            {
                // Starts from the exception message and appends one line per failed property; for
                // example, a property Name with message M adds a new line reading "Name: M".
                string sErrors = e.Message;
                foreach (var eve in e.EntityValidationErrors)
                {
                    foreach (var ve in eve.ValidationErrors)
                        sErrors += Environment.NewLine + ve.PropertyName + ": " + ve.ErrorMessage;
                }
                throw new DbEntityValidationException(sErrors, e.EntityValidationErrors, e);
            }
        }

        public int CommitChanges(SaveOptions pOptions)
        {
            // Converts the enum to the Core SaveOptions by its underlying value and saves through
            // the ObjectContext, without the message expansion above.
            return ((IObjectContextAdapter)_dataContainer).ObjectContext.SaveChanges((System.Data.Entity.Core.Objects.SaveOptions)pOptions);
        }
    }
}
