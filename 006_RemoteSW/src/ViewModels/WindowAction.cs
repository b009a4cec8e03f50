/*
 * What a view model asks its view to do with a window: show (or bring forward) one of the main
 * window's children, open a window owned by the view, or close it.
 */
namespace RemoteSW.ViewModels
{
    public enum WindowAction
    {
        Show,
        Open,
        Close
    }
}
