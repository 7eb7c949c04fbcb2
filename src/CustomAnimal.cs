/*
 * Test bench for mixing Spine skins. Two preview skeletons cycle through the AnimalSkin names, and
 * Combine builds a new skin on skeletonAnimation. In that skin, slots come from the base animal,
 * except the slots picked by toggles, which come from the combine animal. The donor skeletons
 * follow the same choices as the previews, and donorA's current skin is the starting point for
 * each combined skin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class CustomAnimal : MonoBehaviour
{
    public Text baseAnimalText;
    public Text combineAnimalText;
    public List<Toggle> slotFilterToggle;
    public List<string> slotFilter;

    public SkeletonAnimation skeletonAnimation;
    public SkeletonAnimation baseAnimal;
    public SkeletonAnimation combineAnimal;

    public SkeletonAnimation donorA, donorB;


    Skin generatedSkin;
    int baseAnimalNum = 0;
    int combineAnimalNum = 0;

    public void NextCombineAnimal()
    {
        // Wraps after index 16, so this cycle shows the first 17 AnimalSkin names. The counter is
        // read before it is incremented, so the first call shows index 0.
        if (combineAnimalNum >= 17)
            combineAnimalNum = 0;
        string kind = GetAnimalKindByIndex(combineAnimalNum);
        donorB.skeleton.SetSkin(kind);
        combineAnimal.skeleton.SetSkin(kind);
        // Setting slots to the setup pose makes the new skin's attachments visible, and Update(0)
        // applies the change this frame without advancing animation time.
        combineAnimal.skeleton.SetSlotsToSetupPose();
        combineAnimal.Update(0);

        combineAnimalText.text = "Combine Animal: " + kind;
        combineAnimalNum++;
    }

    public void NextBaseAnimal()
    {
        if (baseAnimalNum >= 17)
            baseAnimalNum = 0;
        string kind = GetAnimalKindByIndex(baseAnimalNum);
        donorA.skeleton.SetSkin(kind);
        baseAnimal.skeleton.SetSkin(kind);
        baseAnimal.skeleton.SetSlotsToSetupPose();
        baseAnimal.Update(0);

        baseAnimalText.text = "Base Animal: " + kind;
        baseAnimalNum++;
    }

    public void Combine()
    {
        // A fresh skin is built on each call, so attachments from an earlier Combine do not carry
        // over. Entries set below replace the ones copied from donorA.
        generatedSkin = new Skin("generatedSkin");
        generatedSkin.AddSkin(donorA.skeleton.Skin);

        slotFilter = new List<string>();
        // A toggle's GameObject name must equal a slot name for that slot to be selected.
        foreach (var toggle in slotFilterToggle)
        {
            if (toggle.isOn)
            {
                slotFilter.Add(toggle.name);
            }
        }

        // Only slots that hold an attachment on the output skeleton are considered. GetAttachment
        // is looked up with the slot name as the attachment name, so attachments must be named
        // after their slots.
        foreach (Slot slot in skeletonAnimation.skeleton.Slots)
        {
            if (slot.Attachment != null)
            {
                bool filtered = false;
                foreach (string slotName in slotFilter)
                {
                    if (slotName == slot.Data.Name)
                    {
                        filtered = true;
                        break;
                    }
                }
                if (!filtered)
                {
                    int index = baseAnimal.skeleton.FindSlotIndex(slot.Data.Name);
                    Attachment attachment = baseAnimal.skeleton.GetAttachment(index, slot.Data.Name);
                    if (attachment != null)
                    {
                        generatedSkin.SetAttachment(index, slot.Data.Name, attachment);
                    }
                }
                else
                {
                    // For a selected slot, take the combine animal's attachment, falling back to
                    // the base animal's when it has none.
                    int index = combineAnimal.skeleton.FindSlotIndex(slot.Data.Name);
                    Attachment attachment = combineAnimal.skeleton.GetAttachment(index, slot.Data.Name);
                    if (attachment != null)
                    {
                        generatedSkin.SetAttachment(index, slot.Data.Name, attachment);
                    }
                    else
                    {
                        index = baseAnimal.skeleton.FindSlotIndex(slot.Data.Name);
                        attachment = baseAnimal.skeleton.GetAttachment(index, slot.Data.Name);
                        if (attachment != null)
                        {
                            generatedSkin.SetAttachment(index, slot.Data.Name, attachment);
                        }
                    }
                }
            }
        }
        skeletonAnimation.skeleton.SetSkin(generatedSkin);
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
        skeletonAnimation.Update(0);
    }

    public void ChangeBaseAnimal()
    {
        // Random.Range with int bounds excludes the upper bound, so indices 0 to 17 are possible,
        // one more than the Next cycles reach.
        string kind = GetAnimalKindByIndex(UnityEngine.Random.Range(0, 18));
        baseAnimal.skeleton.SetSkin(kind);
        baseAnimal.skeleton.SetSlotsToSetupPose();
        baseAnimal.Update(0);

        baseAnimalText.text = "Change Base To: " + kind;
    }

    public void Reset()
    {
        skeletonAnimation.skeleton.SetSkin("bear");
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
        skeletonAnimation.Update(0);
    }

    public static string GetAnimalKindByIndex(int _index)
    {
        // Indexes into the enum's names in declaration order. An index past the last name throws.
        return Enum.GetNames(typeof(AnimalSkin))[_index];
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
