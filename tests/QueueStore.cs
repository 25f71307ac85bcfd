using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel;

namespace Jalrovik.Driver.DeviceSettingsApp.Tests
{
    /// <summary>
    /// Fills the PrintManagement stand-in's store (stubs/PrintManagement) for a test and reads it
    /// back.
    /// </summary>
    internal static class QueueStore
    {
        private static readonly string _StorePath = Path.Combine(Path.GetTempPath(), "tallelor-tests-store.json");

        static QueueStore()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "tallelor.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            Environment.SetEnvironmentVariable("PSModulePath", Path.Combine(root, "stubs"));
            Environment.SetEnvironmentVariable("PRINTMANAGEMENT_STORE", _StorePath);
        }

        /// <summary>
        /// Writes the printers' properties, given as "name" to ("Type", "Value"), makes the first
        /// printer the app's queue and loads its bag.
        /// </summary>
        public static void Use(params (string printer, (string name, string type, string value)[] properties)[] printers)
        {
            var store = new JsonObject();
            foreach (var (printer, properties) in printers)
            {
                var entries = new JsonObject();
                foreach (var (name, type, value) in properties)
                {
                    entries[name] = new JsonObject { ["Type"] = type, ["Value"] = value };
                }
                store[printer] = entries;
            }
            File.WriteAllText(_StorePath, store.ToJsonString());
            GlobalSettings.PrinterName = printers[0].printer;
            PrinterPropertiesViewModel.LoadPrinterProperties(PrinterPropertiesViewModel.LoadType.All);
        }

        /// <summary>
        /// The stored text of one printer's property.
        /// </summary>
        public static string Read(string printer, string property)
        {
            var store = JsonNode.Parse(File.ReadAllText(_StorePath));
            return (string)store[printer][property]["Value"];
        }
    }
}
