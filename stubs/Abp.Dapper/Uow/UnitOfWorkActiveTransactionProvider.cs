// Stand-in for the active transaction provider of ABP's EF Core integration, which NuGet does not
// serve here: gives the connection and transaction of the current unit of work.
using System.Data;
using System.Threading.Tasks;
using Abp.Data;
using Abp.Dependency;
using Abp.Domain.Uow;

namespace Abp.Dapper.Uow
{
    public class UnitOfWorkActiveTransactionProvider : IActiveTransactionProvider, ITransientDependency
    {
        private readonly ICurrentUnitOfWorkProvider _currentUnitOfWorkProvider;

        public UnitOfWorkActiveTransactionProvider(ICurrentUnitOfWorkProvider currentUnitOfWorkProvider)
        {
            _currentUnitOfWorkProvider = currentUnitOfWorkProvider;
        }

        private DapperUnitOfWork Current => (DapperUnitOfWork)_currentUnitOfWorkProvider.Current;

        public IDbTransaction GetActiveTransaction(ActiveTransactionProviderArgs args) => Current.Transaction;

        public Task<IDbTransaction> GetActiveTransactionAsync(ActiveTransactionProviderArgs args)
            => Task.FromResult(GetActiveTransaction(args));

        public IDbConnection GetActiveConnection(ActiveTransactionProviderArgs args) => Current.Connection;

        public Task<IDbConnection> GetActiveConnectionAsync(ActiveTransactionProviderArgs args)
            => Task.FromResult(GetActiveConnection(args));
    }
}
