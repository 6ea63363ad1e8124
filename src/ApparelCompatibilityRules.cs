/*
 * Decides whether two apparel definitions may be worn together. CloudLike mode skips
 * classification and blocks a pair only when the items overlap in both layer and body part group
 * and their lowercase defNames match or pair up in a keyword table. Every other mode classifies
 * both items and runs an ordered chain of checks where the first decisive check wins. Duplicate
 * slots block; head combinations, scarves and single ammo carriers permit; utility pairs and
 * forbidden armour pairs are judged by mode. Only after that does layer and body part overlap
 * decide, with a Lenient exception.
 */
using System.Collections.Generic;
using System.Linq;
using Verse;

namespace OmegaRealisticApparelLayers
{
    public static class ApparelCompatibilityRules
    {
        /// <summary>
        /// Order matters because an earlier return overrides later ones. For example, two footwear
        /// items are blocked by the duplicate-slot check even when they share no layer, because
        /// that check runs before the overlap test.
        /// </summary>
        public static bool CanWearTogether(ThingDef a, ThingDef b, ApparelCompatibilityMode mode)
        {
            // The same definition can never be worn twice.
            if (a == b)
                return false;

            if (mode == ApparelCompatibilityMode.CloudLike)
            {
                return CanWearTogetherCloudLike(a, b);
            }

            ApparelClass classA = ApparelClassifier.For(a);
            ApparelClass classB = ApparelClassifier.For(b);

            // Duplicate slots block in every mode except CloudLike, Lenient included.
            if (IsDuplicateSlot(classA, classB))
            {
                return false;
            }

            // Head pairs approved here skip every later check, including the overlap test.
            if (IsAllowedHeadStack(classA, classB, mode))
            {
                return true;
            }

            // A scarf goes with anything not already blocked as a duplicate, whatever the overlap.
            // Two scarves were already blocked above.
            if (classA.IsScarf || classB.IsScarf)
            {
                return true;
            }

            // Two ammo carriers block each other. One carrier with anything else is allowed, so
            // carriers skip the utility, armour and overlap checks.
            if (classA.IsAmmoCarrier && classB.IsAmmoCarrier)
                return false;

            if (classA.IsAmmoCarrier || classB.IsAmmoCarrier)
                return true;

            // Two utility items are settled entirely here and never reach the overlap test. A
            // utility item paired with a non-utility item falls through.
            if (classA.IsUtility && classB.IsUtility)
            {
                return IsAllowedUtilityStack(classA, classB, mode);
            }

            if (IsForbiddenArmorStack(classA, classB, mode))
            {
                return false;
            }

            // Items that do not share both a layer and a body part group are compatible. For
            // example, a Shell torso item and an OnSkin torso item share a group but no layer, so
            // they pass here.
            if (!SharesAnyLayer(a, b) || !SharesAnyBodyPartGroup(a, b))
            {
                return true;
            }

            if (IsAllowedSharedLayerStack(classA, classB, mode))
            {
                return true;
            }

            // Overlapping pairs are blocked unless the Lenient exception applied.
            return false;
        }

        private static bool CanWearTogetherCloudLike(ThingDef a, ThingDef b)
        {
            if (!SharesAnyLayer(a, b) || !SharesAnyBodyPartGroup(a, b))
                return true;

            // Overlap alone does not block in this mode; only the name test does.
            return !IsCloudExclusive(a, b);
        }

