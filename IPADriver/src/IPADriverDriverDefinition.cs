using System;
using System.Collections.Generic;
using System.Security;
using VideoOS.Platform.DriverFramework;
using VideoOS.Platform.DriverFramework.Data.Settings;
using VideoOS.Platform.DriverFramework.Definitions;

namespace IPADriver
{
    /// <summary>
    /// The IPADriverDriverDefinition class provides information about the driver.
    /// </summary>
    /// 
    /// <remarks>
    /// The IPADriverDriverDefinition class is required as a part of any eco system  driver so that the 
    /// driver can be discovered by the system. The information found in this class is
    /// what is being displayed in the Management Client.
    /// </remarks>
    public class IPADriverDriverDefinition : DriverDefinition
   {
        /// <summary>
        /// A fresh container is made for each hardware. The connection details arrive later through
        /// Connect.
        /// </summary>
        protected override Container CreateContainer(Uri uri, string userName, SecureString password,
            ICollection<HardwareSetting> hardwareSettings)
        {
            return new IPADriverContainer(this);
        }

        protected override DriverInfo CreateDriverInfo()
        { 
            // Gives the id, name, manufacturer, version and single product. The configuration
            // manager reports the first product in this list.
            return new DriverInfo(Constants.DriverId, "IPA", "EVSATO", "1.0", new [] { Constants.Product1 });
        }
   }
}
