// Stand-in for Enterprise Library's EnterpriseLibraryContainer (not served): Current.GetInstance<T>()
// builds the asked-for object, with no configuration behind it.
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class EnterpriseLibraryContainer
    {
        public static EnterpriseLibraryContainer Current { get; } = new EnterpriseLibraryContainer();

        public T GetInstance<T>() where T : new()
        {
            return new T();
        }
    }
}
