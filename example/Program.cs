/*
 * Boots the example module, resolves OrderSelect and prints what each read helper returns; it then
 * reads one tenant's orders inside and outside a session scope, and takes row locks with and
 * without an explicit unit of work.
 */
using Abp;
using Abp.Domain.Uow;
using Abp.Runtime.Session;
using Example;

using var bootstrapper = AbpBootstrapper.Create<ExampleModule>();
bootstrapper.Initialize();
var iocManager = bootstrapper.IocManager;
var orders = iocManager.Resolve<OrderSelect>();
string Names(IEnumerable<Order> list) => string.Join(", ", list.Select(o => o.Name));

// An id with no row gives null, as the tests also expect, so Get(99) is printed through ?. and ??.
Console.WriteLine($"Get(1): {orders.Get(1).Name}; Get(99): {orders.Get(99)?.Name ?? "null"}");
Console.WriteLine($"GetAsync(2): {(await orders.GetAsync(2)).Name}");
Console.WriteLine($"FirstOrDefaultAsync(Name = Banana): {(await orders.FirstOrDefaultAsync(o => o.Name == "Banana")).Id}");
Console.WriteLine($"GetAll(TenantId = 1): {Names(orders.GetAll(o => o.TenantId == 1))}");
Console.WriteLine($"GetAllAsync(TenantId = 2): {Names(await orders.GetAllAsync(o => o.TenantId == 2))}");
Console.WriteLine($"GetAllAsync(): {Names(await orders.GetAllAsync())}");
Console.WriteLine($"Count / CountAsync / GetCountAsync(TenantId = 1): {orders.Count(o => o.TenantId == 1)} / "
    + $"{await orders.CountAsync(o => o.TenantId == 1)} / {await orders.GetCountAsync(o => o.TenantId == 1)}");
// Pages are zero-based: sorted by Name descending, page 0 holds the first two names and page 1 the
// next two.
Console.WriteLine($"GetAllPaged(Name desc, 2 a page): page 0: {Names(orders.GetAllPaged(o => true, 0, 2, "Name", false))}; "
    + $"page 1: {Names(await orders.GetAllPagedAsync(o => true, 1, 2, "Name", false))}");
Console.WriteLine($"GetEntitiesAsync(1): {string.Join(", ", (await orders.GetEntitiesAsync(1)).Select(l => l.Product))}; "
    + $"GetEntitiesAsync(99): {(await orders.GetEntitiesAsync(99)).Count} lines");
Console.WriteLine($"GetAllEntitiesAsync(Product = Bag): order {(await orders.GetAllEntitiesAsync(l => l.Product == "Bag")).Single().FId}");
Console.WriteLine($"DbCurrent: {orders.DbCurrent}");
// The session reports tenant 1 only inside this block, so the call after it runs with no tenant
// and throws.
using (iocManager.Resolve<IAbpSession>().Use(1, null))
{
    Console.WriteLine($"Orders of tenant 1: {Names(await orders.GetTenantOrdersAsync())}");
}
try
{
    await orders.GetTenantOrdersAsync();
}
catch (Exception e)
{
    Console.WriteLine($"No tenant: {e.Message}");
}
// GetAndLock runs inside this unit of work, so its row lock lasts until the unit of work ends.
using (var uow = iocManager.Resolve<IUnitOfWorkManager>().Begin())
{
    Console.WriteLine($"GetAndLock(3) in a unit of work: {orders.GetAndLock(3).Name}");
    uow.Complete();
}
Console.WriteLine($"GetAndLockAsync(4): {(await orders.GetAndLockAsync(4)).Name}");
