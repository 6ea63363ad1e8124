/*
 * Turns one apparel definition into classification flags. It combines exact layer, body part group
 * and thing category names with keyword matches against a lowercase text built from the defName,
 * label, category names and apparel tags. Flags are computed in dependency order: first the
 * independent ones, then helmet, soft headwear and head-related, then torso armour and outerwear,
 * then the utility family. This order lets later flags exclude items already placed by earlier
 * ones. Nothing is cached, so every call rebuilds the text and scans the lists again.
 */
using System.Collections.Generic;
using System.Linq;
using Verse;

namespace OmegaRealisticApparelLayers
{
    public static class ApparelClassifier
    {
        /// <summary>
        /// Keyword tests are plain substring checks, so a word matches inside longer words, for
        /// example "cap" inside "skullcap". Layer, body part and category tests compare defNames
        /// exactly and are case sensitive.
        /// </summary>
        public static ApparelClass For(ThingDef def)
        {
            string text = BuildSearchText(def);

            bool isShellTorso =
                HasLayer(def, "Shell") && Covers(def, "Torso");

            bool isMiddleTorso =
                HasLayer(def, "Middle") && Covers(def, "Torso");

            bool hasOverheadLayer =
                HasLayer(def, "Overhead");

            bool hasEyeCoverLayer =
                HasLayer(def, "EyeCover");

            // Any one of these marks the item as belt-like, and every utility flag below depends
            // on it. For example, a label containing "pack" counts even without a Belt layer.
            bool isBeltLike =
                HasLayer(def, "Belt") ||
                Covers(def, "Waist") ||
                HasAny(text, "utility", "belt", "pack", "backpack", "quiver", "bag", "bandolier");

            // Armour category membership serves as helmet evidence. Inverted, it also lets plain
            // Shell torso items count as outerwear.
            bool inArmorCategory =
                HasThingCategory(def, "ApparelArmor") ||
                HasThingCategory(def, "ArmorHeadgear");

            ApparelClass result = new()
            {
                Def = def,
                Text = text,

                IsFootwear =
                    Covers(def, "Feet") ||
                    HasAny(text, "footwear", "boots", "shoes", "sandals", "socks"),

                IsHandwear =
                    Covers(def, "Hands") ||
                    HasAny(text, "handwear", "gloves", "gauntlet", "mittens"),

                IsScarf =
                    HasAny(text, "scarf", "shemagh", "neckwarmer", "neck warmer", "neck gaiter"),

                IsFaceCover =
                    Covers(def, "Mouth") ||
                    HasAny(text, "mask", "gasmask", "gas mask", "veil", "blindfold", "respirator", "mouth"),

                IsEyeCover =
                    hasEyeCoverLayer ||
                    Covers(def, "Eyes") ||
                    HasAny(text, "glasses", "goggles", "monocle", "visor", "gunlink", "targeting"),
            };

            // Order matters here: goggles can also contain "visor", and masks can contain
            // headwear-like covering tags in some mod support patches.
            result.IsHelmet =
                hasOverheadLayer && !result.IsEyeCover && !result.IsFaceCover &&
                (inArmorCategory || HasAny(text, "helmet", "hardhat", "helm", "casque"));

            // Computed after IsHelmet, so an item cannot be both. Cap-like keywords are not enough
            // without the Overhead layer.
            result.IsSoftHeadwear =
                hasOverheadLayer &&
                !result.IsHelmet &&
                !result.IsEyeCover &&
                !result.IsFaceCover &&
                !result.IsScarf &&
                HasAny(text, "tuque", "beanie", "headwrap", "skullcap", "cap", "slicecap", "tailcap", "beret");

            // Broader than the specific head flags: an Overhead item that matches no keyword still
            // counts and so enters the head checks.
            result.IsHeadRelated =
                result.IsHelmet ||
                result.IsSoftHeadwear ||
                result.IsFaceCover ||
                result.IsEyeCover ||
                result.IsScarf ||
                hasOverheadLayer ||
                Covers(def, "UpperHead") ||
                Covers(def, "FullHead");

            // Needs both a Shell layer over the torso and a heavy-armour keyword.
            result.IsHardArmor =
                isShellTorso && IsHardArmorText(text);

            result.IsAmmoCarrier =
                HasAny(text, "quiver", "ammo pack", "ammopack", "bandolier", "munitions", "ammunition");

            // For example, a Shell torso item in ApparelArmor with "duster" in its text is
            // outerwear, but the same item without the keyword is not.
            result.IsOuterwear =
                isShellTorso &&
                !result.IsHardArmor &&
                !result.IsAmmoCarrier &&
                (HasOuterwearText(text) || !inArmorCategory);

            // Does not depend on IsHardArmor, so an item with Shell and Middle layers over the
            // torso can carry both flags.
            result.IsMiddleTorsoArmor =
                isMiddleTorso &&
                (inArmorCategory || HasAny(text, "vest", "cuirass", "corset", "armor", "armour"));

            // Ammo carriers count as utility even without belt-like coverage, for example through
            // "munitions".
            result.IsUtility =
                isBeltLike || result.IsAmmoCarrier;

            // A defensive keyword removes the item from both the back and waist groups below, so
            // it fails every utility pairing.
            result.IsDefensiveUtility =
                isBeltLike &&
                HasAny(text,
                    "shield", "smokepop", "firefoam", "deadlife", "disruptor", "turret",
                    "tox", "jump", "control", "bandwidth", "cerebrex", "hunter");

            // Both this flag and the waist flag require belt-like coverage and no defensive
            // keyword. "bag" alone satisfies both the belt-like gate and this keyword test.
            result.IsSimpleBackUtility =
                isBeltLike &&
                !result.IsDefensiveUtility &&
                HasAny(text, "backpack", "quiver", "medicbag", "medic bag", "ammo", "bag");

            result.IsWaistUtility =
                isBeltLike &&
                !result.IsDefensiveUtility &&
                HasAny(text, "belt", "toolbelt", "tool belt", "bandolier", "sash");

            return result;
        }

