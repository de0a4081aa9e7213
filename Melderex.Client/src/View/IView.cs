/*
 * Lets code ask a view, through a read-only flag, whether it is active.
 */
namespace Melderex.Client.View
{
	public interface IView
	{
		bool IsActive { get; }
	}
}
