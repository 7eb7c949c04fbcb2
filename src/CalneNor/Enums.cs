/*
 * Declares the named constants the game shares: shop animals, touch targets, scenes, music tracks,
 * popups, toys, sounds, spawn kinds, reward kinds, and the states used by toys, toilets, popups,
 * timers and minigames, plus the node kinds for a JSON layer. Nothing here has behavior; other
 * code stores and compares these values. Most enums give no explicit numbers, so each member's
 * value is its position counted from zero, and inserting or reordering members shifts every later
 * value. A few enums pin numbers explicitly, and those values are fixed.
 */
using System;

/// <summary>
/// Values run 0 through 17 with no gaps, so any int in that range casts to a named item; an int
/// outside it still casts without error, but to an unnamed value.
/// </summary>
public enum ShopItem
{
    Cat = 0,
    Puppy = 1,
    Cow = 2,
    Elephant = 3,
    Cheetah = 4,
    Horse = 5,
    Bunny = 6,
    Panda = 7,
    Platypus = 8,
    Hamster = 9,
    Deer = 10,
    Zebra = 11,
    Sheep = 12,
    Unicorn = 13,
    Dragon = 14,
    Bear = 15,
    Boar = 16,
    Unicat = 17
}

/// <summary>
/// None is not the first member, so it has value 13. The default of this type, such as an
/// unassigned field, is therefore Animal rather than None.
/// </summary>
public enum TouchableTypes
{
    Animal,
    Item,
    Button,
    AnimalBaby,
    Trash,
    Toy,
    Navigation,
    Bed,
    DecorateObject,
    GiftBox,
    Ball,
    SeesawSeat,
    Seesaw,
    None,
    BallPit,
    BallPitSeat,
    Box,
    Owl,
    CoinsBar,
    Timer,
    MindBubble,
    MatchingMachine,
    BasketballCannon,
    HatDecorationItem,
    HatDecorationButton,
    ToiletButton,
    BathSponge,
}

public enum Scenes
{
    CalneNorIntro,
    Game,
    Jumper,
    Drawing,
    Basketball,
    PostCard,
    Football,
    Torvilor
}

/// <summary>
/// As with touch types, None is 2 and the default value is Track1.
/// </summary>
public enum Track
{
    Track1,
    Basketball,
    None,
    Jumper,
    Football,
    BasketballOther01,
    BasketballOther02,
}

public enum PopupType
{
    Hint,
    OptionalHint
}

public enum Popups
{
    MatchingMachine,
    AdToSkipMatching,
    AdSkipEggHatching,
    BonusCoins,
    WatchAdGetCoins,
    PrivacyPolicy,
    Shop,
    Games,
    Win,
    Lose,
    WatchAdToContinue,
    Store,
    AdSkipEggHatchingPurchase,
    WatchAdGetCoinsPurchase,
    WatchAdToContinuePurchase,
    PopupStore,
}

public enum ToyType
{
    Plane,
    Treadmill,
    Skate,
    Trampoline,
    Slide,
    Cannon,
    RockingHorse,
    Ball,
    Owl,
    Box,
    Seesaw,
    BallPit,
    Xylophone,
    Drums,
    ClothesRack,
    Bath,
    Toilet
}

public enum State
{
    NONE,
    DRAG,
} 

public enum TouchGesture
{
    None,
    Swipe
}

public enum SpawnType
{
    Animal,
    Toy,
    ToyNoDecorate,
    Bed,
    MatchingMachine,
}

public enum Sounds
{
    AnimalConversation,
    AnimalInLove,
    AnimalHappy,
    AnimalPickup,
    AnimalDrop,
    AnimalJump,
    AnimalBirthday,
    EggCrack,
    EggHatch,
    PickUpWetTrash,
    PickUpPaperTrash,
    PouringPetFood,
    AnimalChewing,
    BowlKick,
    BabyEating,
    TrampolineHit,
    SlideDown,
    RollDown,
    CannonShoot,
    AnimalThrown,
    TreadmillTurnOn,
    TreadmillPreLoop,
    TreadmillBreakdown,
    TreadmillRun,
    TreadmillShake,
    RockingHorseBack,
    RockingHorseForth,
    BallHit,
    Plane,
    BoxDrop,
    SkateboardRide,
    SkateboardJump,
    SeesawSwings,
    SqueakyToy,
    AnimalInBallPit,
    ButtonClick,
    ButtonExit,
    ClickAndScroll,
    Buy,
    PickAnObject,
    EarnCoin,
    BoxOpen,
    MachineApprove,
    MachineNegative,
    MachineClick,
    MachineWorking,
    JumpPlatform,
    NotEnough,
    AnimalPoop,
    AnimalYaaYY,
    JumperFallDown,
    AnimalOuch,
    BallPitWalk,
    AnimalDropOnBed,
    CoinPickUp,
    Pop,
    AnimalNote,
    WoodBoardhit,
    BasketBallWin,
    BasketBallNet,
    GiftAppear,
    ToySwingLeft,
    ToySwingRight,
    BasketballHitRim,
    JumperWin,
    DecorateRemoveItem,
    DrawLoop,
    EraseLoop,
    PaintBucket,
    GroundBreak,
    ToySlideRoll,
    AnimalEggAppear,
    AnimalEggJump,
    HatTakeOff,
    BathLoop,
    BathEquip,
    BathLeave,
    WaterSplash,
    FootballCatch,
    FootballKick,
    FootballObstacleHit,
    FootballBallTaken,
    FootballCrowdLoop,
    FootballCrowdCheer,
    FootballGoal,
    ToiletDoorOpen,
    ToiletDoorClose,
    ToiletDoorLock,
    ToiletDoorLocked,
    ToiletPee,
    ToiletFlush,
    ToiletFlushClosed,
    ToiletPoop1,
    ToiletPoop2,
    BathWashing,
    ToyBoxPickup,
    ToyBoxDrop,
    FootballBallApproach
}

