/*
 * Shows one breeding recipe as three Spine skeletons, two parents and the result, each set to the
 * skin named after its animal type. Init initializes a skeleton only if it has none, then applies
 * the skin, resets the slots, and dims to half alpha any type whose skin is not active.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
public class DisplayBase : MonoBehaviour
{
    
}
public class DisplayMatchingSchemeListItem : DisplayBase
{
    public SkeletonGraphic spineObject1;
    public SkeletonGraphic spineObject2;
    public SkeletonGraphic spineResult;

    public AnimalTypes type1;
    public AnimalTypes type2;
    public AnimalTypes result;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Init()
    {
        // Skeleton stays null until it is initialized, and the SetSkin calls below need it.
        if (spineObject1.Skeleton == null)
        {
            spineObject1.Initialize(false);
        }
        if (spineObject2.Skeleton == null)
        {
            spineObject2.Initialize(false);
        }
        if (spineResult.Skeleton == null)
        {
            spineResult.Initialize(false);
        }
        spineObject1.Skeleton.SetSkin(type1.ToString());
        // Resets the slots so the attachments from the new skin are shown.
        spineObject1.Skeleton.SetSlotsToSetupPose();
        spineObject1.color = World.instance.IsSkinActive(type1.ToString()) ? Color.white : new Color(1, 1, 1, 0.5f);

        spineObject2.Skeleton.SetSkin(type2.ToString());
        spineObject2.Skeleton.SetSlotsToSetupPose();
        spineObject2.color = World.instance.IsSkinActive(type2.ToString()) ? Color.white : new Color(1, 1, 1, 0.5f);

        spineResult.Skeleton.SetSkin(result.ToString());
        spineResult.Skeleton.SetSlotsToSetupPose();
        spineResult.color = World.instance.IsSkinActive(result.ToString()) ? Color.white : new Color(1, 1, 1, 0.5f);
    }
}
