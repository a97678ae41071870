/*
 * Abstract generic repository that adds no members to its DapperEfRepositoryBase parent. Its only
 * addition is declaring ISaasDapperEfRepository, so that interface can be served for any entity
 * and key type.
 */
using Abp.Data;
using Abp.Dependency;
using Abp.Domain.Entities;
using Abp.Domain.Uow;
using Dapper;
using Abp.Dapper.Repositories;
using Mirero.Saas.Dapper.Mirero.Saas.Dapper.Repositories;

namespace Saas.Dapper.Repositories
{
    /// <summary>
    /// 定义基于EF和Dapper支持.
    /// </summary>
    public abstract class SaasDapperEfRepository<TDbContext, TEntity, TPrimaryKey> : DapperEfRepositoryBase<TDbContext, TEntity, TPrimaryKey>, ISaasDapperEfRepository<TEntity, TPrimaryKey> where TEntity : class, IEntity<TPrimaryKey>
        where TDbContext : class
    {
        /// <summary>
        /// Hands both providers to the parent unchanged.
        /// </summary>
        public SaasDapperEfRepository(IActiveTransactionProvider activeTransactionProvider, ICurrentUnitOfWorkProvider currentUnitOfWorkProvider)
            : base(activeTransactionProvider, currentUnitOfWorkProvider)
        {
        }
    }
}
