/*
 * Declares a Prism publish/subscribe event whose payload is a single string.
 */
using Microsoft.Practices.Composite.Presentation.Events;

namespace Melderex.Client.Events
{
	public class ValidationFailedEvent : CompositePresentationEvent<string> { }
}
