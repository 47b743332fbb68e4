// Stand-in for the plug-in loader (BepInEx): the plug-in base class and its attributes, the
// logger, and a config file that really reads and writes its values as plain "key = value" lines
// under [Section] headers. The config folder is Paths.ConfigPath, which the start sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    public static class Paths
    {
        /// <summary>
        /// Settable here, and by default a config folder under the working directory; in BepInEx
        /// the setter is private and the loader points the path at the config folder inside its own
        /// root folder.
        /// </summary>
        public static string ConfigPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "config");
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = new Version(Version);
        }

        public string GUID { get; }
        public string Name { get; }
        public Version Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        [Flags]
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency)
        {
            this.DependencyGUID = DependencyGUID;
            this.Flags = Flags;
        }

        public string DependencyGUID { get; }
        public DependencyFlags Flags { get; }
    }

    public class PluginInfo
    {
        public BepInPlugin Metadata { get; internal set; }
        /// <summary>The plug-in assembly's file.</summary>
        public string Location { get; internal set; }
    }

    /// <summary>Reads its metadata, then makes its logger and its config file (&lt;GUID&gt;.cfg in the config folder).</summary>
    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var metadata = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin))
                ?? throw new InvalidOperationException("A plug-in needs a BepInPlugin attribute.");
            Info = new PluginInfo { Metadata = metadata, Location = GetType().Assembly.Location };
            Logger = new ManualLogSource(metadata.Name);
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, metadata.GUID + ".cfg"), false);
        }

        public PluginInfo Info { get; }
        protected ManualLogSource Logger { get; }
        public ConfigFile Config { get; }
    }
}

namespace BepInEx.Logging
{
    /// <summary>
    /// Lacks the All member of the BepInEx enum, which combines every level from Fatal to Debug.
    /// </summary>
    public enum LogLevel { None = 0, Fatal = 1, Error = 2, Warning = 4, Message = 8, Info = 16, Debug = 32 }

    /// <summary>Writes each line with its level and source to the console, and keeps it in <see cref="Lines"/>.</summary>
    public class ManualLogSource
    {
        public static readonly List<string> Lines = new List<string>();
        public static TextWriter Output { get; set; } = Console.Out;

        public ManualLogSource(string sourceName) { SourceName = sourceName; }

        public string SourceName { get; }

        /// <summary>
        /// This stub formats the line and writes it to Output and Lines itself. BepInEx instead
        /// raises the source's LogEvent and leaves the writing to the log listeners it has
        /// registered.
        /// </summary>
        public void Log(LogLevel level, object data)
        {
            string line = $"[{level,-7}:{SourceName,10}] {data}";
            lock (Lines) Lines.Add(line);
            Output?.WriteLine(line);
        }

        public void LogInfo(object data) => Log(LogLevel.Info, data);
        public void LogMessage(object data) => Log(LogLevel.Message, data);
        public void LogWarning(object data) => Log(LogLevel.Warning, data);
        public void LogError(object data) => Log(LogLevel.Error, data);
        public void LogDebug(object data) => Log(LogLevel.Debug, data);
        public void LogFatal(object data) => Log(LogLevel.Fatal, data);
    }
}

namespace BepInEx.Configuration
{
    public sealed class ConfigDefinition
    {
        public ConfigDefinition(string section, string key) { Section = section; Key = key; }
        public string Section { get; }
        public string Key { get; }
        public override bool Equals(object obj) => obj is ConfigDefinition d && d.Section == Section && d.Key == Key;
        public override int GetHashCode() => (Section, Key).GetHashCode();
        public override string ToString() => Section + "." + Key;
    }

    public abstract class AcceptableValueBase
    {
        public abstract object Clamp(object value);
        public abstract string ToDescriptionString();
    }

    public class AcceptableValueList<T> : AcceptableValueBase where T : IEquatable<T>
    {
        /// <summary>
        /// The list is not checked here. BepInEx rejects a null or empty list in this constructor,
        /// while here an empty list fails only later, when Clamp reaches AcceptableValues[0].
        /// </summary>
        public AcceptableValueList(params T[] acceptableValues) { AcceptableValues = acceptableValues; }
        public T[] AcceptableValues { get; }

        /// <summary>A value not in the list becomes the first listed.</summary>
        public override object Clamp(object value) => value is T t && AcceptableValues.Any(v => v.Equals(t)) ? value : AcceptableValues[0];
        public override string ToDescriptionString() => "# Acceptable values: " + string.Join(", ", AcceptableValues);
    }

