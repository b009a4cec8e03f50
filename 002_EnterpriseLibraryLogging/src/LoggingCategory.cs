/*
 * DoLog writes each value by its name as the entry's category.
 */
namespace EnterpriseLibraryLogging
{
    public enum LoggingCategory
    {
        Error,
        Event
    }
}
