// Stand-in for Xam.Plugins.Settings (assembly Plugin.Settings): the settings kept as JSON in a file in
// the user's application-data folder, so a value outlives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    class FileSettings : ISettings
    {
        readonly object locker = new object();

        /// <summary>
        /// Settings live in a JSON file here, while the plugin keeps them in the platform's
        /// preferences store, such as SharedPreferences on Android.
        /// </summary>
        static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
            "Plugin.Settings", "Settings.json");

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (locker)
            {
                return Load().TryGetValue(key, out var value) && value != null ? value : defaultValue;
            }
        }

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public bool AddOrUpdateValue(string key, string value)
        {
            lock (locker)
            {
                var values = Load();
                values.TryGetValue(key, out var old);
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;

                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
                return old != value;
            }
        }

        static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }
    }
}
