/*
 * Exposes a reflected parameter's type and name through IParameterInfo.
 */
namespace Aloha.Automation.Integration.Reflection
{
    using System.Reflection;

    public class ParameterInfoBoundary : IParameterInfo
    {
        private readonly ParameterInfo m_ParameterInfo;

        /// <summary>
        /// ConstructorBoundary.GetParameters creates these wrappers, one for each ParameterInfo.
        /// </summary>
        public ParameterInfoBoundary(ParameterInfo parameterInfo)
        {
            m_ParameterInfo = parameterInfo;
        }

        public System.Type ParameterType
        {
            get { return m_ParameterInfo.ParameterType; }
        }

        public string Name
        {
            get { return m_ParameterInfo.Name; }
        }
    }
}
