/*
 * Replaces the game's check on whether two apparel definitions can be worn together with this
 * add-on's rules for the selected mode.
 */
using HarmonyLib;
using RimWorld;
using Verse;

namespace OmegaRealisticApparelLayers
{
    [HarmonyPatch(typeof(ApparelUtility), nameof(ApparelUtility.CanWearTogether))]
    [HarmonyPriority(Priority.First)]
    public static class CanWearTogetherPatch
    {
        public static bool Prefix(ThingDef A, ThingDef B, BodyDef body, ref bool __result)
        {
            // Null definitions or non-apparel things fall through to the original method.
            if (A == null || B == null || A.apparel == null || B.apparel == null)
            {
                return true;
            }

            ApparelCompatibilityMode mode =
                OmegaRealisticApparelLayersMod.Settings?.mode ?? ApparelCompatibilityMode.Realistic;

            __result = ApparelCompatibilityRules.CanWearTogether(A, B, mode);
            // Returning false skips the original method, so the body parameter plays no part in
            // the decision.
            return false;
        }
    }
}
