/*
 * Creates the output, connection and configuration managers, each given this container, and
 * exposes the connection manager as IPADriverConnectionManager so the other managers can call its
 * device methods.
 */
using VideoOS.Platform.DriverFramework;

namespace IPADriver
{
    public class IPADriverContainer : Container
    {
        public IPADriverConnectionManager ConnectionManager {  get { return base.ConnectionManager as IPADriverConnectionManager; } }

        public IPADriverContainer(DriverDefinition definition)
            : base(definition)
        {
            OutputManager = new IPADriverOutputManager(this);
            base.ConnectionManager = new IPADriverConnectionManager(this);
            ConfigurationManager = new IPADriverConfigurationManager(this);
        }
    }
}
