using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Abp.Domain.Entities;
using System.Linq.Expressions;
using Abp.Dependency;
using Saas.Dapper.Entities;

namespace Saas.Dapper.Repositories
{
    /// <summary>
    /// Registered as transient, so each resolution gets a fresh instance with its own session
    /// reference.
    /// </summary>
    public interface IDapperBaseSelect<TEntity, TPrimaryKey>
        : ITransientDependency where TEntity : class, IEntity<TPrimaryKey>
    {
        /// <summary>
        /// 得到单体实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        TEntity GetAndLock(TPrimaryKey id);

        /// <summary>
        /// 得到单体实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<TEntity> GetAndLockAsync(TPrimaryKey id);

        /// <summary>
        /// 得到单体实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<TEntity> GetAsync(TPrimaryKey id);

        /// <summary>
        /// 得到Count
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        Task<int> CountAsync(Expression<Func<TEntity, bool>> predicate);

        /// <summary>
        /// 得到Count
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        int Count(Expression<Func<TEntity, bool>> predicate);

        /// <summary>
        /// 得到单体实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        TEntity Get(TPrimaryKey id);

        /// <summary>
        /// 得到分页List
        /// </summary>
        /// <param name="predicate"></param>
        /// <param name="pageNumber"></param>
        /// <param name="itemsPerPage"></param>
        /// <returns></returns>
        Task<IEnumerable<TEntity>> GetAllPagedAsync(Expression<Func<TEntity, bool>> predicate, int pageNumber
            , int itemsPerPage, string sortingProperty, bool ascending = true);

        /// <summary>
        /// Synchronous form of GetAllPagedAsync with the same paging arguments.
        /// </summary>
        IEnumerable<TEntity> GetAllPaged(Expression<Func<TEntity, bool>> predicate, int pageNumber
            , int itemsPerPage, string sortingProperty, bool ascending = true);

        Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate);

        Task<IEnumerable<TEntity>> GetAllAsync(Expression<Func<TEntity, bool>> predicate);

        Task<IEnumerable<TEntity>> GetAllAsync();

        IEnumerable<TEntity> GetAll(Expression<Func<TEntity, bool>> predicate);

        /// <summary>
        /// 得到Count
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        Task<int> GetCountAsync(Expression<Func<TEntity, bool>> predicate);
    }


    /// <summary>
    /// Extends the single-table contract with lookups of child records keyed by the parent's id
    /// type.
    /// </summary>
    public interface IDapperBaseSelect<TEntity, TPrimaryKey, TEntities, TEntitiesKey> : IDapperBaseSelect<TEntity, TPrimaryKey>
       where TEntity : class, IEntity<TPrimaryKey> where TEntities : class, IIsEntities<TPrimaryKey>
    {
        /// <summary>
        /// 得到Entities列表
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        Task<List<TEntities>> GetAllEntitiesAsync(Expression<Func<TEntities, bool>> predicate);

        /// <summary>
        /// Returns the child records whose FId matches the given parent id.
        /// </summary>
        Task<List<TEntities>> GetEntitiesAsync(TPrimaryKey fId);
    }
}
