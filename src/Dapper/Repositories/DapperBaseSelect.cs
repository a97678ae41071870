/*
 * Read-only query layer over ABP's Dapper repositories. The two-parameter base wraps one
 * IDapperRepository and forwards counts, single-row, list and paged reads to it. It also adds
 * row-locking lookups built from the subclass-supplied DbCurrent table name, and a tenant check
 * that reads AbpSession. The four-parameter class on top adds a second repository for TEntities
 * rows, tied to the TEntity key type through IIsEntities<TPrimaryKey>, and leaves their lookups
 * abstract. Subclasses must supply DbCurrent.
 */
using Abp.Dapper.Repositories;
using Abp.Dependency;
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Abp.Domain.Entities;
using System.Linq.Expressions;
using Abp.Runtime.Session;
using Saas.Dapper.Entities;
using Abp.Collections.Extensions;
using Abp.Domain.Entities.Auditing;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;

namespace Saas.Dapper.Repositories
{
    /// <summary>
    /// Extends the single-entity base with a second repository for TEntities. The
    /// IIsEntities&lt;TPrimaryKey&gt; constraint lets GetEntitiesAsync take a TEntity key.
    /// </summary>
    public abstract class DapperBaseSelect<TEntity, TPrimaryKey, TEntities, TEntitiesKey>
        : DapperBaseSelect<TEntity, TPrimaryKey>,
          IDapperBaseSelect<TEntity, TPrimaryKey, TEntities, TEntitiesKey>
        where TEntity : class,IEntity<TPrimaryKey>
        where TEntities : class, IEntity<TEntitiesKey>,IIsEntities<TPrimaryKey>
    {
        /// <summary>
        /// Second repository, for TEntities, kept beside the inherited one for TEntity; both arrive
        /// through the constructor.
        /// </summary>
        protected readonly IDapperRepository<TEntities, TEntitiesKey> _entitiesDapperRepository;

        protected DapperBaseSelect(IDapperRepository<TEntity,TPrimaryKey> dapperRepository,
            IDapperRepository<TEntities, TEntitiesKey> entitiesDapperRepository) : base(dapperRepository)
        {
            _entitiesDapperRepository = entitiesDapperRepository;
        }

        /// <summary>
        /// Meant to return the TEntities rows belonging to the TEntity with key fId; the int-keyed
        /// subclass filters on FId.
        /// </summary>
        public abstract Task<List<TEntities>> GetEntitiesAsync(TPrimaryKey fId);

        public abstract Task<List<TEntities>> GetAllEntitiesAsync(Expression<Func<TEntities, bool>> predicate);

    }

    /// <summary>
    /// DapperBase select
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    /// <typeparam name="TPrimaryKey"></typeparam>
    public abstract class DapperBaseSelect<TEntity, TPrimaryKey>where TEntity : class, IEntity<TPrimaryKey>
    {
        /// <summary>
        /// Every query method in this class forwards to this repository.
        /// </summary>
        protected readonly IDapperRepository<TEntity, TPrimaryKey> _dapperRepository;
        /// <summary>
        /// Public and settable so property injection can replace the default set in the
        /// constructor.
        /// </summary>
        public IAbpSession AbpSession { get; set; }

        /// <summary>
        /// Recomputed through GetTenantId on every read, so each access can throw when the session
        /// has no tenant.
        /// </summary>
        protected int TenantId => GetTenantId();

        public DapperBaseSelect(IDapperRepository<TEntity, TPrimaryKey> dapperRepository)
        {
            // Defaults to the null session so AbpSession is never a null reference before a real
            // session is assigned.
            AbpSession = NullAbpSession.Instance;
            _dapperRepository = dapperRepository;
        }

        /// <summary>
        /// 得到单体实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual TEntity GetAndLock(TPrimaryKey id)
        {
            // FOR UPDATE takes a row lock that is held until the enclosing transaction ends. The
            // table name comes from DbCurrent and is spliced into the text, while the id travels
            // as the @Id parameter. FirstOrDefault yields null when no row matches.
            var sql = "SELECT * FROM " + DbCurrent  + " WHERE Id = @Id  FOR UPDATE";

            return _dapperRepository.Query<TEntity>(sql, new { Id = id}).FirstOrDefault();
        }

