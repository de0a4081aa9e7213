/*
 * Declares a Prism publish/subscribe event whose payload is a single bool.
 */
using Microsoft.Practices.Composite.Presentation.Events;

namespace Melderex.Client.Events
{
	public class ShowBusyIndicatorEvent : CompositePresentationEvent<bool> { }
}
