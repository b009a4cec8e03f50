/*
 * Supplies the default text used when callers omit class or method names.
 */
namespace EnterpriseLibraryLogging
{
    public class Constants
    {
        public const string NotAvailable = "Not Available.";
    }
}