        /// <summary>
        /// 得到单体实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual async Task<TEntity> GetAndLockAsync(TPrimaryKey id)
        {
            // Async twin of GetAndLock: same SQL, same parameter, same null result on a miss.
            var sql = "SELECT * FROM " + DbCurrent  + " WHERE Id = @Id  FOR UPDATE";

            return  (await _dapperRepository.QueryAsync<TEntity>(sql, new { Id = id })).FirstOrDefault();
        }

        /// <summary>
        /// 得到单体实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual TEntity Get(TPrimaryKey id)
        {
            // Plain key lookup with no lock; gives null when no row has this id.
            return _dapperRepository.FirstOrDefault(id);
        }

        public virtual async Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate)
        {
            return await _dapperRepository.FirstOrDefaultAsync(predicate);
        }

        /// <summary>
        /// 得到Count
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public virtual int Count(Expression<Func<TEntity, bool>> predicate)
        {
            return _dapperRepository.Count(predicate);
        }

        /// <summary>
        ///  得到Count
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public virtual async Task<int> CountAsync(Expression<Func<TEntity, bool>> predicate)
        {
            return await _dapperRepository.CountAsync(predicate);
        }

        /// <summary>
        /// 得到分页List
        /// </summary>
        /// <param name="predicate"></param>
        /// <param name="pageNumber"></param>
        /// <param name="itemsPerPage"></param>
        /// <param name="sortingProperty"></param>
        /// <param name="ascending"></param>
        /// <returns></returns>
        public virtual IEnumerable<TEntity> GetAllPaged(Expression<Func<TEntity, bool>> predicate
            , int pageNumber, int itemsPerPage, string sortingProperty,  bool ascending = true)
        {
            // Filtering, paging and ordering by sortingProperty are all done by the repository;
            // this method passes the values through unchanged.
            return _dapperRepository.GetAllPaged(predicate, pageNumber, itemsPerPage, sortingProperty,   ascending);
        }

        /// <summary>
        ///   得到分页List
        /// </summary>
        /// <param name="predicate"></param>
        /// <param name="pageNumber"></param>
        /// <param name="itemsPerPage"></param>
        /// <param name="sortingProperty"></param>
        /// <param name="ascending"></param>
        /// <returns></returns>
        public virtual async Task<IEnumerable<TEntity>> GetAllPagedAsync(Expression<Func<TEntity, bool>> predicate
            , int pageNumber, int itemsPerPage, string sortingProperty, bool ascending = true)
        {
          return await _dapperRepository.GetAllPagedAsync(predicate, pageNumber, itemsPerPage, sortingProperty,  ascending);     
        }

        /// <summary>
        /// 得到单体实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual async Task<TEntity> GetAsync(TPrimaryKey id)
        {
            return await _dapperRepository.FirstOrDefaultAsync(id);
        }

        public virtual async Task<IEnumerable<TEntity>> GetAllAsync(Expression<Func<TEntity, bool>> predicate)
        {
            return await _dapperRepository.GetAllAsync(predicate);
        }

        /// <summary>
        /// 异步 读取所有
        /// </summary>
        /// <returns></returns>
        public virtual async Task<IEnumerable<TEntity>> GetAllAsync()
        {
            return await _dapperRepository.GetAllAsync();
        }

        /// <summary>
        /// 读取所有
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public virtual IEnumerable<TEntity> GetAll(Expression<Func<TEntity, bool>> predicate)
        {
            return _dapperRepository.GetAll(predicate);
        }

        /// <summary>
        ///  得到Count
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public virtual async Task<int> GetCountAsync(Expression<Func<TEntity, bool>> predicate)
        {
            // Makes the same repository call as CountAsync.
            return await _dapperRepository.CountAsync(predicate);
        }

        /// <summary>
        /// 获取租户Id
        /// </summary>
        /// <returns></returns>
        protected virtual int GetTenantId()
        {
            // Both null and 0 count as no tenant and throw. For example, TenantId 5 returns 5.
            if (AbpSession.TenantId == null || AbpSession.TenantId == 0)
            {
                throw new Exception("获取不到租户信息");
            }
            return AbpSession.TenantId.Value;
        }

        protected string GetEntityTableName(Type type)
        {
            // Reads Name from a [Table] attribute on the given type; a type without the attribute
            // yields an empty string rather than null.
            return type.GetCustomAttribute<TableAttribute>()?.Name ?? string.Empty;
        }

        /// <summary>
        /// Each subclass supplies the table name spliced into the FOR UPDATE queries of GetAndLock
        /// and GetAndLockAsync.
        /// </summary>
        public abstract  string  DbCurrent {get;}
        

    }
}
