using Abp.Dapper.Repositories;
using Abp.Domain.Entities;

namespace Mirero.Saas.Dapper.Mirero.Saas.Dapper.Repositories
{
    /// <summary>
    /// Dapper repository that runs on the current unit of work.
    /// </summary>
    public interface ISaasDapperEfRepository<TEntity, TPrimaryKey> : IDapperRepository<TEntity, TPrimaryKey>
        where TEntity : class, IEntity<TPrimaryKey>
    {
    }
}
