/*
 * Holds a single user name as a public field and has no behavior of its own.
 */
namespace RemoteSW.ViewModels
{
    public class RemoteSettings
    {
        public string UserName;

        public RemoteSettings()
        {
            
        }
    }
}