/// <summary>
/// Empty is 0, so a freshly defaulted toy state reads as Empty.
/// </summary>
public enum ToyState { Empty, Equipping, Equipped, Removing, Removed }

public enum ToiletStatus { Ready, HasActiveAnimal, UseStart, InUse }

public enum ProgresState
{
    InPlace,
    Moving,
}

public enum RewardType
{
    Coin,
    Gift
}

namespace CalneNor
{
    /// <summary>
    /// Only this enum sits in the CalneNor namespace, so code outside it must import or qualify the
    /// name, unlike the global enums around it.
    /// </summary>
    public enum GetFreeType
    {
        None,
        Fenrefen,
        Basketball,
        Jump,
        Football,
        GetCoin,
        UnlockPicture,
        SkipHatching,
        PetHat
    }
}

public enum RockDirection { Back, Forth}

/// <summary>
/// Inactive is pinned to 0, and the rest follow as 1 to 4, with BeginShow 1 and CoolDown 4.
/// </summary>
public enum PopupState
{
    Inactive = 0,
    BeginShow,
    BeginHide,
    Active,
    CoolDown
};

public enum eModelDirection
{
    tFront,
    tSide,
}

public enum TimerState
{
    None,
    Counting,
    Completed
}

/// <summary>
/// Numbering starts at 32131 and each later tag adds one. For example, Deform 32131, Whereabout
/// 32132 and so on make Bounce 32137 and MoveRotateIn 32146.
/// </summary>
public enum eZQActionTag
{
    eActionTagDeform = 32131,
    eActionTagWhereabout,
    eActionTagBlinkForever,
    eActionTagFall,
    eActionTagEaseIn,
    eActionTagEaseOut,
    eActionTagBounce,
    eActionTagBreath,
    eActionTagSuspen,
    eActionTagSwing,
    eActionTagJump,
    eActionTagCloud,
    eActionTagScrollDemo,
    eActionTagThrow,
    eActionTagScaleRotateIn,
    eActionTagMoveRotateIn
}

/// <summary>
/// Only eItemEnable is 0, so a defaulted item state counts as enabled, and each requirement after
/// it takes 1 through 13 in order.
/// </summary>
public enum eItemState
{
    eItemEnable = 0,
    eItemNeedGetfree,
    eItemNeedIap,
    eItemNeedStar,
    eItemNeedLogin,
    eItemNeedMinigame,
    eItemNeedLevel,
    eItemNeedCrystal,
    eItemNeed1Purchased,
    eItemNeedNewGift,
    eItemNeedFreeStore,
    eItemNeedOnlineTime,
    eItemNeedDailyTask,
    eItemNeedLuckWheel,
}

public enum eBtnActionType
{
    eBtnActionNone,
    eBtnActionMoveRotate,
    eBtnActionFade
};

/// <summary>
/// Values run 0 to 4 in declaration order, ending with eDirectionRightUp at 4.
/// </summary>
public enum eDirection
{
    eDirectionLeft = 0,	// 左
    eDirectionRight,	// 右
    eDirectionUp,		// 上
    eDirectionDown,		// 下
    eDirectionRightUp,	// 右上
};

public enum PostcardGameState
{
    HatSelection,
    Gameplay
}

public enum SequenceState
{
    PlayingSequence,
    WaitingForInput,
    NewAnimal,
    GameOver
}

public enum WaitingSide
{
    Left,
    Right
}

namespace SimpleJSON
{
    public enum JSONContainerType { Array, Object }
    /// <summary>
    /// No member has value 0, so default(JSONNodeType) matches no name. Custom is set to 255, well
    /// apart from the 1 to 7 range of the built-in kinds.
    /// </summary>
    public enum JSONNodeType
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7,
        Custom = 0xFF,
    }
    /// <summary>
    /// Compact is 0 and is therefore the default mode.
    /// </summary>
    public enum JSONTextMode
    {
        Compact,
        Indent
    }
}
