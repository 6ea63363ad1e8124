/*
 * Stores the chosen compatibility mode, saving and loading it under the key "mode" with Realistic
 * as the default.
 */
using Verse;

namespace OmegaRealisticApparelLayers
{
    public sealed class OmegaRealisticApparelLayersSettings : ModSettings
    {
        public ApparelCompatibilityMode mode = ApparelCompatibilityMode.Realistic;

        public override void ExposeData()
        {
            Scribe_Values.Look(ref mode, "mode", ApparelCompatibilityMode.Realistic);
        }
    }
}
