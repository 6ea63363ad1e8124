/*
 * Stands in for the game at start-up; it is not the game. It loads one mod's folder as the game
 * does (About.xml's packageId, Assemblies/*.dll, each Mod subclass, each
 * [StaticConstructorOnStartup] class), draws the mod's settings page, then prints for every pair of
 * things in a defs file whether the game's ApparelUtility.CanWearTogether lets them be worn
 * together.
 * Usage: Game.exe <mod folder> <defs file> [--click LABEL] [--config FOLDER]
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;
using Verse;

namespace Game
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: Game.exe <mod folder> <defs file> [--click LABEL] [--config FOLDER]");
                return 2;
            }

            for (int i = 2; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--click")
                {
                    Listing_Standard.Click = args[i + 1];
                }
                else if (args[i] == "--config")
                {
                    ModSettings.Folder = args[i + 1];
                }
            }

            foreach (Mod mod in LoadMod(args[0]))
            {
                Console.WriteLine("Settings: " + mod.SettingsCategory());
                mod.DoSettingsWindowContents(new UnityEngine.Rect());
                Console.WriteLine();
            }

            List<ThingDef> things = ReadThingDefs(args[1]);
            BodyDef body = new BodyDef { defName = "Human" };

            for (int i = 0; i < things.Count; i++)
            {
                for (int j = i + 1; j < things.Count; j++)
                {
                    bool together = ApparelUtility.CanWearTogether(things[i], things[j], body);
                    Console.WriteLine(things[i].defName + " + " + things[j].defName + ": " +
                        (together ? "can be worn together" : "cannot be worn together"));
                }
            }

            return 0;
        }

        /// <summary>
        /// Constructs each Mod subclass with the folder's ModContentPack, then runs each
        /// [StaticConstructorOnStartup] class's static constructor.
        /// </summary>
        public static List<Mod> LoadMod(string folder)
        {
            ModContentPack content = new ModContentPack(folder);

            List<Type> types = Directory.GetFiles(Path.Combine(folder, "Assemblies"), "*.dll")
                .SelectMany(file => Assembly.LoadFrom(file).GetTypes())
                .ToList();

            List<Mod> mods = types
                .Where(type => type.IsSubclassOf(typeof(Mod)) && !type.IsAbstract)
                .Select(type => (Mod)Activator.CreateInstance(type, content))
                .ToList();

            foreach (Type type in types.Where(type => type.IsDefined(typeof(StaticConstructorOnStartup), false)))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }

            return mods;
        }

        private static readonly Dictionary<string, Def> KnownDefs = new Dictionary<string, Def>();

        /// <summary>
        /// The one def object of a type and defName, as the game's def database gives it.
        /// </summary>
        public static T Named<T>(string defName) where T : Def, new()
        {
            string key = typeof(T).Name + "/" + defName;
            if (!KnownDefs.TryGetValue(key, out Def def))
            {
                def = new T { defName = defName };
                KnownDefs[key] = def;
            }

            return (T)def;
        }

        /// <summary>
        /// Reads the ThingDefs of a file in the game's Defs format, with one def object per layer,
        /// body part group and category defName.
        /// </summary>
        private static List<ThingDef> ReadThingDefs(string path)
        {
            List<T> Named<T>(XElement list) where T : Def, new()
            {
                return list?.Elements("li").Select(li => Program.Named<T>(li.Value)).ToList();
            }

            return XElement.Load(path).Elements("ThingDef").Select(thing =>
            {
                XElement apparel = thing.Element("apparel");
                return new ThingDef
                {
                    defName = (string)thing.Element("defName"),
                    label = (string)thing.Element("label"),
                    thingCategories = Named<ThingCategoryDef>(thing.Element("thingCategories")),
                    apparel = apparel == null ? null : new ApparelProperties
                    {
                        layers = Named<ApparelLayerDef>(apparel.Element("layers")),
                        bodyPartGroups = Named<BodyPartGroupDef>(apparel.Element("bodyPartGroups")),
                        tags = apparel.Element("tags")?.Elements("li").Select(li => li.Value).ToList()
                    }
                };
            }).ToList();
        }
    }
}
