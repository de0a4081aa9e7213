namespace Melderex.Data
{
	/// <summary>
	/// A data service over one entity type; IDataDomainService exposes one.
	/// </summary>
	public interface IDataService<TEntity>
	{
	}
}
