/*
 * Stands in for the game's definitions and its own apparel check; it is not the game. Defs are
 * plain classes: whoever reads them keeps one object per defName, as the game's def database does,
 * because the rules compare layers and groups by reference.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Verse;

namespace Verse
{
    public class Def
    {
        public string defName;
        public string label;
    }

    public class ThingDef : Def
    {
        /// <summary>
        /// Null for things that are not apparel.
        /// </summary>
        public ApparelProperties apparel;
        public List<ThingCategoryDef> thingCategories;
    }

    public class ApparelProperties
    {
        public List<ApparelLayerDef> layers;
        public List<BodyPartGroupDef> bodyPartGroups;
        public List<string> tags;
    }

    public class ApparelLayerDef : Def
    {
    }

    public class BodyPartGroupDef : Def
    {
    }

    public class ThingCategoryDef : Def
    {
    }

    public class BodyDef : Def
    {
    }
}

namespace RimWorld
{
    public static class ApparelUtility
    {
        /// <summary>
        /// The game's plain check: two things clash only when they share a layer and a body part
        /// group. Not inlined, so that Harmony can patch it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CanWearTogether(ThingDef A, ThingDef B, BodyDef body)
        {
            ApparelProperties a = A?.apparel;
            ApparelProperties b = B?.apparel;

            if (a?.layers == null || b?.layers == null || a.bodyPartGroups == null || b.bodyPartGroups == null)
            {
                return true;
            }

            return !(a.layers.Any(b.layers.Contains) && a.bodyPartGroups.Any(b.bodyPartGroups.Contains));
        }
    }
}
