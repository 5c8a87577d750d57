/*
 * Lists timed reward kinds: gems, bucks or combos, in graded sizes.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public enum TimedRewardType
{
    Gem_Single,
    Gem_Small,
    Gem_Medium,
    Gem_Large,
    Bucks_Small,
    Bucks_Medium,
    Bucks_Large,
    Combo_Small,
    Combo_Medium,
    Combo_Large,
    /// <summary>
    /// Value 10, one past the last kind.
    /// </summary>
    Max
}
