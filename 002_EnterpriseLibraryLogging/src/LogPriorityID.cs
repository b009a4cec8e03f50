/*
 * Ranks priorities from 1 to 9; DoLog writes the numeric value as LogEntry.Priority.
 */
namespace EnterpriseLibraryLogging
{
    public enum LogPriorityID
    {
        Least = 1,
        Neglegible = 2,
        Low = 3,
        Average = 4,
        Medium = 5,
        AboveMedium = 6,
        High = 7,
        ExtremelyHigh = 8,
        Highest = 9
    }
}
