/*
 * Stands in for the game's interface: translations and the settings listing; it is not the game.
 * The listing draws plain text lines on the console, and a widget reports a click when its label
 * equals the label that the launcher was told to click.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
    public struct Rect
    {
    }
}

namespace Verse
{
    public static class Translator
    {
        private static readonly Dictionary<string, string> Keyed = new Dictionary<string, string>();

        internal static void LoadKeyed(string folder)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(folder, "*.xml"))
            {
                foreach (XElement element in XElement.Load(file).Elements())
                {
                    Keyed[element.Name.LocalName] = element.Value;
                }
            }
        }

        /// <summary>
        /// An unknown key shows as itself; arguments fill {0}, {1} and so on.
        /// </summary>
        public static string Translate(this string key, params object[] args)
        {
            string text = Keyed.TryGetValue(key, out string found) ? found : key;
            return args.Length == 0 ? text : string.Format(text, args);
        }
    }

    public class Listing_Standard
    {
        /// <summary>
        /// The label to click while the next page is drawn; the first widget that shows it takes
        /// the click.
        /// </summary>
        public static string Click;

        public void Begin(UnityEngine.Rect rect)
        {
        }

        public void End()
        {
        }

        public void Label(string label, float maxHeight = -1f, string tooltip = null)
        {
            Console.WriteLine(label);
        }

        public void Gap(float gapHeight = 12f)
        {
        }

        public void GapLine(float gapHeight = 12f)
        {
            Console.WriteLine("----");
        }

        public bool RadioButton(string label, bool active, float tabIn = 0f, string tooltip = null)
        {
            Console.WriteLine((active ? "(*) " : "( ) ") + label);
            return Clicked(label);
        }

        public bool ButtonText(string label)
        {
            Console.WriteLine("[" + label + "]");
            return Clicked(label);
        }

        private static bool Clicked(string label)
        {
            if (label != Click)
            {
                return false;
            }

            Click = null;
            return true;
        }
    }
}
