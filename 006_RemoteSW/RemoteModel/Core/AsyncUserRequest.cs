/*
 * What the user asked of a running operation: nothing, a pause, or its end.
 */
namespace RemoteModel.Core
{
    public enum AsyncUserRequest
    {
        None,
        Paused,
        Aborting
    }
}
