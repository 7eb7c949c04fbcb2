/*
 * Picks a breeding recipe from selectedHintData and shows it in a scaling popup. A regular Hint
 * needs both parents' skins active and no existing result; an OptionalHint needs exactly one
 * existing parent, draws the missing one as a larger egg, and hides itself after activeTime.
 * TryShowHint falls back to TryShowOptionalHint, which hides the popup when no recipe qualifies.
 * BeginCoolDown blocks both until coolDownTime passes, after which Update retries TryShowHint.
 * Entries are checked in array order and the first match wins.
 */
using UnityEngine;
/// <summary>
/// Holds the three sprite renderers that the SetHint visuals methods fill.
/// </summary>
public class MatchingHintObject : DisplayBase
{
    public SpriteRenderer animal1;
    public SpriteRenderer animal2;
    public SpriteRenderer result;

}

/// <summary>
/// Describes one recipe: the parent types and result, with animal sprites for the parents and
/// result, and egg sprites used when a parent is missing.
/// </summary>
[System.Serializable]
public class HintData
{
    public Sprite animal1Visual;
    public Sprite animal2Visual;

    public Sprite animal1EggVisual;
    public Sprite animal2EggVisual;

    public Sprite resultVisual;
    public AnimalTypes type1;
    public AnimalTypes type2;
    public AnimalTypes result;
}
public class PopupMatchingHint : PopupBase
{

    public MatchingHintObject hintObject;
    public HintData[] hintData;
    public HintData[] hintDataIAP;
    public HintData[] selectedHintData;
    public float coolDownTime = 10;
   
    public float coolDownTimer = 10;

    /// <summary>
    /// Sets how many seconds an optional hint stays Active before Update hides it.
    /// </summary>
    private float activeTime = 10;

    [HideInInspector]
    const float animalScale = 0.35f;
    /// <summary>
    /// Egg sprites are drawn at 0.6, against 0.35 for animal sprites.
    /// </summary>
    const float eggScale = 0.6f;

    float activeTimer;

    public PopupType popupType;

    public override void Start()
    {
        // This must be set before TryShowHint iterates over it.
        selectedHintData = hintData;
        base.Start();
        // Set after base.Start and before TryShowHint, which may change it again.
        popupType = PopupType.Hint;
        TryShowHint();
        World.instance.machine.SetMachineIdleAnim();
    }

    public void BeginCoolDown()
    {
        // Scale is left as it is during CoolDown; Update only counts the timer.
        coolDownTimer = 0;
        state = PopupState.CoolDown;
    }
   
    public bool CanShowOptionalHint()
    {
        if (state == PopupState.CoolDown)
        {
            return false;
        }

        bool possibleMatch = false;

        // Returns true at the first entry whose result does not exist and whose parents exist one
        // but not both; possibleMatch is only ever set to true, so the break ends the search.
        foreach (var item in selectedHintData)
        {

            if (!World.instance.AnimalExists(item.result))
            {
                bool animal1Exists = World.instance.AnimalExists(item.type1);
                bool animal2Exists = World.instance.AnimalExists(item.type2);
                if (animal1Exists && !animal2Exists)
                {
                    possibleMatch = true;
                }

                if (!animal1Exists && animal2Exists)
                {
                    possibleMatch = true;
                }
                if (possibleMatch)
                {
                    break;
                }
            }
        }


        return possibleMatch;
    }

    public void TryShowOptionalHint()
    {
        if(state == PopupState.CoolDown)
        {
            return;
        }

        // An optional hint that is already showing restarts its activeTime countdown instead of
        // being replaced.
        if(state == PopupState.Active )
        {
            if(popupType == PopupType.OptionalHint)
            {
                activeTimer = 0;
                return;
            }
        }

        // A regular hint that is showing or appearing is never replaced by an optional one.
        if(state == PopupState.Active || state == PopupState.BeginShow)
        {
            if(popupType == PopupType.Hint)
            {
                return;
            }
        }


        foreach (var item in selectedHintData)
        {

            if (!World.instance.AnimalExists(item.result))
            {
                bool animal1Exists = World.instance.AnimalExists(item.type1);
                bool animal2Exists = World.instance.AnimalExists(item.type2);
                if (animal1Exists && !animal2Exists)
                {
                    SetHintOptionalObjectVisuals(item, animal1Exists, animal2Exists);
                    return;
                }

                else if(!animal1Exists && animal2Exists)
                {
                    SetHintOptionalObjectVisuals(item, animal1Exists, animal2Exists);
                    return;

                }
               
            }
        }

        // When no recipe has exactly one existing parent, the popup hides.
        Hide();
    }

