/*
 * Registers the settings object and draws the settings page. The page shows one radio button per
 * mode, each followed by its description, then a line with the current mode and a reset button.
 * Picking a mode or resetting stores it in the shared static settings and writes it at once.
 * Labels and descriptions come from translation keys built from the enum member name.
 */
using UnityEngine;
using Verse;

namespace OmegaRealisticApparelLayers
{
    public sealed class OmegaRealisticApparelLayersMod : Mod
    {
        /// <summary>
        /// Set once in the constructor. The Harmony prefix reads it and falls back to Realistic
        /// while it is still null.
        /// </summary>
        public static OmegaRealisticApparelLayersSettings Settings;

        public OmegaRealisticApparelLayersMod(ModContentPack content) : base(content)
        {
            Settings = GetSettings<OmegaRealisticApparelLayersSettings>();
        }

        public override string SettingsCategory()
        {
            return "ORAL.ModName".Translate();
        }

        public override void DoSettingsWindowContents(Rect inRect)
        {
            Listing_Standard listing = new Listing_Standard();
            listing.Begin(inRect);

            listing.Label("ORAL.ModeLabel".Translate());
            listing.Gap(4f);

            DrawMode(listing, ApparelCompatibilityMode.StrictVanillaPlus);
            DrawMode(listing, ApparelCompatibilityMode.Realistic);
            DrawMode(listing, ApparelCompatibilityMode.Lenient);
            DrawMode(listing, ApparelCompatibilityMode.CloudLike);

            listing.GapLine();
            listing.Label("ORAL.CurrentMode".Translate(ModeLabel(Settings.mode)));

            if (listing.ButtonText("ORAL.ResetDefaults".Translate()))
            {
                Settings.mode = ApparelCompatibilityMode.Realistic;
                Settings.Write();
            }

            listing.End();
        }

        private static void DrawMode(Listing_Standard listing, ApparelCompatibilityMode mode)
        {
            string label = ModeLabel(mode);
            string desc = ModeDescription(mode);

            if (listing.RadioButton(label, Settings.mode == mode, 0f, desc))
            {
                Settings.mode = mode;
                Settings.Write();
            }

            listing.Label(desc, -1f, desc);
            listing.Gap(6f);
        }

        private static string ModeLabel(ApparelCompatibilityMode mode)
        {
            // The key uses the enum member name, so Lenient gives "ORAL.Mode.Lenient" and renaming
            // a member changes the key that is looked up.
            return ("ORAL.Mode." + mode).Translate();
        }

        private static string ModeDescription(ApparelCompatibilityMode mode)
        {
            return ("ORAL.Mode." + mode + ".Desc").Translate();
        }
    }
}
