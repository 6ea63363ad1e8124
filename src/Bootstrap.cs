/*
 * At startup, applies the Harmony patches declared in this assembly, including the CanWearTogether
 * prefix, then logs a load message.
 */
using HarmonyLib;
using Verse;

namespace OmegaRealisticApparelLayers
{
    [StaticConstructorOnStartup]
    public static class Bootstrap
    {
        static Bootstrap()
        {
            Harmony harmony = new Harmony("zenvelix.omegarealisticapparellayers");
            harmony.PatchAll();

            Log.Message("[Omega Realistic Apparel Layers] Loaded.");
        }
    }
}
