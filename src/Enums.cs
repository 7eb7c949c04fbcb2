/// <summary>
/// Shared enums for the game's animals, mini-games (basketball, jumper, football), hints, mind
/// bubbles and notifications, plus the string callback delegate the ad bridge uses. None holds
/// logic; behaviour lives in the code that switches on them.
/// </summary>
public enum AIInteractionType
{
	Food,
	Sleep
}

public enum AIState
{
	Active,
	Sleeping,
	Eating,
	Paused
}

public enum AdState
{
	None,
	Show,
	Complete
}

/// <summary>
/// None comes last, so a zero or default value is Hungry, not None.
/// </summary>
public enum AnimalBabyEatState
{
	Hungry,
	Eating,
	EatingEnd,
	Sleep,
	None
}

public enum AnimalBabyState
{
	CantInteract,
	CanInteract,
	CanGrow,
	ShowAffection
}

public enum AnimalBabyStatus
{
	Sleep,
	Idle,
	Hungry,
	Eat
}

public enum AnimalBedState
{
	Empty,
	Equipping,
	Equipped,
	Removing,
	Removed
}

public enum AnimalBubbleState
{
	Paused,
	Increasing,
	Decreasing
}

public enum AnimalCommunicateTypes
{
	Animation,
	Emotion
}

public enum AnimalDialogState
{
	Dismissed,
	InProgress,
	Completed
}

public enum AnimalJumpState
{
	Start,
	InAir,
	End,
	Neutral
}

/// <summary>
/// Null is last (value 4), so a zero or default value is Egg.
/// </summary>
public enum AnimalLifeTypes
{
	Egg,
	Newborn,
	Baby,
	Adult,
	Null
}

/// <summary>
/// AnimalSkin and AnimalTypes share names but not numbers. AnimalTypes starts with None, so cat is
/// 1 here and 2 there, and polarBear has no skin. Convert between them by name, not by casting the
/// number.
/// </summary>
public enum AnimalSkin
{
	bunny,
	cat,
	cheetah,
	cow,
	deer,
	dragon,
	elephant,
	hamster,
	horse,
	panda,
	platypus,
	puppy,
	sheep,
	unicorn,
	zebra,
	bear,
	boar,
	unicat
}

public enum AnimalState
{
	None,
	Walking,
	Running,
	Waiting,
	Dragging,
	GetBackUp,
	Talking,
	InToy,
	Eating,
	InPod,
	Sleeping,
	PhysicsTakeOver,
	MidAir,
	ShowAffection,
	Pooping,
	InBed,
	WaitingForFood,
	StopForFood,
	Sing
}

public enum AnimalTypes
{
	None,
	bunny,
	cat,
	cheetah,
	cow,
	deer,
	dragon,
	elephant,
	hamster,
	horse,
	panda,
	platypus,
	puppy,
	sheep,
	unicorn,
	zebra,
	bear,
	boar,
	unicat,
	polarBear
}

public enum AnimationCurves
{
    Spring,
    BoomBox,
    CustomSpring
}

public enum AnimationDirection
{
	None,
	Left,
	Center,
	Right
}

public enum AnimationTrack
{
	Movement,
	Emotion,
	Eat
}

public enum BasketMovement
{
	None,
	VerticalSlow,
	VerticalFast,
	HorizontalSlow,
	HorizontalFast
}

public enum BasketPosition
{
	Top,
	Middle,
	Bottom
}

public enum BasketSize
{
	Small,
	Medium,
	Large
}

public enum BasketballAnimalState
{
	Init,
	Ready,
	MoveToTarget,
	InAir,
	RemoveFromScreen,
	AddToRow,
	Removed,
	MoveOffScreen
}

public enum BasketballGameState
{
	Init,
	Intro,
	Gameplay,
	LevelTransition,
	Win,
	Lose,
	Exit,
	WatchAdToContinue
}

/// <summary>
/// None is last, so a zero or default value is Rotate360.
/// </summary>
public enum BonusAction
{
	Rotate360,
	Rotate720,
	RotateNegative360,
	Rotate180,
	None
}

public enum ButtonState
{
	Neutral,
	Clicked,
	Canceled
}

public enum CannonStates
{
	Idle,
	Ready
}

