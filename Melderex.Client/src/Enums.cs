/*
 * Shared enumerations for message kinds and for whether a view is in edit or display mode.
 */
namespace Melderex.Client
{
    public static class Enums
    {
        public enum MessageType
        {
            Custom,
            PageAccessPermissionDenied
        }

        public enum ViewState
        {
            Edit,
            Display
        }
    }
}