    public void SetHintOptionalObjectVisuals(HintData _data, bool _animal1Exist, bool _animal2Exist)
    {
        // popupType is set before Show so that Update applies the activeTime timeout.
        popupType = PopupType.OptionalHint;
        hintObject.animal1.sprite = _data.animal1Visual;
        hintObject.animal2.sprite = _data.animal2Visual;

        hintObject.animal1.transform.localScale = new Vector3(animalScale, animalScale, animalScale);
        hintObject.animal2.transform.localScale = new Vector3(animalScale, animalScale, animalScale);

        hintObject.result.sprite = _data.resultVisual;



        // A missing parent switches to its egg sprite at the larger egg scale; for example, an
        // absent type1 shows animal1EggVisual at 0.6.
        if (!_animal1Exist)
        {
            hintObject.animal1.transform.localScale = new Vector3(eggScale, eggScale, eggScale);
            hintObject.animal1.sprite = _data.animal1EggVisual;
        }
        if (!_animal2Exist)
        {
            hintObject.animal2.transform.localScale = new Vector3(eggScale, eggScale, eggScale);
            hintObject.animal2.sprite = _data.animal2EggVisual;
        }
      
        Show();
    }


    /// <summary>
    /// Requires the result to be missing and both parents' skins to be active; the parents are
    /// checked with IsSkinActive while the result uses AnimalExists.
    /// </summary>
    public bool CanMatch()
    {
        bool canMatch = false;

        foreach (var item in selectedHintData)
        {
            if (!World.instance.AnimalExists(item.result))
            {
               
                 if (World.instance.IsSkinActive(item.type1.ToString()) && World.instance.IsSkinActive(item.type2.ToString()))
                    {
                        canMatch = true;
                        break;
                    }
                
                
            }
        }


        return canMatch;
    }

    /// <summary>
    /// Works like CanMatch, except that one active parent skin is enough.
    /// </summary>
    public bool CanMatchOptional()
    {
        bool canMatch = false;

        foreach (var item in selectedHintData)
        {
            if (!World.instance.AnimalExists(item.result))
            {

                if (World.instance.IsSkinActive(item.type1.ToString()) || World.instance.IsSkinActive(item.type2.ToString()))
                {
                    canMatch = true;
                    break;
                }


            }
        }


        return canMatch;
    }
    public void TryShowHint()
    {
        if (state == PopupState.CoolDown)
        {
            return;
        }

        // While Active, the only case that continues is an optional hint being replaced by a
        // regular one that CanMatch allows. Otherwise Active and BeginShow return, and Inactive or
        // BeginHide fall through.
        if(!(CanMatch() && state == PopupState.Active && popupType == PopupType.OptionalHint))
        { 
            if(state == PopupState.Active || state == PopupState.BeginShow)
            {
                return;
            }
        }

       
        foreach (var item in selectedHintData)
        {

            if (!World.instance.AnimalExists(item.result))
            {
              
                    if (World.instance.IsSkinActive(item.type1.ToString()) && World.instance.IsSkinActive(item.type2.ToString()))
                    {
                        SetHintObjectVisuals(item);
                        return;
                    }
                
              
                


            }
        }

        // With no regular match, it tries an optional hint, which hides the popup if none fits
        // either.
        TryShowOptionalHint();
    }
    public void SetHintObjectVisuals(HintData _data)
    {
        popupType = PopupType.Hint;
        // Both parents use animal sprites at animalScale, which undoes any egg scale left by an
        // optional hint.
        hintObject.animal1.transform.localScale = new Vector3(animalScale, animalScale,animalScale);
        hintObject.animal2.transform.localScale = new Vector3(animalScale, animalScale, animalScale);

        hintObject.animal1.sprite = _data.animal1Visual;
        hintObject.animal2.sprite = _data.animal2Visual;
        hintObject.result.sprite = _data.resultVisual;
        Show();

    }

    public override void Hide()
    {
        // Zeroing activeTimer gives the next optional hint its full activeTime.
        activeTimer = 0;
        base.Hide();
    }

    public override void Update()
    {

        switch (state)
        {

            case PopupState.BeginShow:
                scale = Mathf.SmoothDamp(scale, 1, ref velocity, smoothTime);
                transform.localScale = Vector3.one * scale;

                // Snaps to exactly 1 at 0.99, since SmoothDamp closes in gradually.
                if (scale >= 0.99)
                {
                    transform.localScale = Vector3.one ;
                    state = PopupState.Active;
                }
                break;
            case PopupState.Active:
                // Regular hints stay Active until something else hides them or starts the
                // cooldown.
                if (popupType == PopupType.OptionalHint)
                {
                    activeTimer += Time.deltaTime;
                    if (activeTimer >= activeTime)
                    {
                        Hide();
                    }
                }
               
                break;
            case PopupState.BeginHide:
                scale = Mathf.SmoothDamp(scale, 0, ref velocity, smoothTime);
                transform.localScale = Vector3.one * scale;

                // Unlike the base class, this leaves the object active after shrinking.
                if (scale <= 0.01)
                {
                    state = PopupState.Inactive;
                }
                break;

            case PopupState.CoolDown:
                coolDownTimer += Time.deltaTime;
                if(coolDownTimer >= coolDownTime)
                {
                    // State leaves CoolDown first, because TryShowHint returns at once while in
                    // CoolDown.
                    state = PopupState.Inactive;
                    TryShowHint();
                }
                break;

        }
    }
}
