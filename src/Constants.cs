/*
 * Holds the store product ID strings for ad removal, level unlocking and three weapon packs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class Constants
{
    public const string SKU_RemoveAdd = "remove_ads";
    public const string SKU_UL = "unlock_levels";

    public const string SKU_GUN1 = "smg_pack";
    public const string SKU_GUN2 = "ak47_pack";
    public const string SKU_GUN3 = "m4_pack";
}
