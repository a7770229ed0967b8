// Stand-in for the DNN host (DotNetNuke.dll): a plain replacement of the members the module calls, not DNN itself.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;
using System.Web;
using System.Xml;
using DotNetNuke.Framework.Providers;

namespace DotNetNuke.Framework
{
    public class AJAX
    {
        /// <summary>
        /// Always true here, while DNN checks whether ASP.NET AJAX is present.
        /// </summary>
        public static bool IsInstalled()
        {
            return true;
        }

        public static void RegisterScriptManager()
        {
            // The host page holds the ScriptManager.
        }
    }

    public class Reflection
    {
        /// <summary>An instance of objectNamespace + "." + the configured default provider, found among the loaded assemblies.</summary>
        public static object CreateObject(string objectProviderType, string objectNamespace, string objectAssemblyName)
        {
            // objectAssemblyName is ignored: the type is looked up in every loaded assembly rather
            // than loaded from the named one, as DNN does.
            string typeName = objectNamespace + "." + ProviderConfiguration.GetProviderConfiguration(objectProviderType).DefaultProvider;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(typeName);
                if (type != null)
                    return Activator.CreateInstance(type);
            }
            throw new TypeLoadException(typeName);
        }
    }
}

namespace DotNetNuke.Framework.Providers
{
    public class Provider
    {
        private readonly NameValueCollection _attributes = new NameValueCollection();

        public NameValueCollection Attributes { get { return _attributes; } }
    }

    public class ProviderConfiguration
    {
        private readonly Hashtable _providers = new Hashtable();

        public string DefaultProvider { get; set; }
        public Hashtable Providers { get { return _providers; } }

        public static ProviderConfiguration GetProviderConfiguration(string strProvider)
        {
            return (ProviderConfiguration)ConfigurationManager.GetSection("dotnetnuke/" + strProvider);
        }
    }

    /// <summary>Reads a section dotnetnuke/type: defaultProvider and its providers/add elements.</summary>
    public class ProviderConfigurationHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            ProviderConfiguration configuration = new ProviderConfiguration { DefaultProvider = section.Attributes["defaultProvider"].Value };
            foreach (XmlNode node in section.SelectNodes("providers/add"))
            {
                Provider provider = new Provider();
                foreach (XmlAttribute attribute in node.Attributes)
                    provider.Attributes.Add(attribute.Name, attribute.Value);
                configuration.Providers[node.Attributes["name"].Value] = provider;
            }
            return configuration;
        }
    }
}

namespace DotNetNuke.Common
{
    public class Globals
    {
        /// <summary>The host page; the example site has one tab.</summary>
        public static string NavigateURL(int tabID)
        {
            return VirtualPathUtility.ToAbsolute("~/Default.aspx");
        }
    }
}

namespace DotNetNuke.Common.Utilities
{
    public class Null
    {
        public const int NullInteger = -1;

        public static object GetNull(object objField, object objDBNull)
        {
            // Only null and Null.NullInteger map to objDBNull here; DNN's GetNull also treats the
            // null values of other types, such as dates, as null.
            return objField == null || (objField is int && (int)objField == NullInteger) ? objDBNull : objField;
        }
    }

    public class Config
    {
        public static string GetConnectionString()
        {
            return ConfigurationManager.ConnectionStrings["SiteSqlServer"].ConnectionString;
        }
    }
}
