using System.Reflection;
using Abp.Dapper.Repositories;
using Abp.Dependency;
using Abp.Modules;
using Saas;
using Saas.EntityFrameworkCore.Repositories;

namespace Example;

/// <summary>
/// The host's module: points ABP at the MariaDB database and gives the select helpers their
/// repositories.
/// </summary>
[DependsOn(typeof(SaasDapperModule))]
public class ExampleModule : AbpModule
{
    public override void PreInitialize()
    {
        Configuration.DefaultNameOrConnectionString = "Server=localhost;Database=saas;User=saas;Password=saas";
        Configuration.MultiTenancy.IsEnabled = true;
    }

    public override void Initialize()
    {
        IocManager.RegisterAssemblyByConvention(Assembly.GetExecutingAssembly());
        IocManager.Register<IDapperRepository<Order, int>, SaasDappeRepositoryBase<ExampleDbContext, Order, int>>(DependencyLifeStyle.Transient);
        IocManager.Register<IDapperRepository<OrderLine, int>, SaasDappeRepositoryBase<ExampleDbContext, OrderLine, int>>(DependencyLifeStyle.Transient);
    }
}

/// <summary>
/// The example's database context type; the unit of work needs nothing from it.
/// </summary>
public class ExampleDbContext
{
}
