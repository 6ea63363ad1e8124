/*
 * Stands in for the game's mod classes, settings saving and log; it is not the game. Settings are
 * saved as XML in a config folder, one file per mod and settings class
 * (Mod_<packageId>_<class name>.xml), and read back when a mod asks for them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Verse
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StaticConstructorOnStartup : Attribute
    {
    }

    public static class Log
    {
        public static void Message(string text)
        {
            Console.WriteLine(text);
        }
    }

    /// <summary>
    /// One mod's folder: its packageId from About/About.xml, and its keyed translations.
    /// </summary>
    public class ModContentPack
    {
        public readonly string RootDir;
        public readonly string PackageId;

        public ModContentPack(string rootDir)
        {
            RootDir = rootDir;
            PackageId = XElement.Load(Path.Combine(rootDir, "About", "About.xml")).Element("packageId").Value;
            Translator.LoadKeyed(Path.Combine(rootDir, "Languages", "English", "Keyed"));
        }
    }

    public abstract class Mod
    {
        private readonly ModContentPack content;

        protected Mod(ModContentPack content)
        {
            this.content = content;
        }

        /// <summary>
        /// Reads the saved settings; a missing file leaves every value at its default.
        /// </summary>
        public T GetSettings<T>() where T : ModSettings, new()
        {
            T settings = new T();
            settings.FileName = "Mod_" + content.PackageId + "_" + typeof(T).Name + ".xml";

            string path = Path.Combine(ModSettings.Folder, settings.FileName);
            Scribe_Values.Node = File.Exists(path) ? XElement.Load(path) : null;
            settings.ExposeData();
            Scribe_Values.Node = null;
            return settings;
        }

        public virtual string SettingsCategory()
        {
            return string.Empty;
        }

        public virtual void DoSettingsWindowContents(UnityEngine.Rect inRect)
        {
        }
    }

    public abstract class ModSettings
    {
        /// <summary>
        /// The config folder: "Config" under the working directory unless the launcher or a test
        /// sets another.
        /// </summary>
        public static string Folder = Path.Combine(Environment.CurrentDirectory, "Config");

        internal string FileName;

        public virtual void ExposeData()
        {
        }

        public void Write()
        {
            Scribe_Values.Node = new XElement("ModSettings");
            Scribe_Values.Saving = true;
            ExposeData();
            Scribe_Values.Saving = false;

            Directory.CreateDirectory(Folder);
            Scribe_Values.Node.Save(Path.Combine(Folder, FileName));
            Scribe_Values.Node = null;
        }
    }

    public static class Scribe_Values
    {
        internal static XElement Node;
        internal static bool Saving;

        /// <summary>
        /// Saving writes the value under its label (an enum by name); loading reads it back, and a
        /// missing file or label gives the default.
        /// </summary>
        public static void Look<T>(ref T value, string label, T defaultValue = default)
        {
            if (Saving)
            {
                Node.Add(new XElement(label, Convert.ToString(value, CultureInfo.InvariantCulture)));
                return;
            }

            XElement element = Node?.Element(label);
            if (element == null)
            {
                value = defaultValue;
            }
            else if (typeof(T).IsEnum)
            {
                value = (T)Enum.Parse(typeof(T), element.Value);
            }
            else
            {
                value = (T)Convert.ChangeType(element.Value, typeof(T), CultureInfo.InvariantCulture);
            }
        }
    }
}
