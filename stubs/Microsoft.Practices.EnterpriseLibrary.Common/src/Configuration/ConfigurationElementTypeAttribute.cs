// Stand-in for Enterprise Library's ConfigurationElementTypeAttribute (Common block): names the configuration class of
// a configurable type. The Logging stand-in reads it from a listener type whose config entry gives no listenerDataType.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigurationElementTypeAttribute : Attribute
    {
        public ConfigurationElementTypeAttribute(Type configurationType)
        {
            ConfigurationType = configurationType;
        }

        public Type ConfigurationType { get; }
    }
}
