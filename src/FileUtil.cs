using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Reads and writes the JSON configs in Config/ beside the game.
/// </summary>
public static class FileUtil
{
    private static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
    private static Dictionary<string, Action<string>> updateCallbacks = new Dictionary<string, Action<string>>();

    static string ConfigPath(string name)
    {
        return Path.Combine(AppContext.BaseDirectory, "Config", name + ".json");
    }

    /// <summary>
    /// A missing file is logged and leaves config as it was; onUpdate is called with the name
    /// whenever writeConfigToFile later writes that config.
    /// </summary>
    public static void loadConfig<T>(string name, ref T config, Action<string> onUpdate, bool isEncode)
    {
        if (onUpdate != null)
            updateCallbacks[name] = onUpdate;
        string path = ConfigPath(name);
        if (!File.Exists(path))
        {
            Debug.LogError("Config not found: " + path);
            return;
        }
        config = JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
    }

    public static void writeConfigToFile<T>(string name, T config, bool isEncode)
    {
        string path = ConfigPath(name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonSerializer.Serialize(config, options));
        Action<string> onUpdate;
        if (updateCallbacks.TryGetValue(name, out onUpdate))
            onUpdate(name);
    }
}
