/*
 * Fixes both key types to int and implements the two TEntities lookups that the base leaves
 * abstract. Each lookup reads through the second repository and copies the result into a List.
 */
using Abp.Dapper.Repositories;
using Abp.Dependency;
using Abp.Domain.Entities;
using Abp.Runtime.Session;
using Saas.Dapper.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Saas.Dapper.Repositories
{
    /// <summary>
    /// 带Entirtes操作
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    /// <typeparam name="TEntities"></typeparam>
    public abstract class DapperBaseSelectWithEntities<TEntity, TEntities>
        : DapperBaseSelect<TEntity, int, TEntities, int>, IDapperBaseSelectWithEntities<TEntity, TEntities>
        where TEntity : class, IEntity<int>
        where TEntities : class, IEntity<int>, IIsEntities<int>
    {
        protected DapperBaseSelectWithEntities(IDapperRepository<TEntity, int> dapperRepository,
            IDapperRepository<TEntities, int> entitiesDapperRepository)
                : base(dapperRepository, entitiesDapperRepository)
        {
        }

        /// <summary>
        /// 通过FId 获取 Entities 列表
        /// </summary>
        /// <param name="fId"></param>
        /// <returns></returns>
        public override async Task<List<TEntities>> GetEntitiesAsync(int fId)
        {
            // Selects TEntities rows whose FId equals fId, so fId 7 returns the rows with FId 7.
            // ToList turns the repository's enumerable into the List the interface requires.
            return (await _entitiesDapperRepository.GetAllAsync(x => x.FId == fId)).ToList();
        }

        public override async Task<List<TEntities>> GetAllEntitiesAsync(Expression<Func<TEntities, bool>> predicate)
        {
            // Passes the caller's predicate straight to the TEntities repository, then converts
            // the result to a List.
            return (await _entitiesDapperRepository.GetAllAsync(predicate)).ToList();
        }
    }
}
