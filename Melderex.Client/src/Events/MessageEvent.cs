/*
 * Declares a Prism publish/subscribe event whose payload is an object array.
 */
using Microsoft.Practices.Composite.Presentation.Events;

namespace Melderex.Client.Events
{
	public class MessageEvent : CompositePresentationEvent<object[]> { }
}
