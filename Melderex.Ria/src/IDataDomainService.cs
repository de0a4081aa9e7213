/*
 * Exposes a typed data service for TEntity, covariant in TDataService.
 */
using Melderex.Data;


namespace Melderex.Ria
{
    public interface IDataDomainService<out TDataService, TEntity>
        where TDataService : IDataService<TEntity> 
    {
        TDataService DataService { get; }
    }
}
