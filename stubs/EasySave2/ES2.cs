// Replacement for Easy Save 2 (ES2): tagged values in one file per path, addressed as "path?tag=name".
// Its own simple format: one "tag=value" line per tag, both escaped. Relative paths lie in
// Application.persistentDataPath; the Resources location reads a bundled text asset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class ES2Settings
{
    public enum SaveLocation { File, Resources }
    public SaveLocation saveLocation = SaveLocation.File;
}

public class ES2Data
{
    internal readonly Dictionary<string, string> tags = new Dictionary<string, string>();

    public string[] GetTags() => new List<string>(tags.Keys).ToArray();

    public T Load<T>(string tag) => (T)Convert.ChangeType(tags[tag], typeof(T), CultureInfo.InvariantCulture);
}

public static class ES2
{
    /// <summary>
    /// Save writes each value as Convert.ToString text and Load reads it back through
    /// Convert.ChangeType, so only simple convertible values round-trip here, unlike Easy Save 2,
    /// which serializes collections and Unity types in its own binary format.
    /// </summary>
    public static void Save<T>(T data, string identifier)
    {
        Split(identifier, out string path, out string tag);
        ES2Data file = Read(path, new ES2Settings()) ?? new ES2Data();
        file.tags[tag] = Convert.ToString(data, CultureInfo.InvariantCulture);
        string full = FullPath(path);
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> p in file.tags) lines.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value));
        File.WriteAllLines(full, lines);
    }

    public static bool Exists(string identifier)
    {
        Split(identifier, out string path, out string tag);
        ES2Data file = Read(path, new ES2Settings());
        return file != null && (tag == null || file.tags.ContainsKey(tag));
    }

    public static ES2Data LoadAll(string path, ES2Settings settings = null)
    {
        ES2Data file = Read(path, settings ?? new ES2Settings());
        if (file == null) throw new FileNotFoundException("ES2: no file at " + path);
        return file;
    }

    static void Split(string identifier, out string path, out string tag)
    {
        int i = identifier.IndexOf("?tag=", StringComparison.Ordinal);
        path = i < 0 ? identifier : identifier.Substring(0, i);
        tag = i < 0 ? null : identifier.Substring(i + 5);
    }

    static string FullPath(string path) => Path.IsPathRooted(path) ? path : Path.Combine(Application.persistentDataPath, path);

    static ES2Data Read(string path, ES2Settings settings)
    {
        string text;
        if (settings.saveLocation == ES2Settings.SaveLocation.Resources)
        {
            string name = path.EndsWith(".bytes", StringComparison.Ordinal) ? path.Substring(0, path.Length - 6) : path;
            TextAsset asset = Resources.Load<TextAsset>(name);
            if (asset == null) return null;
            text = asset.text;
        }
        else
        {
            if (!File.Exists(FullPath(path))) return null;
            text = File.ReadAllText(FullPath(path));
        }
        ES2Data data = new ES2Data();
        foreach (string line in text.Split('\n'))
        {
            int i = line.IndexOf('=');
            if (i > 0) data.tags[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1).TrimEnd('\r'));
        }
        return data;
    }
}
