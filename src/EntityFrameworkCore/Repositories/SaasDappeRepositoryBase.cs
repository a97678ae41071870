/*
 * Non-abstract version of SaasDapperEfRepository with the same three type parameters, so it can be
 * constructed directly for a given TDbContext, entity and key. It adds no members of its own.
 */
using Abp.Data;
using Abp.Domain.Entities;
using Abp.Domain.Uow;
using Abp.Extensions;
using Abp.Runtime.Session;
using Saas.Dapper.Repositories;

namespace Saas.EntityFrameworkCore.Repositories
{  /// <summary>
   /// 底层Dapper Repository
   /// </summary>
   /// <typeparam name="TDbContext"> Darpper 基础仓库操作</typeparam>
   /// <typeparam name="TEntity"></typeparam>
   /// <typeparam name="TPrimaryKey"></typeparam>
    public class SaasDappeRepositoryBase<TDbContext, TEntity, TPrimaryKey> : SaasDapperEfRepository<TDbContext, TEntity, TPrimaryKey>
        where TDbContext : class
        where TEntity : class,IEntity<TPrimaryKey>
    {
        /// <summary>
        /// Forwards both providers to the base unchanged.
        /// </summary>
        public SaasDappeRepositoryBase(IActiveTransactionProvider activeTransactionProvider,ICurrentUnitOfWorkProvider currentUnitOfWorkProvider) 
            :base(activeTransactionProvider,currentUnitOfWorkProvider)
        {
        
        }
    }
}
