/*
 * Holds compile-time constant strings for the plugin's identifier, name and version.
 */
namespace CardLoaderMod
{
    public static class PluginInfo
    {
        public const string PLUGIN_GUID = "dorrania";
        public const string PLUGIN_NAME = "dorrania";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
