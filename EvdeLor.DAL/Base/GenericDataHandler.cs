using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using EvdeLor.DAL.DataContext;

namespace EvdeLor.DAL.Base
{
    public class GenericDataHandler<TEntity> : IProviderDataHandler<TEntity>, IDisposable
        where TEntity : class
    {

        #region Variables
        /// <summary>
        /// Dat context for EvdeLor.
        /// NOte: Set As private
        ///       since DbContext once initiated, should be used throughout
        ///       its lifetime. Context is soeme kind of transaction
        /// </summary>
        private EvdeLorScreenEntities _context;
        /// <summary>
        /// The setter is empty, so assignment is silently ignored; the context is fixed by the
        /// constructor.
        /// </summary>
        public EvdeLorScreenEntities DataContext
        {

            get
            {
                return _context;
            }
            set { }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// assign the context
        /// </summary>
        /// <param name="context"></param>
        public GenericDataHandler(EvdeLorScreenEntities context)
        {
            _context = context;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add a entity 
        /// </summary>
        /// <param name="entity"></param>
        public void Add(TEntity entity)
        {
            // Only Add checks for null; the other write methods pass null straight to Entry.
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }
            // Only queues the insert; nothing reaches the database until SaveChanges.
            _context.Set<TEntity>().Add(entity);
        }

        /// <summary>
        /// Attach an entity to Context, for updating
        /// </summary>
        /// <param name="entity"></param>
        public void Attach(TEntity entity)
        {
            // Attaches the entity if untracked and flags all properties as changed, so the whole
            // row is updated on SaveChanges.
            _context.Entry<TEntity>(entity).State = EntityState.Modified;
        }

        /// <summary>
        /// Delete an entity from Context
        /// </summary>
        /// <param name="entity"></param>
        public void Delete(TEntity entity)
        {
            // The row is removed only on SaveChanges; an untracked entity is attached first.
            _context.Entry<TEntity>(entity).State = EntityState.Deleted;
        }

        /// <summary>
        /// Base implementation of dispose pattern
        /// </summary>
        /// <param name="disposing"></param>
        public virtual void Dispose(bool disposing)
        {
            // Called from the finalizer with false; the context may already be collected then, so
            // it is not touched.
            if (!disposing)
                return;

            // if disposing is false, this means dispose method is called from Garbage Collector
            if (_context != null)
            {
                // Closes and disposes the connection before the context, so both are released even
                // if shared.
                _context.Database.Connection.Close();
                _context.Database.Connection.Dispose();
                _context.Dispose();
            }
        }

        /// <summary>
        /// Dispose method, called from client using implicit/explict dispose via interface
        /// </summary>
        public void Dispose()
        {
            // Dispose is not guarded, so a second call disposes the context again.
            Dispose(true);
            // Skips the finalizer, since everything was already released.
            GC.SuppressFinalize(this);
        }

        ~GenericDataHandler()
        {
            Dispose(false);
        }
        #endregion

        #region Query/LINQ Helpers

        /// <summary>
        /// returns the records of the type that match predicate, as IEnumerable<TEntity>
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns>IEnumerable<TEntity></returns>
        public IEnumerable<TEntity> Find(Expression<Func<TEntity, bool>> predicate)
        {
            // Filtering runs in the database, but the query runs again on each enumeration and
            // needs the context alive.
            return _context.Set<TEntity>().Where(predicate).AsEnumerable();
        }

        /// <summary>
        /// Check whether any record exists specified by predicate
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns>True or False</returns>
        public bool Any(Expression<Func<TEntity, bool>> predicate)
        {
            // Runs an EXISTS query at once rather than loading rows.
            return _context.Set<TEntity>().Any(predicate);
        }

        /// <summary>
        /// Get count of records specified by predicate
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns>number of records</returns>
        public int Count(Expression<Func<TEntity, bool>> predicate)
        {
            // Runs a COUNT query at once; an empty match gives zero.
            return _context.Set<TEntity>().Count(predicate);
        }

        #endregion

        #region Generic Implementation Of DAL Core Operations

        /// <summary>
        /// Select all records for a type
        /// Generates query: select * from <EntityName>
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TEntity> SelectAll()
        {
            // Loads every row of the table when enumerated, with no filter.
            return _context.Set<TEntity>().AsEnumerable<TEntity>();
        }

        /// <summary>
        /// interface implementation for select all
        /// </summary>
        /// <returns></returns>
        IEnumerable<TEntity> IProviderDataHandler<TEntity>.GetAll()
        {
            return SelectAll();
        }


        /// <summary>
        /// Save the changes to Database. This will save all the changes occured within the
        /// context. So typically will be called at the end, when there, about to end the 
        /// database operations
        /// </summary>
        /// <returns>no. of records updated in database</returns>
        public int SaveChanges()
        {
            // Saves every pending change in the shared context, including changes from other
            // handlers using it.
            return _context.SaveChanges();
        }

        public TEntity SelectFirst(Expression<Func<TEntity, bool>> predicate)
        {
            // Returns null when nothing matches; with several matches the row picked is not
            // defined.
            return _context.Set<TEntity>().FirstOrDefault(predicate);
        }

        TEntity IProviderDataHandler<TEntity>.First(Expression<Func<TEntity, bool>> predicate)
        {
            return SelectFirst(predicate);
        }

        public TEntity SelectOne(Expression<Func<TEntity, bool>> predicate)
        {
            // Returns null when nothing matches and throws when more than one row matches.
            return _context.Set<TEntity>().SingleOrDefault(predicate);
        }

        TEntity IProviderDataHandler<TEntity>.Single(Expression<Func<TEntity, bool>> predicate)
        {
            return SelectOne(predicate);
        }

        #endregion
    }
}
