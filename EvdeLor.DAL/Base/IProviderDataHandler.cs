/*
 * Declares the data-access contract that GenericDataHandler implements. Add, Attach and Delete
 * only mark entities on the shared context, and SaveChanges then writes every marked change at
 * once. Queries take LINQ expression predicates.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace EvdeLor.DAL.Base
{
    /// <summary>
    /// core = Add, read, update, Delete
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    public interface IProviderDataHandler<TEntity> where TEntity : class
    {
        //An interface is implictly Abstract
        void Add(TEntity entity);
        void Delete(TEntity entity);
        void Attach(TEntity entity);


        IEnumerable<TEntity> GetAll();
        IEnumerable<TEntity> Find(Expression<Func<TEntity, bool>> predicate);
        bool Any(Expression<Func<TEntity, bool>> predicate);
        int Count(Expression<Func<TEntity, bool>> predicate);
        /// <summary>
        /// In GenericDataHandler, this returns null when no row matches and throws when more than
        /// one row matches.
        /// </summary>
        TEntity Single(Expression<Func<TEntity, bool>> predicate);
        TEntity First(Expression<Func<TEntity, bool>> predicate);

        int SaveChanges();

    }
}
