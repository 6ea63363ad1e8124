/*
 * Tests of the jobs as the game runs them: loading the mod's folder, the patched
 * ApparelUtility.CanWearTogether, and the settings page with its saved mode.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using HarmonyLib;
using RimWorld;
using Verse;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OmegaRealisticApparelLayers.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Boots and Shoes share Feet but no layer (Shell against OnSkin), so the game's plain
        /// check lets them pass; the tests use this pair to see what the patched check answers in
        /// each mode.
        /// </summary>
        private static readonly ThingDef Boots = Things.Apparel("Apparel_Boots", "Shell", "Feet");
        private static readonly ThingDef Shoes = Things.Apparel("Apparel_Shoes", "OnSkin", "Feet");

        public GameTests()
        {
            // xUnit builds a new instance for each test, so every test starts with its own empty
            // config folder and no test reads settings saved by another.
            ModSettings.Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // RunClassConstructor runs Bootstrap's static constructor at most once per process, so
            // it runs before the first test and is skipped after that.
            RuntimeHelpers.RunClassConstructor(typeof(Bootstrap).TypeHandle);
        }

        private static OmegaRealisticApparelLayersMod StartMod()
        {
            return new OmegaRealisticApparelLayersMod(new ModContentPack(Things.ModFolder()));
        }

        /// <summary>
        /// Sets the label and draws the settings page, so the widget with that label reports the
        /// click. Then it starts the mod once more in the same config folder, so the asserts that
        /// follow see the mode as a fresh start has it.
        /// </summary>
        private static void Click(string label)
        {
            Listing_Standard.Click = label;
            StartMod().DoSettingsWindowContents(new UnityEngine.Rect());
            StartMod();
        }

        [Fact]
        public void LoadingTheModsFolderConstructsTheModAndPatchesTheGame()
        {
            // Cleared first, so the assert below passes only if loading the folder sets it again.
            OmegaRealisticApparelLayersMod.Settings = null;

            Assert.IsType<OmegaRealisticApparelLayersMod>(Game.Program.LoadMod(Things.ModFolder()).Single());

            Assert.Equal(ApparelCompatibilityMode.Realistic, OmegaRealisticApparelLayersMod.Settings.mode);
            Assert.Contains("zenvelix.omegarealisticapparellayers",
                Harmony.GetPatchInfo(AccessTools.Method(typeof(ApparelUtility), "CanWearTogether")).Owners);
        }

        [Fact]
        public void TheGamesCheckAnswersByTheRules()
        {
            // Started in this test's empty config folder, so the mod runs in its default mode.
            StartMod();

            // The game's plain check lets them pass: they share no layer.
            Assert.False(ApparelUtility.CanWearTogether(Boots, Shoes, new BodyDef()));
        }

        [Fact]
        public void NullAndNonApparelFallThroughToTheGamesCheck()
        {
            ThingDef steel = new ThingDef { defName = "Steel" };

            Assert.True(ApparelUtility.CanWearTogether(null, Boots, new BodyDef()));
            Assert.True(ApparelUtility.CanWearTogether(steel, steel, new BodyDef()));
        }

        [Fact]
        public void ClickingAModeSavesItAndTheDecisionsFollow()
        {
            Click("Cloud-like");

            Assert.Equal(ApparelCompatibilityMode.CloudLike, OmegaRealisticApparelLayersMod.Settings.mode);
            Assert.True(ApparelUtility.CanWearTogether(Boots, Shoes, new BodyDef()));
        }

        [Fact]
        public void ResetGoesBackToRealisticAndSavesIt()
        {
            Click("Lenient");
            Click("Reset to defaults");

            Assert.Equal(ApparelCompatibilityMode.Realistic, OmegaRealisticApparelLayersMod.Settings.mode);
            Assert.False(ApparelUtility.CanWearTogether(Boots, Shoes, new BodyDef()));
        }
    }
}