        /// <summary>
        /// A missing defName or label becomes an empty string, and null categories are skipped;
        /// tags are added as they are.
        /// </summary>
        private static string BuildSearchText(ThingDef def)
        {
            List<string> parts = new List<string>
            {
                def.defName ?? string.Empty,
                def.label ?? string.Empty
            };

            if (def.thingCategories != null)
            {
                parts.AddRange(
                    def.thingCategories
                        .Where(category => category != null)
                        .Select(category => category.defName));
            }

            if (def.apparel?.tags != null)
            {
                parts.AddRange(def.apparel.tags);
            }

            // Lowercased once after joining, so every keyword in this class has to be lowercase to
            // match.
            return string.Join(" ", parts).ToLowerInvariant();
        }

        private static bool HasLayer(ThingDef def, string layerDefName)
        {
            return def.apparel?.layers != null &&
                   def.apparel.layers.Any(layer => layer != null && layer.defName == layerDefName);
        }

        private static bool Covers(ThingDef def, string groupDefName)
        {
            return def.apparel?.bodyPartGroups != null &&
                   def.apparel.bodyPartGroups.Any(group => group != null && group.defName == groupDefName);
        }

        private static bool HasThingCategory(ThingDef def, string categoryDefName)
        {
            return def.thingCategories != null &&
                   def.thingCategories.Any(category => category != null && category.defName == categoryDefName);
        }

        /// <summary>
        /// Case sensitive: callers pass the already lowercased text together with lowercase
        /// needles.
        /// </summary>
        private static bool HasAny(string text, params string[] needles)
        {
            return needles.Any(needle => text.Contains(needle));
        }

        private static bool HasOuterwearText(string text)
        {
            return HasAny(text,
                "parka", "duster", "jacket", "coat", "labcoat", "lab coat",
                "robe", "poncho", "cloak", "cape", "mantle", "burka", "outer");
        }

        /// <summary>
        /// The flak and military jacket exclusion wins even when a heavy-armour keyword is also
        /// present, so such items can still be outerwear.
        /// </summary>
        private static bool IsHardArmorText(string text)
        {
            // Flak and military jackets are never treated as hard armor.
            if (HasAny(text,
                "flakjacket", "flak jacket", "militaryjacket", "military jacket"))
                return false;

            return HasAny(text,
                "platearmor", "plate armor",
                "powerarmor", "power armor",
                "armorrecon", "recon armor",
                "armormarine", "marine armor",
                "armorcataphract", "cataphract",
                "armorlocust", "locust armor",
                "mechlordsuit", "mechlord suit",
                "vacsuit", "warcasket", "exosuit",
                "heavy armor", "heavy armour");
        }
    }
}
