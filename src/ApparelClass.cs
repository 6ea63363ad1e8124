/*
 * Holds one item's classification flags, filled by the classifier and read by the rule checks. Def
 * and Text keep the definition and the lowercase search text the flags were derived from.
 */
using Verse;

namespace OmegaRealisticApparelLayers
{
    public sealed class ApparelClass
    {
        public ThingDef Def;
        public string Text;

        public bool IsFootwear;
        public bool IsHandwear;

        public bool IsHelmet;
        public bool IsSoftHeadwear;
        public bool IsFaceCover;
        public bool IsEyeCover;
        public bool IsScarf;
        public bool IsHeadRelated;

        public bool IsHardArmor;
        public bool IsOuterwear;
        public bool IsMiddleTorsoArmor;

        public bool IsUtility;
        public bool IsWaistUtility;
        public bool IsSimpleBackUtility;
        public bool IsDefensiveUtility;
        public bool IsAmmoCarrier;
    }
}
