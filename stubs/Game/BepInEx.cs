// Stand-in for the BepInEx mod loader: the plug-in attribute and base class, its log, and a
// chainloader that finds plug-ins in an assembly and starts them on a manager object.
namespace BepInEx
{
    using System;
    using BepInEx.Logging;
    using UnityEngine;

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }

        public string Name { get; }

        public string Version { get; }

        public BepInPlugin(string guid, string name, string version)
        {
            this.GUID = guid;
            this.Name = name;
            this.Version = version;
        }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        /// <summary>
        /// A log named after the plug-in's [BepInPlugin] name.
        /// </summary>
        protected ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            this.Logger = new ManualLogSource(((BepInPlugin)Attribute.GetCustomAttribute(this.GetType(), typeof(BepInPlugin))).Name);
        }
    }
}

namespace BepInEx.Logging
{
    using System;

    public class ManualLogSource
    {
        public string SourceName { get; }

        public ManualLogSource(string sourceName)
        {
            this.SourceName = sourceName;
        }

        public void LogInfo(object data)
        {
            Console.WriteLine($"[Info   :{this.SourceName}] {data}");
        }

        public void LogWarning(object data)
        {
            Console.WriteLine($"[Warning:{this.SourceName}] {data}");
        }
    }
}

namespace BepInEx.Bootstrap
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using BepInEx.Logging;
    using UnityEngine;

    public static class Chainloader
    {
        /// <summary>
        /// The loaded plug-ins by GUID.
        /// </summary>
        public static readonly Dictionary<string, BaseUnityPlugin> Plugins = new Dictionary<string, BaseUnityPlugin>();

        private static readonly ManualLogSource Log = new ManualLogSource("BepInEx");

        /// <summary>
        /// Adds each BaseUnityPlugin subclass of the assembly that carries [BepInPlugin] to a
        /// manager object of the scene, so that its Awake runs and every frame calls its Update.
        /// </summary>
        public static void Load(Assembly assembly)
        {
            var manager = new GameObject("BepInEx_Manager");
            foreach (Type type in assembly.GetTypes())
            {
                var info = (BepInPlugin)Attribute.GetCustomAttribute(type, typeof(BepInPlugin));
                if (info != null && type.IsSubclassOf(typeof(BaseUnityPlugin)) && !type.IsAbstract)
                {
                    Log.LogInfo($"Loading [{info.Name} {info.Version}] ({info.GUID})");
                    Plugins[info.GUID] = (BaseUnityPlugin)manager.AddComponent(type);
                }
            }
        }
    }
}

namespace BepInEx.Configuration
{
    /// <summary>
    /// Empty: the plug-in imports this namespace but uses nothing of it.
    /// </summary>
    public class ConfigFile
    {
    }
}
