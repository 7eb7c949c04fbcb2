/*
 * Changes what a Spine model wears at run time. ChangeSkin puts on a skin by name; ChangeTexture
 * puts the image of one dress item into one slot, or empties the slot when there is no image. The
 * slot's attachment is named after the image.
 */
using Spine.Unity;
using UnityEngine;

public class SpineAttachmentChange2 : MonoBehaviour
{
    /// <summary>
    /// With resetSlots, every slot goes back to the attachment the new skin gives it.
    /// </summary>
    public void ChangeSkin(SkeletonAnimation skeletonAnimation, string skinName, bool resetSlots)
    {
        skeletonAnimation.Skeleton.SetSkin(skinName);
        if (resetSlots)
        {
            skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        }
    }

    public void ChangeTexture(SkeletonAnimation skeletonAnimation, string slotName, Texture2D texture)
    {
        if (skeletonAnimation.Skeleton.FindSlotIndex(slotName) < 0)
        {
            return;
        }

        skeletonAnimation.Skeleton.SetAttachment(slotName, texture != null ? texture.name : null);
    }
}
