namespace Saas.Dapper.Entities
{
    /// <summary>
    /// A child record that points at its parent through FId.
    /// </summary>
    public interface IIsEntities<TPrimaryKey>
    {
        TPrimaryKey FId { get; set; }
    }
}