    public class AcceptableValueRange<T> : AcceptableValueBase where T : IComparable
    {
        public AcceptableValueRange(T minValue, T maxValue)
        {
            if (minValue.CompareTo(maxValue) >= 0) throw new ArgumentException("minValue has to be lower than maxValue");
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public T MinValue { get; }
        public T MaxValue { get; }

        public override object Clamp(object value)
        {
            if (MinValue.CompareTo(value) > 0) return MinValue;
            if (MaxValue.CompareTo(value) < 0) return MaxValue;
            return value;
        }

        public override string ToDescriptionString() => $"# Acceptable value range: From {MinValue} to {MaxValue}";
    }

    public class ConfigDescription
    {
        /// <summary>
        /// The tags argument is dropped here, while BepInEx keeps it in a Tags property.
        /// </summary>
        public ConfigDescription(string description, AcceptableValueBase acceptableValues = null, params object[] tags)
        {
            Description = description ?? "";
            AcceptableValues = acceptableValues;
        }

        public string Description { get; }
        public AcceptableValueBase AcceptableValues { get; }
        public static ConfigDescription Empty { get; } = new ConfigDescription("");
    }

    public class SettingChangedEventArgs : EventArgs
    {
        public SettingChangedEventArgs(ConfigEntryBase changedSetting) { ChangedSetting = changedSetting; }
        public ConfigEntryBase ChangedSetting { get; }
    }

    public abstract class ConfigEntryBase
    {
        protected ConfigEntryBase(ConfigFile configFile, ConfigDefinition definition, Type settingType, object defaultValue, ConfigDescription description)
        {
            ConfigFile = configFile;
            Definition = definition;
            SettingType = settingType;
            DefaultValue = defaultValue;
            Description = description ?? ConfigDescription.Empty;
        }

        public ConfigFile ConfigFile { get; }
        public ConfigDefinition Definition { get; }
        public Type SettingType { get; }
        public object DefaultValue { get; }
        public ConfigDescription Description { get; }
        public abstract object BoxedValue { get; set; }

        protected object ClampValue(object value) => Description.AcceptableValues?.Clamp(value) ?? value;

        public string GetSerializedValue() => ConfigFile.Serialize(BoxedValue);

        /// <summary>
        /// A value that does not parse is ignored silently here, and only for the four exception
        /// types caught below. BepInEx catches any exception and logs a warning naming the setting
        /// and the value.
        /// </summary>
        public void SetSerializedValue(string value)
        {
            try
            {
                BoxedValue = ConfigFile.Deserialize(value, SettingType);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException || e is ArgumentException)
            {
                // A value that does not read as the setting's type leaves the setting as it is.
            }
        }
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        private T value;

        internal ConfigEntry(ConfigFile configFile, ConfigDefinition definition, T defaultValue, ConfigDescription description)
            : base(configFile, definition, typeof(T), defaultValue, description)
        {
            value = (T)ClampValue(defaultValue);
        }

        public event EventHandler SettingChanged;

        /// <summary>Kept within the acceptable values; a change raises SettingChanged here and on the file.</summary>
        public T Value
        {
            get => value;
            set
            {
                T clamped = (T)ClampValue(value);
                if (Equals(this.value, clamped)) return;
                this.value = clamped;
                SettingChanged?.Invoke(this, EventArgs.Empty);
                ConfigFile.OnSettingChanged(this);
            }
        }

        public override object BoxedValue { get => Value; set => Value = (T)value; }
    }

    /// <summary>
    /// A settings file. Bind returns one entry per section and key, holding the file's value where it
    /// has one. Values read from the file that no entry has bound yet are kept and written back.
    /// </summary>
    public class ConfigFile
    {
        private readonly Dictionary<ConfigDefinition, ConfigEntryBase> entries = new Dictionary<ConfigDefinition, ConfigEntryBase>();
        private readonly Dictionary<ConfigDefinition, string> orphaned = new Dictionary<ConfigDefinition, string>();

        public ConfigFile(string configPath, bool saveOnInit)
        {
            ConfigFilePath = Path.GetFullPath(configPath);
            if (File.Exists(ConfigFilePath)) Reload();
            else if (saveOnInit) Save();
        }

