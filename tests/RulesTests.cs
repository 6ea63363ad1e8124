/*
 * Tests of the compatibility rules' branches per mode, and of the classifier's flags that they
 * rest on.
 */
using Verse;
using Xunit;
using static OmegaRealisticApparelLayers.ApparelCompatibilityMode;

namespace OmegaRealisticApparelLayers.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Things.Apparel takes layers, then body part groups, then categories, each
        /// space-separated. A defName such as Shell maps to one shared object, and the rules'
        /// reference comparisons rely on that.
        /// </summary>
        private static readonly ThingDef Duster = Things.Apparel("Apparel_Duster", "Shell", "Torso Neck Arms Legs");
        private static readonly ThingDef Parka = Things.Apparel("Apparel_Parka", "Shell", "Torso Neck Arms");
        private static readonly ThingDef Helmet = Things.Apparel("Apparel_SimpleHelmet", "Overhead", "UpperHead", "ArmorHeadgear");
        private static readonly ThingDef Tuque = Things.Apparel("Apparel_Tuque", "Overhead", "UpperHead");
        private static readonly ThingDef Balaclava = Things.Apparel("Apparel_Balaclava", "Overhead", "UpperHead Mouth");
        private static readonly ThingDef Backpack = Things.Apparel("Apparel_Backpack", "Belt", "Waist");
        private static readonly ThingDef ToolBelt = Things.Apparel("Apparel_ToolBelt", "Belt", "Waist");
        private static readonly ThingDef Quiver = Things.Apparel("Apparel_Quiver", "Belt", "Waist");
        private static readonly ThingDef PlateArmor = Things.Apparel("Apparel_PlateArmor", "Middle Shell", "Torso Neck Arms Legs", "ApparelArmor");
        private static readonly ThingDef ReconArmor = Things.Apparel("Apparel_ArmorRecon", "Shell", "Torso Neck Arms", "ApparelArmor");
        private static readonly ThingDef FlakVest = Things.Apparel("Apparel_FlakVest", "Middle", "Torso Neck", "ApparelArmor");
        private static readonly ThingDef TShirt = Things.Apparel("Apparel_TShirt", "OnSkin", "Torso Arms");

        /// <summary>
        /// Gloves (OnSkin) and gauntlets (Shell) share no layer, yet they are expected to clash
        /// even in Lenient, so this block does not come from a shared layer.
        /// </summary>
        [Fact]
        public void DuplicateSlotsBlockWhateverTheLayers()
        {
            Assert.False(ApparelCompatibilityRules.CanWearTogether(Duster, Duster, CloudLike));
            Assert.False(ApparelCompatibilityRules.CanWearTogether(
                Things.Apparel("Apparel_Gloves", "OnSkin", "Hands"), Things.Apparel("Apparel_Gauntlets", "Shell", "Hands"), Lenient));
        }

        /// <summary>
        /// All three pieces sit on Overhead over UpperHead, so the game's plain check blocks each
        /// pair. The helmet differs from the tuque by its ArmorHeadgear category, and it passes
        /// even in StrictVanillaPlus.
        /// </summary>
        [Fact]
        public void SoftHeadwearGoesWithAFaceCoverOnlyPastStrictVanillaPlus()
        {
            Assert.False(ApparelCompatibilityRules.CanWearTogether(Tuque, Balaclava, StrictVanillaPlus));
            Assert.True(ApparelCompatibilityRules.CanWearTogether(Tuque, Balaclava, Realistic));
            Assert.True(ApparelCompatibilityRules.CanWearTogether(Helmet, Balaclava, StrictVanillaPlus));
        }

        /// <summary>
        /// The scarf and parka share Shell and Neck, yet they pass. The scarf and shemagh share
        /// neither a layer nor a group, yet they are expected to clash, so the shemagh counts as a
        /// scarf here.
        /// </summary>
        [Fact]
        public void AScarfGoesWithAnythingButAScarf()
        {
            ThingDef scarf = Things.Apparel("Apparel_Scarf", "Shell", "Neck");

            Assert.True(ApparelCompatibilityRules.CanWearTogether(scarf, Parka, StrictVanillaPlus));
            Assert.False(ApparelCompatibilityRules.CanWearTogether(scarf, Things.Apparel("Apparel_Shemagh", "OnSkin", "Mouth"), Realistic));
        }

        /// <summary>
        /// The quiver and tool belt share Belt over Waist and pass even in StrictVanillaPlus. The
        /// quiver and bandolier share only the Belt layer, which plain overlap would allow, yet
        /// they clash.
        /// </summary>
        [Fact]
        public void OneAmmoCarrierGoesWithAnythingButAnother()
        {
            Assert.True(ApparelCompatibilityRules.CanWearTogether(Quiver, ToolBelt, StrictVanillaPlus));
            Assert.False(ApparelCompatibilityRules.CanWearTogether(Quiver, Things.Apparel("Apparel_Bandolier", "Belt", "Torso"), Lenient));
        }

        /// <summary>
        /// All four pieces are Belt over Waist, so layers cannot tell these pairs apart; the
        /// answers differ by name and mode.
        /// </summary>
        [Fact]
        public void UtilityStacksAreOneBackPieceWithOneWaistPiece()
        {
            Assert.False(ApparelCompatibilityRules.CanWearTogether(Backpack, ToolBelt, StrictVanillaPlus));
            Assert.True(ApparelCompatibilityRules.CanWearTogether(Backpack, ToolBelt, Realistic));
            Assert.False(ApparelCompatibilityRules.CanWearTogether(Backpack, Things.Apparel("Apparel_ShieldBelt", "Belt", "Waist"), Lenient));
            Assert.False(ApparelCompatibilityRules.CanWearTogether(ToolBelt, Things.Apparel("Apparel_Sash", "Belt", "Waist"), Lenient));
        }

        /// <summary>
        /// Recon armour and the flak vest share no layer (Shell against Middle), so only a
        /// hard-armour rule can explain Realistic turning them down. For this pair,
        /// StrictVanillaPlus is looser than Realistic.
        /// </summary>
        [Fact]
        public void HardArmorStacksAreForbiddenPerMode()
        {
            Assert.False(ApparelCompatibilityRules.CanWearTogether(ReconArmor, Duster, Lenient));
            Assert.False(ApparelCompatibilityRules.CanWearTogether(ReconArmor, FlakVest, Realistic));
            Assert.True(ApparelCompatibilityRules.CanWearTogether(ReconArmor, FlakVest, Lenient));
            Assert.True(ApparelCompatibilityRules.CanWearTogether(ReconArmor, FlakVest, StrictVanillaPlus));

            // Plate armour is both hard and middle-layer armour; alone it forbids nothing.
            Assert.True(ApparelCompatibilityRules.CanWearTogether(PlateArmor, Helmet, Realistic));
        }

        /// <summary>
        /// The T-shirt and button shirt share OnSkin and Torso. The pants share only OnSkin. The
        /// duster shares Torso and Arms but sits on Shell. So only the first pair clashes.
        /// </summary>
        [Fact]
        public void OverlapBlocksOnlyASharedLayerOverASharedGroup()
        {
            Assert.False(ApparelCompatibilityRules.CanWearTogether(TShirt, Things.Apparel("Apparel_ButtonShirt", "OnSkin", "Torso"), Realistic));
            Assert.True(ApparelCompatibilityRules.CanWearTogether(TShirt, Things.Apparel("Apparel_Pants", "OnSkin", "Legs"), Realistic));
            Assert.True(ApparelCompatibilityRules.CanWearTogether(TShirt, Duster, StrictVanillaPlus));
        }

        /// <summary>
        /// Boots and dress shoes share Shell over Feet and clash, while the tuque and balaclava
        /// share Overhead over UpperHead and pass. So in CloudLike, a shared layer and group do not
        /// by themselves block a pair.
        /// </summary>
        [Fact]
        public void CloudLikeBlocksOverlapsOnlyByItsNameTable()
        {
            ThingDef boots = Things.Apparel("Apparel_Boots", "Shell", "Feet");

            Assert.False(ApparelCompatibilityRules.CanWearTogether(boots, Things.Apparel("Apparel_DressShoes", "Shell", "Feet"), CloudLike));
            Assert.True(ApparelCompatibilityRules.CanWearTogether(boots, Things.Apparel("Apparel_Shoes", "OnSkin", "Feet"), CloudLike));
            Assert.True(ApparelCompatibilityRules.CanWearTogether(Tuque, Balaclava, CloudLike));
        }

        /// <summary>
        /// The flak jacket carries the ApparelArmor category and an armour label, yet it is not
        /// hard armour. The cap differs from the tuque by its OnSkin layer, which leaves it
        /// head-related but not soft headwear. The shield belt covers Waist on Belt, yet it is not
        /// waist utility.
        /// </summary>
        [Fact]
        public void ClassifierFlagsFollowLayersAndNames()
        {
            ApparelClass flakJacket = ApparelClassifier.For(Things.Apparel("Apparel_FlakJacket", "Shell", "Torso", "ApparelArmor", "heavy armor jacket"));
            Assert.False(flakJacket.IsHardArmor);
            Assert.True(flakJacket.IsOuterwear);

            Assert.True(ApparelClassifier.For(Tuque).IsSoftHeadwear);
            ApparelClass capWithoutOverhead = ApparelClassifier.For(Things.Apparel("Apparel_Cap", "OnSkin", "UpperHead"));
            Assert.False(capWithoutOverhead.IsSoftHeadwear);
            Assert.True(capWithoutOverhead.IsHeadRelated);

            ApparelClass shieldBelt = ApparelClassifier.For(Things.Apparel("Apparel_ShieldBelt", "Belt", "Waist"));
            Assert.True(shieldBelt.IsDefensiveUtility);
            Assert.False(shieldBelt.IsWaistUtility);
        }
    }
}
