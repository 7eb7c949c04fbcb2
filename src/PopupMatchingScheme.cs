/*
 * Refreshes every recipe row through its Init, which reapplies the skins and dimming.
 */
using UnityEngine;

public class PopupMatchingScheme : PopupBase
{
    public DisplayMatchingSchemeListItem[] items;

    public override void Init()
    {
        foreach (var item in items)
        {
            item.Init();
        }
    }
}
