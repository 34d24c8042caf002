// Stand-in (not the real services): the local folder the in-process server stand-ins work over.
// The appSettings key "td:DataFolder" names it; nothing is read from anywhere else.
using System;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;

namespace PRIRONOR.TD.Contracts.Clients.StandIns
{
    public class DataFolder
    {
        public const string SettingKey = "td:DataFolder";

        public DataFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException(nameof(path), $"The setting {SettingKey} names no data folder.");
            Path = System.IO.Path.GetFullPath(path);
        }

        public string Path { get; }

        public static DataFolder FromSettings() => new DataFolder(ConfigurationManager.AppSettings[SettingKey]);

        public string File(string name) => System.IO.Path.Combine(Path, name);

        public T[] ReadList<T>(string fileName, string root)
        {
            var file = File(fileName);
            if (!System.IO.File.Exists(file)) return Array.Empty<T>();
            using (var stream = System.IO.File.OpenRead(file))
                return (T[]) new XmlSerializer(typeof(T[]), new XmlRootAttribute(root)).Deserialize(stream);
        }

        public void WriteList<T>(string fileName, string root, T[] items)
        {
            Directory.CreateDirectory(Path);
            using (var stream = System.IO.File.Create(File(fileName)))
                new XmlSerializer(typeof(T[]), new XmlRootAttribute(root)).Serialize(stream, items);
        }

        public void AppendLine(string fileName, string line)
        {
            Directory.CreateDirectory(Path);
            System.IO.File.AppendAllText(File(fileName), line + Environment.NewLine);
        }
    }
}
