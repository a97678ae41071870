/*
 * ABP module that loads after AbpDapperModule and registers this assembly's types by convention.
 */
using Abp.Dapper;
using Abp.Dependency;
using Abp.Modules;
using System.Reflection;


namespace Saas
{
    [DependsOn(typeof(AbpDapperModule))]
    public class SaasDapperModule : AbpModule
    {
        public override void Initialize()
        {
            IocManager.RegisterAssemblyByConvention(Assembly.GetExecutingAssembly());
        }
    }
}
