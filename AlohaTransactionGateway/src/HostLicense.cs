using System;
using System.Collections.Generic;
using MideTor.Licensing;
using SybeDorCommon;

namespace AlohaTransactionGateway
{
    /// <summary>
    /// The licence answer the host hands a plug-in through SetLicenseReference, read from the ALX
    /// licence through BribeTra. The licence is active only when the licence library reports it
    /// valid; the features are the plug-in's config names that the licence switches on. When the
    /// library cannot be loaded or reports any other status, the answer is "not licensed" with no
    /// features.
    /// </summary>
    public class HostLicense : MarshalByRefObject, SybeDorPlugInLicenseCallback
    {
        private bool m_Active;
        private string[] m_Features = new string[0];

        public HostLicense(IEnumerable<string> featureNames)
        {
            try
            {
                using (FenviviaALXInfo alx = new FenviviaALXInfo())
                {
                    int status = alx.GetStatus();
                    Status = ((FenviviaALXInfo.Status)status).ToString();
                    m_Active = status == (int)FenviviaALXInfo.Status.SecurityValid;
                    if (m_Active)
                    {
                        List<string> features = new List<string>();
                        foreach (string name in featureNames)
                        {
                            if (alx.GetBool(name))
                            {
                                features.Add(name);
                            }
                        }
                        m_Features = features.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                Status = "licence library not available (" + e.GetType().Name + ")";
            }
        }

        /// <summary>What the licence reading said, for the log.</summary>
        public string Status { get; private set; }

        public bool IsLicenseActive()
        {
            return m_Active;
        }

        public string[] GetFeatures()
        {
            return m_Features;
        }

        public override string ToString()
        {
            return (m_Active ? "licensed" : "not licensed") + ", features: "
                + (m_Features.Length == 0 ? "none" : string.Join(",", m_Features)) + " (" + Status + ")";
        }

        public override object InitializeLifetimeService()
        {
            // Plug-ins keep the callback for the life of the process.
            return null;
        }
    }
}