public enum ControllType
{
    UserRotateCannon,
    UserButtonClick
}

public enum DetectionType
{
    Entry,
    Exit,
    Stay
}

public enum DialogAction
{
	Animation,
	Emoji
}

public enum DialogType
{
	Short,
	Long
}

public enum Direction
{
	Right,
	Left
}

public enum DoorStatus
{
	Open,
	Transition,
	Closed
}

public enum EquipType
{
	Auto,
	Force
}

/// <summary>
/// The delegate type that InterfaceNativeBridge's Set...EventCallbacks methods take for each ad
/// outcome; it receives the native message as a string.
/// </summary>
public delegate void EventCallbackDelegate(string _message);

public enum FootballEnemyType
{
	Follower,
	Vertical,
	Horizontal,
	Sine,
	None
}

public enum FootballGameState
{
	Playing,
	Lost,
	Won
}

public enum GameType
{
	MainMap,
	Basketball,
	HatDecoration
}

public enum GamesList
{
	Jumper,
	Drawing,
	Basketball,
	Postcard,
	Football
}

public enum GiftboxType
{
	Coins,
	ItemLevel,
	MatchingMachine,
	ClothesRack
}

public enum GoToType
{
	SMOOTH_DAMP,
	LERP
}

public enum HatType
{
	Hat1,
	Hat2,
	Hat3,
	Hat4,
	Hat5,
	Hat6,
	Hat7,
	Hat8,
	Hat9
}

public enum HintManState
{
	None,
	Show
}

public enum HintState
{
	Disable,
	Enable,
	Destroy
}

public enum HintType
{
	HintTapEgg,
	HintTapGift,
	HintOther
}

public enum InteractionTypes
{
	None,
	StrongSwipe,
	Drop
}

public enum ItemState
{
	None,
	Returning,
	Dragging,
	Hidden
}

public enum JumperMoveSpeeds
{
	Slow,
	Normal,
	Fast
}

public enum JumperObstacleType
{
	Balloon,
	Meteor
}

public enum LerpPositionState
{
	Delay,
	Random,
	Fixed
}

public enum LerpState
{
	Neutral,
    Lerp,
    Delay,
    RandomScale,
	CustomScale,
    ScaleToCurve,
    LoopToCurve
}

public enum LocalState
{
	hatAnimateIn,
	hatWiggle,
	coinAnimateOut,
	empty
}

public enum MachineResults
{
	Waiting,
	Correct,
	Wrong
}

/// <summary>
/// These names are a subset of AnimalSkin, numbered 0 to 7 on their own, so they too differ
/// numerically from the matching skins.
/// </summary>
public enum MatchingOptions
{
	cheetah,
	deer,
	dragon,
	hamster,
	platypus,
	sheep,
	unicorn,
	zebra
}

public enum MindBubbleDisplayState
{
	Hide,
	Show
}

/// <summary>
/// Members have no fixed values; adding one anywhere but the end renumbers every member after it.
/// </summary>
public enum MindBubbleEmoji
{
	Apple,
	Ball,
	Bug,
	Cactus,
	Cake,
	Celebrate,
	Drops,
	Happy,
	Heart,
	Love,
	OpenMouth,
	Sleep,
	Smile,
	WideSmile,
	Painting,
	Pig,
	Umbrealla,
	Apple_2,
	Basket,
	Bed2,
	Cannon,
	Coin,
	Egg,
	Picture,
	Rocket,
	Sleep2,
	Star,
	Trampoline,
	Trophy,
	Trophy2,
	Poop,
	Gift
}

public enum MindBubbleState
{
	BabyEat,
	AdultEat,
	Poop,
	Growup,
	Love,
	Heart,
	Happy,
	Sleepy
}

public enum MindBubbleType
{
	Feed,
	AdultFeed,
	GrowUp,
	Communicate
}

/// <summary>
/// Fish is set to 1, so numbering runs 1 to 3 and the zero default of a ModelState field matches no
/// member.
/// </summary>
public enum ModelState
{
	Fish = 1,
	Human,
	Common
}

public enum NotificationState
{
	Disabled,
	CanBeEnabled,
	Enabled
}

public enum NotificationType
{
	NewShopItem,
	NewGame
}
