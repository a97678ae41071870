// Stand-in for the unit of work that ABP's EF Core integration gives, which NuGet does not serve
// here: opens a MySqlConnector connection and a transaction on begin, commits on complete and
// disposes both.
using System.Threading.Tasks;
using Abp.Domain.Uow;
using MySqlConnector;

namespace Abp.Dapper.Uow
{
    public class DapperUnitOfWork : UnitOfWorkBase
    {
        public MySqlConnection Connection { get; private set; }

        public MySqlTransaction Transaction { get; private set; }

        public DapperUnitOfWork(IConnectionStringResolver connectionStringResolver,
            IUnitOfWorkDefaultOptions defaultOptions, IUnitOfWorkFilterExecuter filterExecuter)
            : base(connectionStringResolver, defaultOptions, filterExecuter)
        {
        }

        protected override void BeginUow()
        {
            Connection = new MySqlConnection(ResolveConnectionString(new ConnectionStringResolveArgs(AbpSession.MultiTenancySide)));
            Connection.Open();
            Transaction = Connection.BeginTransaction();
        }

        public override void SaveChanges()
        {
        }

        public override Task SaveChangesAsync()
        {
            return Task.CompletedTask;
        }

        protected override void CompleteUow()
        {
            Transaction.Commit();
        }

        protected override Task CompleteUowAsync()
        {
            return Transaction.CommitAsync();
        }

        protected override void DisposeUow()
        {
            Transaction.Dispose();
            Connection.Dispose();
        }
    }
}
