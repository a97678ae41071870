/*
 * Boots the example module against the database and checks each OrderSelect helper against known
 * rows: Apple, Cherry and Banana (ids 1 to 3) belong to tenant 1, and Damson (id 4) to tenant 2.
 * One test holds a row lock and shows a second connection is blocked; another shows the
 * tenant-scoped read needs a non-zero tenant.
 */
using Abp;
using Abp.Configuration.Startup;
using Abp.Dependency;
using Abp.Domain.Uow;
using Abp.Runtime.Session;
using Dapper;
using Example;
using MySqlConnector;
using Xunit;

namespace Saas.Dapper.Tests;

/// <summary>
/// Runs the select helpers through the example's module on the rows of db/schema.sql.
/// </summary>
public class OrderSelectTests : IDisposable
{
    private readonly AbpBootstrapper _bootstrapper;
    private readonly OrderSelect _orders;

    public OrderSelectTests()
    {
        // A fresh IocManager keeps each test's registrations apart; xUnit builds one instance per
        // test, and Dispose tears the bootstrapper down.
        _bootstrapper = AbpBootstrapper.Create<ExampleModule>(o => o.IocManager = new IocManager());
        _bootstrapper.Initialize();
        _orders = _bootstrapper.IocManager.Resolve<OrderSelect>();
    }

    public void Dispose() => _bootstrapper.Dispose();

    private static int[] Ids(IEnumerable<Order> orders) => orders.Select(o => o.Id).ToArray();

    [Fact]
    public async Task Get_ReturnsTheStoredRowOrNull()
    {
        Assert.Equal("Apple", _orders.Get(1).Name);
        Assert.Equal("Cherry", (await _orders.GetAsync(2)).Name);
        Assert.Null(_orders.Get(99));
    }

    [Fact]
    public async Task GetAndLock_HoldsTheRowUntilTheUnitOfWorkEnds()
    {
        var iocManager = _bootstrapper.IocManager;
        using (iocManager.Resolve<IUnitOfWorkManager>().Begin())
        {
            Assert.Equal("Apple", _orders.GetAndLock(1).Name);
            using var other = new MySqlConnection(iocManager.Resolve<IAbpStartupConfiguration>().DefaultNameOrConnectionString);
            other.Open();
            // A one-second lock wait makes the blocked UPDATE fail fast with LockWaitTimeout
            // instead of hanging, which shows the GetAndLock lock is still held.
            other.Execute("SET innodb_lock_wait_timeout = 1");
            var e = Assert.Throws<MySqlException>(() => other.Execute("UPDATE Orders SET Name = 'X' WHERE Id = 1"));
            Assert.Equal(MySqlErrorCode.LockWaitTimeout, e.ErrorCode);
        }
        Assert.Equal("Damson", (await _orders.GetAndLockAsync(4)).Name);
    }

    [Fact]
    public async Task PredicateReads_ReturnTheMatchingRows()
    {
        Assert.Equal(3, (await _orders.FirstOrDefaultAsync(o => o.Name == "Banana")).Id);
        Assert.Equal(new[] { 1, 2, 3 }, Ids(_orders.GetAll(o => o.TenantId == 1)));
        Assert.Equal(new[] { 4 }, Ids(await _orders.GetAllAsync(o => o.TenantId == 2)));
        Assert.Equal(new[] { 1, 2, 3, 4 }, Ids(await _orders.GetAllAsync()));
    }

    [Fact]
    public async Task Counts_CountTheMatchingRows()
    {
        Assert.Equal(3, _orders.Count(o => o.TenantId == 1));
        Assert.Equal(1, await _orders.CountAsync(o => o.TenantId == 2));
        // Only Banana and Damson contain a lowercase a; Apple starts with a capital A, so the
        // count is 2.
        Assert.Equal(2, await _orders.GetCountAsync(o => o.Name.Contains('a')));
    }

    [Fact]
    public async Task GetAllPaged_SortsAndPages()
    {
        // Name descending gives Damson 4, Cherry 2, Banana 3, Apple 1; at two per page, page 0 is
        // 4, 2 and page 1 is 3, 1.
        Assert.Equal(new[] { 4, 2 }, Ids(_orders.GetAllPaged(o => true, 0, 2, "Name", false)));
        Assert.Equal(new[] { 3, 1 }, Ids(_orders.GetAllPaged(o => true, 1, 2, "Name", false)));
        // Tenant 1 sorted ascending is Apple 1, Banana 3, Cherry 2; a page size of 5 exceeds the
        // three rows, so all are returned.
        Assert.Equal(new[] { 1, 3, 2 }, Ids(await _orders.GetAllPagedAsync(o => o.TenantId == 1, 0, 5, "Name")));
    }

    [Fact]
    public async Task TenantOrders_NeedATenant()
    {
        var session = _bootstrapper.IocManager.Resolve<IAbpSession>();
        Assert.Equal("获取不到租户信息", (await Assert.ThrowsAsync<Exception>(_orders.GetTenantOrdersAsync)).Message);
        using (session.Use(0, null))
        {
            // Tenant 0 is treated like no tenant and fails with the same message.
            Assert.Equal("获取不到租户信息", (await Assert.ThrowsAsync<Exception>(_orders.GetTenantOrdersAsync)).Message);
        }
        using (session.Use(1, null))
        {
            Assert.Equal(new[] { 1, 2, 3 }, Ids(await _orders.GetTenantOrdersAsync()));
        }
    }

    [Fact]
    public async Task Entities_AreTheChildRowsOfTheOrder()
    {
        Assert.Equal(new[] { "Crate", "Box" }, (await _orders.GetEntitiesAsync(1)).Select(l => l.Product));
        // An order with no lines gives an empty collection, not null.
        Assert.Empty(await _orders.GetEntitiesAsync(99));
        Assert.Equal(2, (await _orders.GetAllEntitiesAsync(l => l.Product == "Bag")).Single().FId);
    }

    [Fact]
    public void DbCurrent_IsTheTableName()
    {
        Assert.Equal("Orders", _orders.DbCurrent);
    }
}
