/*
 * Sends a tap to the component that owns the touched object, chosen by type; only the reference
 * that matches type needs to be set. Trash is handled here directly: coins are paid, a sound is
 * picked, the entry is dropped from the saved trash list, and the object is destroyed. Start and
 * Update set myCollider so that some types can be tapped only in certain states.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using TMPro;

public class Touchable : MonoBehaviour
{
    public TouchableTypes type;
    public AnimalBehaviour animalBehaviour;
    public AnimalBabyBehaviour animalBabyBehaviour;
    public ItemBehaviour itemBehaviour;
    public Button button;
    public ToyBase toy;
    public ToyBox box;
    public ToySeesaw seesaw;
    public ToyOwl owl;
    public ToyBallPit ballPit;
    public BallPitSeat ballPitSeat;
    public Giftbox giftBox;
    public NavBtn navigation;
    public BedBehaviour bed;
    public SeesawSeat seesawSeat;
    public Machine machine;
    public DecorateObject decorateObject;
    public ToyBall ball;
    public int giftCoinsAmount;
    public Collider2D myCollider;
    public TrashData trashData;
    public Timer timer;
    public MindBubble mindBubble;
    public BasketballCannon basketballCannon;

    public PostcardStamp hatDecorationItem;
    public PostcardSticker hatDecorationButton;
    public ToiletButton toiletButton;

    public BathSponge bathSponge;

    public int noteIndex;

	void Start()
	{
        // An object left with type None is destroyed at start.
        if (type == TouchableTypes.None)
            Destroy(gameObject);
        if (type == TouchableTypes.DecorateObject)
            myCollider.enabled = true;
        // Seats with no linked ball pit or seesaw get their collider disabled, so they cannot be
        // tapped.
        if (type == TouchableTypes.BallPitSeat && !ballPitSeat.ballPit)
            myCollider.enabled = false;
        if (type == TouchableTypes.SeesawSeat && !seesawSeat.seesaw)
            myCollider.enabled = false;
    }

    void Update()
    {
        // A bed can be tapped only in decorate mode or while an object is being dragged; this sets
        // the collider every frame.
        if (type == TouchableTypes.Bed)
            myCollider.enabled = World.instance.decorateMode || World.instance.isDraggingObject;
	}

    public void Touch(DorvaraTouch touch)
    {
        switch (type)
        {
            case TouchableTypes.HatDecorationItem:
                hatDecorationItem.OnTouch(touch);
                break;
            case TouchableTypes.HatDecorationButton:
                hatDecorationButton.OnTouch(touch);
                break;
            case TouchableTypes.BasketballCannon:
                basketballCannon.OnTouch(touch);
                break;
            case TouchableTypes.Animal:    
                animalBehaviour.OnTouch(touch);
                break;
            case TouchableTypes.Item:
                itemBehaviour.OnTouch(touch);
                break;
            case TouchableTypes.Ball:
                ball.OnTouch(touch);
                break;
            case TouchableTypes.Owl:
                owl.OnTouch(touch);
                break;
            case TouchableTypes.Box:
                box.OnTouch(touch);
                break;
            case TouchableTypes.Button:
                button.OnTouch(touch);
                break;

            case TouchableTypes.AnimalBaby:
                animalBabyBehaviour.OnTouch(touch);
                break;

            case TouchableTypes.Trash:
                // Coins are added at the trash's position before the object is removed.
                World.coinsBar.AddCoins(trashData.coinAmount, transform.position);
                // trashData.type picks the sound: 1 and 6 play the paper sound, 3 is a coin that
                // is also marked as taken in CoinSpawner, and every other value plays the
                // wet-trash sound.
                if(trashData.type == 1 || trashData.type == 6)
                    SoundController.instance.PlaySound(Sounds.PickUpPaperTrash);
                else if (trashData.type == 3)
                {
                    CoinSpawner.instance.SetCoinAsTaken(GetComponent<CoinReward>());
                    SoundController.instance.PlaySound(Sounds.CoinPickUp);
                }
                else
                    SoundController.instance.PlaySound(Sounds.PickUpWetTrash);
                // Removing the entry and saving before Destroy keeps picked-up trash from coming
                // back on the next load.
                World.instance.listTrash.list.Remove(trashData);
                World.instance.SaveTrash();
                Instantiate(World.instance.poofFX).transform.position = gameObject.transform.position;
                Destroy(gameObject);
			    break;

            case TouchableTypes.Seesaw:
                seesaw.OnTouch(touch);
                break;
            case TouchableTypes.SeesawSeat:
                seesawSeat.OnTouch(touch);
                break;
            case TouchableTypes.BallPit:
                ballPit.OnTouch(touch);
                break;
            case TouchableTypes.BallPitSeat:
                ballPitSeat.OnTouch(touch);
                break;

            case TouchableTypes.Toy:
                toy.OnTouch(touch);
                break;
            case TouchableTypes.MindBubble:
                mindBubble.OnTouch(touch);
                break;
            case TouchableTypes.Navigation:
                navigation.OnTouch(touch);
                break;
            case TouchableTypes.DecorateObject:
                decorateObject.OnTouch(touch);
                break;
            case TouchableTypes.GiftBox:
                giftBox.Touched();
                break;
            case TouchableTypes.CoinsBar:
                World.instance.OpenWatchAdGetCoinsPopUp();
                break;
            case TouchableTypes.Timer:
                // A matching timer opens the skip-matching ad popup only while the machine is
                // working; the AnimalBabyBehaviour check below still runs, so one tap can open
                // both popups.
                if (timer.matchingTimer)
                    if (World.instance.machine != null && World.instance.machine.working)
                        World.instance.CreatePopup(Popups.AdToSkipMatching, null, World.instance.machine);
                // Timer moves itself to its grandparent in Awake, so this search starts from the
                // grandparent.
                var animalBaby = timer.GetComponentInParent<AnimalBabyBehaviour>();
                if (animalBaby != null)
                    World.instance.OpenWatchAdToSpeedUpPopUp(animalBaby);
                break;
            case TouchableTypes.MatchingMachine:
                machine.OnTouch(touch);
                break;        
            case TouchableTypes.ToiletButton:
                toiletButton.OnClick();
                break;
            case TouchableTypes.BathSponge:
                bathSponge.OnTouch(touch);
                break;
            default:
                break;
        }
    }
}
