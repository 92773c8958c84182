// Plays the till program's part in loading BrateLin.Plugin: it reads the licence module the
// plug-in asks for, asks the host's licence check (the stand-in, which refuses every module) and,
// refused, does not create the plug-in.
using System;
using System.Reflection;
using BrateLin.Plugin;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;

namespace TillHost
{
    internal static class Program
    {
        private static int Main()
        {
            Type pluginType = typeof(BRARATROPlugin);
            var licence = pluginType.GetCustomAttribute<PluginLicenseModuleIdAttribute>();
            if (licence == null)
            {
                Console.WriteLine("{0}: no licence module id, not loaded", pluginType.FullName);
                return 1;
            }
            Console.WriteLine("{0} needs licence module {1}", pluginType.FullName, licence.ModuleId);
            if (!Licensing.IsModuleLicensed(licence.ModuleId))
            {
                Console.WriteLine("Licence for module {0} refused: the plug-in is not created", licence.ModuleId);
                return 0;
            }
            using ((IFrontPlugin)Activator.CreateInstance(pluginType))
            {
                Console.WriteLine("Plug-in running; press Enter to stop");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
