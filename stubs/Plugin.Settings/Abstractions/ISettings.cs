// Stand-in for Xam.Plugins.Settings (assembly Plugin.Settings): reading and saving a setting by key.
namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);

        bool AddOrUpdateValue(string key, string value);
    }
}
