/*
 * Declares a Prism publish/subscribe event whose payload is a string array.
 */
using Microsoft.Practices.Composite.Presentation.Events;

namespace Melderex.Client.Events
{
	public class ShowViewRequestEvent : CompositePresentationEvent<string[]> { }
}
