/*
 * Names the four strictness levels that the settings page offers and the rules act on.
 */
namespace OmegaRealisticApparelLayers
{
    public enum ApparelCompatibilityMode
    {
        StrictVanillaPlus = 0,
        Realistic = 1,
        Lenient = 2,
        CloudLike = 3
    }
}
