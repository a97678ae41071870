using Abp.Domain.Entities;
using Saas.Dapper.Entities;

namespace Saas.Dapper.Repositories
{
    /// <summary>
    /// 带Entities操作, with int keys on both sides.
    /// </summary>
    public interface IDapperBaseSelectWithEntities<TEntity, TEntities> : IDapperBaseSelect<TEntity, int, TEntities, int>
        where TEntity : class, IEntity<int>
        where TEntities : class, IEntity<int>, IIsEntities<int>
    {
    }
}
