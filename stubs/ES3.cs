// Stand-in for the game's save library (ES3): each save file is a small file of keys and values
// in the folder ES3.SaveFolder (which the start sets), so state saved on the host is read back
// after a restart. Values are kept as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class ES3
{
    public static string SaveFolder { get; set; } = Path.Combine(Environment.CurrentDirectory, "saves");

    private static string PathOf(string filePath) => Path.Combine(SaveFolder, filePath);

    private static Dictionary<string, string> Read(string filePath)
    {
        string path = PathOf(filePath);
        return File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
            : new Dictionary<string, string>();
    }

    /// <summary>The value saved under the key, or the default when the file or key has none.</summary>
    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        return Read(filePath).TryGetValue(key, out string json) ? JsonSerializer.Deserialize<T>(json) : defaultValue;
    }

    public static void Save<T>(string key, T value, string filePath)
    {
        Dictionary<string, string> values = Read(filePath);
        values[key] = JsonSerializer.Serialize(value);
        Directory.CreateDirectory(Path.GetDirectoryName(PathOf(filePath)));
        File.WriteAllText(PathOf(filePath), JsonSerializer.Serialize(values));
    }

    public static bool KeyExists(string key, string filePath) => Read(filePath).ContainsKey(key);
}
