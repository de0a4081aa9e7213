/*
 * Declares a Prism event with a string payload; ModuleBase publishes it with the module's trimmed
 * type name.
 */
using Microsoft.Practices.Composite.Presentation.Events;

namespace Melderex.Client.Events
{
	public class ModuleLoadedEvent : CompositePresentationEvent<string> { }
}
