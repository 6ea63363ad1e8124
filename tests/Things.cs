/*
 * Test helper: builds apparel definitions with the launcher's one def object per layer, body part
 * group and category defName, as the game's def database gives them, and finds the mod's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Verse;

namespace OmegaRealisticApparelLayers.Tests
{
    internal static class Things
    {
        /// <summary>
        /// Layers, groups and categories are space-separated defNames.
        /// </summary>
        public static ThingDef Apparel(string defName, string layers, string groups, string categories = "Apparel", string label = null)
        {
            return new ThingDef
            {
                defName = defName,
                label = label,
                thingCategories = Named<ThingCategoryDef>(categories),
                apparel = new ApparelProperties
                {
                    layers = Named<ApparelLayerDef>(layers),
                    bodyPartGroups = Named<BodyPartGroupDef>(groups)
                }
            };
        }

        public static string ModFolder()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "About", "About.xml")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }

            return folder;
        }

        private static List<T> Named<T>(string names) where T : Def, new()
        {
            return names.Split(' ').Select(Game.Program.Named<T>).ToList();
        }
    }
}
