using System.Diagnostics;
using System.Resources;
using System.ComponentModel;
using System.Globalization;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace WelvaLor.Properties
{
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (WelvaLor.Properties.Resources.resourceMan == null)
                {
                    global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("WelvaLor.Properties.Resources", typeof(WelvaLor.Properties.Resources).Assembly);
                    WelvaLor.Properties.Resources.resourceMan = resourceManager;
                }
                return WelvaLor.Properties.Resources.resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return WelvaLor.Properties.Resources.resourceCulture;
            }
            set
            {
                WelvaLor.Properties.Resources.resourceCulture = value;
            }
        }
    }
}