        /// <summary>
        /// Matching is by substring in both directions of each row. For example, "leatherboots" and
        /// "dressshoes" hit the ("boots","shoes") row whichever item comes first.
        /// </summary>
        private static bool IsCloudExclusive(ThingDef a, ThingDef b)
        {
            string nameA = a.defName.ToLowerInvariant();
            string nameB = b.defName.ToLowerInvariant();

            // Identical lowercase defNames count as exclusive without consulting the table.
            if (nameA == nameB)
                return true;

            for (int i = 0; i < CloudExclusivePairs.GetLength(0); i++)
            {
                string partA = CloudExclusivePairs[i, 0];
                string partB = CloudExclusivePairs[i, 1];

                if ((nameA.Contains(partA) && nameB.Contains(partB)) ||
                    (nameA.Contains(partB) && nameB.Contains(partA)))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A clash means both items carry the same flag. Two face covers clash only when neither is
        /// also a scarf; two scarves clash through their own term.
        /// </summary>
        private static bool IsDuplicateSlot(ApparelClass a, ApparelClass b)
        {
            return
                (a.IsFootwear && b.IsFootwear) ||
                (a.IsHandwear && b.IsHandwear) ||
                (a.IsHelmet && b.IsHelmet) ||
                (a.IsSoftHeadwear && b.IsSoftHeadwear) ||
                (a.IsFaceCover && b.IsFaceCover && !a.IsScarf && !b.IsScarf) ||
                (a.IsEyeCover && b.IsEyeCover) ||
                (a.IsScarf && b.IsScarf) ||
                (a.IsHardArmor && b.IsHardArmor) ||
                (a.IsOuterwear && b.IsOuterwear) ||
                (a.IsMiddleTorsoArmor && b.IsMiddleTorsoArmor);
        }

        /// <summary>
        /// Applies only when both items are head related. It can only permit: a false result lets
        /// the pair continue down the chain.
        /// </summary>
        private static bool IsAllowedHeadStack(ApparelClass a, ApparelClass b, ApparelCompatibilityMode mode)
        {
            if (!a.IsHeadRelated || !b.IsHeadRelated)
            {
                return false;
            }

            // StrictVanillaPlus differs from the other modes reaching here only in not pairing
            // soft headwear with a face cover.
            if (mode == ApparelCompatibilityMode.StrictVanillaPlus)
            {
                return
                    (OneIsHelmet(a, b) && (OneIsSoftHeadwear(a, b) || OneIsFaceCover(a, b) || OneIsEyeCover(a, b))) ||
                    (OneIsSoftHeadwear(a, b) && OneIsEyeCover(a, b)) ||
                    (OneIsFaceCover(a, b) && OneIsEyeCover(a, b));
            }

            // Realistic and Lenient both allow head/eye builds.
            return
                (OneIsHelmet(a, b) && (OneIsSoftHeadwear(a, b) || OneIsFaceCover(a, b) || OneIsEyeCover(a, b))) ||
                (OneIsSoftHeadwear(a, b) && (OneIsFaceCover(a, b) || OneIsEyeCover(a, b))) ||
                (OneIsFaceCover(a, b) && OneIsEyeCover(a, b));
        }

        /// <summary>
        /// Reached only when both items are utility. StrictVanillaPlus never stacks two of them.
        /// Other modes allow exactly one simple back item with one waist item when neither is
        /// defensive, for example an item matched only as backpack with one matched only as
        /// toolbelt.
        /// </summary>
        private static bool IsAllowedUtilityStack(ApparelClass a, ApparelClass b, ApparelCompatibilityMode mode)
        {
            if (mode == ApparelCompatibilityMode.StrictVanillaPlus)
            {
                return false;
            }

            if (a.IsDefensiveUtility || b.IsDefensiveUtility)
            {
                return false;
            }

            // Back-piece + waist-piece allowed in realistic/lenient.
            return OneIsSimpleBackUtility(a, b) && OneIsWaistUtility(a, b);
        }

        /// <summary>
        /// Runs before the overlap test, so these blocks apply even when the items share no layer.
        /// Hard armour with outerwear is blocked in StrictVanillaPlus, Realistic and Lenient. Hard
        /// armour with middle-layer torso armour is blocked only in Realistic.
        /// </summary>
        private static bool IsForbiddenArmorStack(ApparelClass a, ApparelClass b, ApparelCompatibilityMode mode)
        {
            // These are stupid in all non-vanilla modes.
            if (OneIsHardArmor(a, b) && OneIsOuterwear(a, b))
            {
                return true;
            }

            // Realistic mode:
            // no hard armor + middle-layer torso armor.
            if (mode == ApparelCompatibilityMode.Realistic &&
                ((a.IsHardArmor && b.IsMiddleTorsoArmor) || (b.IsHardArmor && a.IsMiddleTorsoArmor)))
            {
                return true;
            }

            return false;
        }

        private static bool IsAllowedSharedLayerStack(ApparelClass a, ApparelClass b, ApparelCompatibilityMode mode)
        {
            // Lenient mode:
            // helmet + face-cover/eye-cover is still allowed even if bodypart groups collide.
            if (mode == ApparelCompatibilityMode.Lenient && OneIsHelmet(a, b) && (OneIsFaceCover(a, b) || OneIsEyeCover(a, b)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when both items have layer lists and at least one layer appears in both. A
        /// missing list counts as no overlap, which makes the pair compatible in the overlap test.
        /// </summary>
        private static bool SharesAnyLayer(ThingDef a, ThingDef b)
        {
            List<ApparelLayerDef> layersA = a.apparel?.layers;
            List<ApparelLayerDef> layersB = b.apparel?.layers;

            return
                layersA != null &&
                layersB != null &&
                layersA.Any(layer => layersB.Contains(layer));
        }

        private static bool SharesAnyBodyPartGroup(ThingDef a, ThingDef b)
        {
            List<BodyPartGroupDef> groupsA = a.apparel?.bodyPartGroups;
            List<BodyPartGroupDef> groupsB = b.apparel?.bodyPartGroups;

            return
                groupsA != null &&
                groupsB != null &&
                groupsA.Any(group => groupsB.Contains(group));
        }

        /// <summary>
        /// Inequality means exactly one item of the pair has the flag; both or neither gives false.
        /// </summary>
        private static bool OneIsHelmet(ApparelClass a, ApparelClass b)
        {
            return a.IsHelmet != b.IsHelmet;
        }

        private static bool OneIsSoftHeadwear(ApparelClass a, ApparelClass b)
        {
            return a.IsSoftHeadwear != b.IsSoftHeadwear;
        }

        private static bool OneIsFaceCover(ApparelClass a, ApparelClass b)
        {
            return a.IsFaceCover != b.IsFaceCover;
        }

        private static bool OneIsEyeCover(ApparelClass a, ApparelClass b)
        {
            return a.IsEyeCover != b.IsEyeCover;
        }

        private static bool OneIsHardArmor(ApparelClass a, ApparelClass b)
        {
            return a.IsHardArmor != b.IsHardArmor;
        }

        private static bool OneIsOuterwear(ApparelClass a, ApparelClass b)
        {
            return a.IsOuterwear != b.IsOuterwear;
        }

        private static bool OneIsSimpleBackUtility(ApparelClass a, ApparelClass b)
        {
            return a.IsSimpleBackUtility != b.IsSimpleBackUtility;
        }

        private static bool OneIsWaistUtility(ApparelClass a, ApparelClass b)
        {
            return a.IsWaistUtility != b.IsWaistUtility;
        }

        /// <summary>
        /// Rows are unordered pairs of lowercase substrings matched against lowercase defNames. A
        /// row with the same word twice blocks any two overlapping items whose names both contain
        /// it.
        /// </summary>
        private static readonly string[,] CloudExclusivePairs = new string[,]
        {
            { "boots", "shoes" },
            { "toolbelt", "belt" },
            { "broadwrap", "broadwrap" },
            { "veil", "veil" },
            { "garland", "garland" },
            { "mask", "mask" },
            { "pants", "trousers" },
            { "helmet", "helmet" },
            { "gauntlet", "gauntlet" },
            { "dress", "dress" },
            { "gloves", "gloves" },
            { "shorts", "pants" },
            { "shorts", "trousers" },
            { "coat", "jacket" },
            { "robe", "coat" },
            { "robe", "jacket" },
            { "panty", "bottom" },
            { "armor", "armor" },
            { "armor", "cuirass" },
            { "backpack", "backpack" },
            { "jumpsuit", "jumpsuit" },

            // Various hats and crowns.
            { "crown", "crown" },
            { "crown", "hat" },
            { "hood", "hood" },
            { "collar", "collar" },
            { "shield", "shield" },
            { "belt", "belt" },
            { "vest", "vest" },
            { "hood", "hat" },
            { "fedora", "hat" },
            { "cap", "hat" },
            { "cap", "cap" },
            { "beret", "hat" },
            { "beret", "cap" },
            { "coronet", "crown" },
            { "coronet", "hat" },
            { "coronet", "cap" },
            { "crown", "cap" },
            { "fez", "hat" },
            { "fez", "cap" },
            { "crown", "fez" },
            { "coronet", "fez" },
            { "glasses", "glasses" },
            { "monocle", "glasses" },
            { "blouse", "shirt" },
            { "shirt", "shirt" },
            { "hoodie", "jacket" },
            { "blouse", "tunic" },
            { "tunic", "shirt" },
            { "hardhat", "cap" },
            { "hardhat", "hat" },
            { "hardhat", "crown" },
            { "hardhat", "coronet" },
            { "hardhat", "fez" },
            { "hardhat", "fedora" },
            { "shield", "buckler" },
            { "boots", "boots" },
            { "hat", "hat" },
        };
    }
}
