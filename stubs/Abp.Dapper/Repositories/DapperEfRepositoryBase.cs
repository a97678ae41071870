// Stand-in for DapperEfRepositoryBase of ABP's Dapper package, which NuGet does not serve here: runs
// Dapper on the connection and transaction of the current unit of work. The table is the [Table]
// name, else the class name, keyed by Id; predicates, paging and sorting apply to the rows read.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Abp.Data;
using Abp.Domain.Entities;
using Abp.Domain.Uow;
using Dapper;

namespace Abp.Dapper.Repositories
{
    public abstract class DapperEfRepositoryBase<TDbContext, TEntity, TPrimaryKey> : IDapperRepository<TEntity, TPrimaryKey>
        where TEntity : class, IEntity<TPrimaryKey>
        where TDbContext : class
    {
        private static readonly string SelectAll = "SELECT * FROM "
            + (typeof(TEntity).GetCustomAttribute<TableAttribute>()?.Name ?? typeof(TEntity).Name);

        private static readonly ActiveTransactionProviderArgs Args = new() { ["ContextType"] = typeof(TDbContext) };

        private readonly IActiveTransactionProvider _activeTransactionProvider;

        protected DapperEfRepositoryBase(IActiveTransactionProvider activeTransactionProvider,
            ICurrentUnitOfWorkProvider currentUnitOfWorkProvider)
        {
            _activeTransactionProvider = activeTransactionProvider;
        }

        public IEnumerable<TAny> Query<TAny>(string query, object parameters = null)
        {
            return _activeTransactionProvider.GetActiveConnection(Args)
                .Query<TAny>(query, parameters, _activeTransactionProvider.GetActiveTransaction(Args));
        }

        public async Task<IEnumerable<TAny>> QueryAsync<TAny>(string query, object parameters = null)
        {
            var connection = await _activeTransactionProvider.GetActiveConnectionAsync(Args);
            return await connection.QueryAsync<TAny>(query, parameters,
                await _activeTransactionProvider.GetActiveTransactionAsync(Args));
        }

        public TEntity FirstOrDefault(TPrimaryKey id)
        {
            return Query<TEntity>(SelectAll + " WHERE Id = @Id", new { Id = id }).FirstOrDefault();
        }

        public async Task<TEntity> FirstOrDefaultAsync(TPrimaryKey id)
        {
            return (await QueryAsync<TEntity>(SelectAll + " WHERE Id = @Id", new { Id = id })).FirstOrDefault();
        }

        public async Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate)
        {
            return (await GetAllAsync(predicate)).FirstOrDefault();
        }

        public int Count(Expression<Func<TEntity, bool>> predicate)
        {
            return GetAll(predicate).Count();
        }

        public async Task<int> CountAsync(Expression<Func<TEntity, bool>> predicate)
        {
            return (await GetAllAsync(predicate)).Count();
        }

        public IEnumerable<TEntity> GetAll(Expression<Func<TEntity, bool>> predicate)
        {
            // This stub reads every row of the table and filters them in memory with the compiled
            // predicate, unlike ABP's Dapper repository, which turns the predicate into a SQL
            // WHERE clause.
            return Query<TEntity>(SelectAll).Where(predicate.Compile()).ToList();
        }

        public async Task<IEnumerable<TEntity>> GetAllAsync(Expression<Func<TEntity, bool>> predicate)
        {
            return (await GetAllAsync()).Where(predicate.Compile()).ToList();
        }

        public Task<IEnumerable<TEntity>> GetAllAsync()
        {
            return QueryAsync<TEntity>(SelectAll);
        }

        public IEnumerable<TEntity> GetAllPaged(Expression<Func<TEntity, bool>> predicate, int pageNumber, int itemsPerPage,
            string sortingProperty, bool ascending = true)
        {
            return Page(GetAll(predicate), pageNumber, itemsPerPage, sortingProperty, ascending);
        }

        public async Task<IEnumerable<TEntity>> GetAllPagedAsync(Expression<Func<TEntity, bool>> predicate, int pageNumber,
            int itemsPerPage, string sortingProperty, bool ascending = true)
        {
            return Page(await GetAllAsync(predicate), pageNumber, itemsPerPage, sortingProperty, ascending);
        }

        // Page numbers are zero-based; rows are ordered by the named property.
        private static IEnumerable<TEntity> Page(IEnumerable<TEntity> rows, int pageNumber, int itemsPerPage,
            string sortingProperty, bool ascending)
        {
            var property = typeof(TEntity).GetProperty(sortingProperty);
            var sorted = ascending ? rows.OrderBy(property.GetValue) : rows.OrderByDescending(property.GetValue);
            return sorted.Skip(pageNumber * itemsPerPage).Take(itemsPerPage).ToList();
        }
    }
}
