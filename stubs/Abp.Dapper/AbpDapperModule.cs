// Stand-in for AbpDapperModule of ABP's Dapper package, which NuGet does not serve here: registers
// this assembly by convention and puts the stand-in unit of work in place of ABP's.
using System.Reflection;
using Abp.Configuration.Startup;
using Abp.Dapper.Uow;
using Abp.Dependency;
using Abp.Domain.Uow;
using Abp.Modules;

namespace Abp.Dapper
{
    [DependsOn(typeof(AbpKernelModule))]
    public class AbpDapperModule : AbpModule
    {
        public override void PreInitialize()
        {
            Configuration.ReplaceService<IUnitOfWork, DapperUnitOfWork>(DependencyLifeStyle.Transient);
        }

        public override void Initialize()
        {
            IocManager.RegisterAssemblyByConvention(Assembly.GetExecutingAssembly());
        }
    }
}
