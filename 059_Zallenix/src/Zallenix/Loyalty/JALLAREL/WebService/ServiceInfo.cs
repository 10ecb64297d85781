/*
 * Holds the loyalty web service API version; GetServiceInfo uses 0.0 when the service reports
 * none.
 */
using System;

namespace Zallenix.Loyalty.JALLAREL.WebService
{
    public class ServiceInfo
    {
        public Version ApiVersion { get; set; }
    }
}