        public string ConfigFilePath { get; }
        public bool SaveOnConfigSet { get; set; } = true;
        public event EventHandler<SettingChangedEventArgs> SettingChanged;
        public event EventHandler ConfigReloaded;

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
            => Bind(section, key, defaultValue, new ConfigDescription(description));

        /// <summary>
        /// Any type T is accepted here, and reading is left to Convert.ChangeType in Deserialize.
        /// BepInEx throws an ArgumentException from Bind for a type its TOML converter cannot
        /// handle.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription = null)
        {
            var definition = new ConfigDefinition(section, key);
            lock (entries)
            {
                if (entries.TryGetValue(definition, out ConfigEntryBase existing))
                {
                    return existing as ConfigEntry<T> ?? throw new ArgumentException($"The setting {definition} is already bound with type {existing.SettingType.Name}.");
                }

                var entry = new ConfigEntry<T>(this, definition, defaultValue, configDescription);
                entries[definition] = entry;
                if (orphaned.TryGetValue(definition, out string text))
                {
                    orphaned.Remove(definition);
                    entry.SetSerializedValue(text);
                }
                if (SaveOnConfigSet) Save();
                return entry;
            }
        }

        public void Reload()
        {
            lock (entries)
            {
                string section = "";
                foreach (string raw in File.ReadAllLines(ConfigFilePath))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = line.Substring(1, line.Length - 2).Trim();
                        continue;
                    }

                    int equals = line.IndexOf('=');
                    if (equals <= 0) continue;
                    var definition = new ConfigDefinition(section, line.Substring(0, equals).Trim());
                    string value = line.Substring(equals + 1).Trim();
                    if (entries.TryGetValue(definition, out ConfigEntryBase entry)) entry.SetSerializedValue(value);
                    else orphaned[definition] = value;
                }
            }
            ConfigReloaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Writes every bound entry, and every value read but not bound, under its section.</summary>
        public void Save()
        {
            lock (entries)
            {
                // No header naming the plug-in is written here. In BepInEx, a ConfigFile created
                // with owner metadata, as a plug-in's is, starts with lines giving the plug-in's
                // name, version and GUID.
                var text = new StringBuilder();
                var all = entries.Keys.Select(d => (d, (string)null)).Concat(orphaned.Select(o => (o.Key, o.Value)))
                    .GroupBy(x => x.Item1.Section).OrderBy(g => g.Key, StringComparer.Ordinal);
                foreach (var section in all)
                {
                    text.Append('[').Append(section.Key).AppendLine("]").AppendLine();
                    foreach (var (definition, orphanValue) in section.OrderBy(x => x.Item1.Key, StringComparer.Ordinal))
                    {
                        if (orphanValue == null)
                        {
                            ConfigEntryBase entry = entries[definition];
                            if (entry.Description.Description.Length > 0) text.Append("## ").AppendLine(entry.Description.Description.Replace("\n", "\n## "));
                            text.Append("# Setting type: ").AppendLine(entry.SettingType.Name);
                            text.Append("# Default value: ").AppendLine(Serialize(entry.DefaultValue));
                            if (entry.Description.AcceptableValues != null) text.AppendLine(entry.Description.AcceptableValues.ToDescriptionString());
                            text.Append(definition.Key).Append(" = ").AppendLine(entry.GetSerializedValue());
                        }
                        else
                        {
                            text.Append(definition.Key).Append(" = ").AppendLine(orphanValue);
                        }
                        text.AppendLine();
                    }
                }

                string directory = Path.GetDirectoryName(ConfigFilePath);
                if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
                File.WriteAllText(ConfigFilePath, text.ToString(), new UTF8Encoding(false));
            }
        }

        internal void OnSettingChanged(ConfigEntryBase entry)
        {
            SettingChanged?.Invoke(this, new SettingChangedEventArgs(entry));
            if (SaveOnConfigSet) Save();
        }

        /// <summary>
        /// Strings are written as they are and read back unchanged by Deserialize, so a line break
        /// in a value splits it over two file lines. BepInEx escapes backslashes and line breaks in
        /// string values and unescapes them on reading.
        /// </summary>
        internal static string Serialize(object value) => value switch
        {
            null => "",
            float f => f.ToString("R", CultureInfo.InvariantCulture),
            double d => d.ToString("R", CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString()
        };

        internal static object Deserialize(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
