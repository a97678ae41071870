/*
 * Maps orders and order lines to their tables, each line pointing at its order through FId, and
 * builds OrderSelect on the shared select base, which takes one repository per table and answers
 * for Orders.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Abp.Dapper.Repositories;
using Abp.Domain.Entities;
using Saas.Dapper.Entities;
using Saas.Dapper.Repositories;

namespace Example;

[Table("Orders")]
public class Order : Entity<int>
{
    public int TenantId { get; set; }

    public string Name { get; set; }
}

[Table("OrderLines")]
public class OrderLine : Entity<int>, IIsEntities<int>
{
    public int FId { get; set; }

    public string Product { get; set; }
}

public class OrderSelect : DapperBaseSelectWithEntities<Order, OrderLine>
{
    public OrderSelect(IDapperRepository<Order, int> orders, IDapperRepository<OrderLine, int> lines)
        : base(orders, lines)
    {
    }

    public override string DbCurrent => GetEntityTableName(typeof(Order));

    /// <summary>
    /// The orders of the session's tenant; throws when no tenant is set.
    /// </summary>
    public Task<IEnumerable<Order>> GetTenantOrdersAsync()
    {
        // Read before the query is built, so with no tenant the call throws before any row is
        // read.
        var tenantId = TenantId;
        return GetAllAsync(o => o.TenantId == tenantId);
    }
}
