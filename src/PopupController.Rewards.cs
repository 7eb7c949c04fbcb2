/*
 * Drives the game's reward and purchase popups, one popupType per object. OnEnable closes every
 * other popup, shows the banner and sets up its own type. Buttons then either grant the reward at
 * once in a channel test, start a rewarded video, or open an in-app purchase. For videos, ShowAd
 * sets adState to Show and Update polls CalneNor.currentGetFreeKey until the bridge writes the
 * ad's key or "GetFreeFailed"; it then pays coins or skips egg time. Purchases finish in WJUtils
 * callbacks, where tag -1 means success, and record ownership in SavedData under the product's
 * IapId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalneNor;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public partial class PopupController : MonoBehaviour
{
	public PostcardController postcardGame;
	public float smoothTime = 0.2f;
	/// <summary>
	/// Current popup scale and its SmoothDamp velocity for the grow-in animation.
	/// </summary>
	private float scale;
	private float velocity = 0f;
	/// <summary>
	/// Coins paid after a watched video. The WatchAdGetCoins popup overwrites it every frame with
	/// 30, or with 60 under double reward.
	/// </summary>
	public int watchAdCoinReward = 50;
	public int bonusCoinsReward = 10;
	public bool animateIn = true;
	public float endScale = 1f;
	public SpeedUpTimer speedUp;
	public Text score;
	public Text highscore;
	public Text coinsCollected;
	public SkeletonGraphic skeleton;
	public GameObject discount;
	// fin de referencias a la pantalla de game over

	//object type
	public AnimalBabyBehaviour abb;
	public Machine machine;
	public Text priceText;
	public bool clickAnywhere;
	public Popups popupType;
	private AnimalTypes skin;
	/// <summary>
	/// Video progress: None on open, Show while a video plays, Complete once its result is read.
	/// Complete stops Update from paying twice.
	/// </summary>
	private AdState adState;
	/// <summary>
	/// When true, Close leaves World.popupActive set.
	/// </summary>
	private bool multiPopUp = false;

	private void OnEnable()
	{
		// Each opening starts with no video pending, so a result left over from an earlier showing
		// is not acted on.
		adState = AdState.None;
		if (animateIn)
			transform.localScale = Vector3.one * scale;

		// Only one popup stays open: every other known popup is closed, and the world is marked
		// busy until Close.
		if (World.instance != null)
		{
			//关闭背景模型
			World.instance.DeactivateNoDecorateGroup();
			//关闭打开的升级界面,防止返回时被遮挡。
			if (popupType != Popups.Shop)
			{
				World.instance.ShopClose();
			}
			if (popupType != Popups.Store)
			{
				Store.instance.StoreClose();
			}
			if (popupType != Popups.PopupStore)
			{
				Store.instance.PopupStoreClose();
			}
			if (popupType != Popups.Games)
			{
				World.instance.uiGamesList.SetActive(false);
			}
			if (popupType != Popups.WatchAdGetCoins)
			{
				if (World.instance.watchAdGetCoinsPopup != null)
				{
					World.instance.watchAdGetCoinsPopup.Close();
				}
			}
			if (popupType != Popups.WatchAdGetCoinsPurchase)
			{
				if (World.instance.watchAdGetCoinsPopupPurchase != null)
				{
					World.instance.watchAdGetCoinsPopupPurchase.Close();
				}
			}
			if (popupType != Popups.AdSkipEggHatching)
			{
				if (World.instance.watchAdToSpeedupPopup != null)
				{
					World.instance.watchAdToSpeedupPopup.Close();
				}
			}
			if (popupType != Popups.AdSkipEggHatchingPurchase)
			{
				if (World.instance.watchAdToSpeedupPopupPurchase != null)
				{
					World.instance.watchAdToSpeedupPopupPurchase.Close();
				}
			}
			World.instance.popupActive = true;
		}
		switch (popupType)
		{
			case Popups.BonusCoins:
				transform.GetChild(0).GetChild(0).GetComponent<Text>().text = bonusCoinsReward.ToString();
				break;
			case Popups.WatchAdToContinuePurchase:
				InitPurchaseRevive();
				break;
			case Popups.WatchAdGetCoins:
				// Hides the two children that SetWatchAdsCoinNum shows only when the reward is not
				// 30.
				transform.GetChild(3).gameObject.SetActive(false);
				transform.GetChild(4).gameObject.SetActive(false);
				break;
			case Popups.MatchingMachine:
				break;
			case Popups.AdToSkipMatching:
				break;
			case Popups.AdSkipEggHatching:
				break;
		}
		if (animateIn)
		{
			ResetScale();
		}

		// Only the popup store passes true as the banner's third argument.
		if (popupType == Popups.PopupStore)
		{
			BannerLogic.ShowBanner(Common.AdsPosition.Bottom, true, true);
		}
		else
		{
			BannerLogic.ShowBanner(Common.AdsPosition.Bottom, true, false);
		}
		if (GlobalMessage.IsActive())
		{
			GlobalMessage.Hide();
		}
	}

	public virtual void InitPopupData(RewardData _data)
	{
		// score, highscore and coinsCollected are optional; jumperScore gets the same score.
		if (score != null)
			score.text = _data.score.ToString();
		if (highscore != null)
			highscore.text = _data.highscore.ToString();
		if (coinsCollected != null)
			coinsCollected.text = _data.coinsCollected.ToString();
		this.jumperScore.text = _data.score.ToString();
	}

	public void ShowAd(string _adLocation)
	{
		// getFreeType is set before the video plays because the analytics events read it.
		// "purchase_time_limit" skips hatching; every other location pays coins.
		if (_adLocation == "purchase_time_limit")
		{
			CalneNor.CalneNor.instance.getFreeType = CalneNor.GetFreeType.SkipHatching;

			// Egg-skip analytics step 2 when the video is requested; step 3 is sent once it pays
			// off.
			TORVILOR.MagicTavernHelper.Track("petEgg", abb.animalData.id, 2);
		}
		else
		{
			CalneNor.CalneNor.instance.getFreeType = CalneNor.GetFreeType.GetCoin;
		}


		// adState becomes Show only when a video really starts; otherwise Update has nothing to
		// wait for.
		if (Common.IsGetFreeRewardVideoReady())
		{
			WJUtils.PlayGetFreeRewardVideo(_adLocation, true);
			adState = AdState.Show;
		}
		else
		{
			// With no video ready, a global message is shown and the popup is dismissed.
			GlobalMessage.Show(null);
			if (P001Controller.instance != null)
			{
				P001Controller.instance.HideWatchAdGetCoinsPopup();
			}
			else
			{
				Close();
			}
		}
	}

	/// <summary>
	/// Waits half a second before paying.
	/// </summary>
	IEnumerator DelayedCoinReward(bool getCoin = false)
	{
		yield return new WaitForSeconds(0.5f);
		RewardCoins(getCoin);
	}

	public void RewardCoins(bool getCoin = false)
	{
		// getCoin is true only after the Gold purchase. Two coin bursts fly from 50 units left and
		// right of the popup, then the popup closes.
		if (getCoin)
		{
			Vector3 distence = new Vector3(50, 0, 0);
			if (postcardGame != null)
			{
				postcardGame.coinsBar.AddPurchaseCoinLeft(transform.position - distence);
				postcardGame.coinsBar.AddPurchaseCoinRight(transform.position + distence);
			}else if (P001Controller.instance != null)
			{
				// Here the 50-unit offset is scaled by 0.01778 before it is used.
				P001Controller.instance.coinsBar.AddPurchaseCoinLeft(transform.position - distence * 0.01778f);
				P001Controller.instance.coinsBar.AddPurchaseCoinRight(transform.position + distence * 0.01778f);
			}
			else
			{

				if(World.instance.videoBox != null)
				{
					World.instance.videoBox.gameObject.SetActive(false);
				}
					// In the world scene, the popup's position is turned into world space with the
					// game camera's ScreenToWorldPoint.
					World.instance._coinsBar.AddPurchaseCoinLeft(World.instance.gameCamera.ScreenToWorldPoint(transform.position - distence));
				World.instance._coinsBar.AddPurchaseCoinRight(World.instance.gameCamera.ScreenToWorldPoint(transform.position + distence));

			}
			Close();
		}
		else
		{
			// A watched video pays watchAdCoinReward and calls AddDoubleRewardTimes on the same
			// scene's coin bar.
			if (postcardGame != null)
			{
				postcardGame.coinsBar.AddCoin(watchAdCoinReward, transform.position);
				postcardGame.coinsBar.AddDoubleRewardTimes();
			}
			else if (P001Controller.instance != null)
			{
				P001Controller.instance.coinsBar.AddCoin(watchAdCoinReward, transform.position);
				P001Controller.instance.coinsBar.AddDoubleRewardTimes();
			}
			else
			{
				World.instance._coinsBar.AddCoin(watchAdCoinReward, World.instance.gameCamera.ScreenToWorldPoint(transform.position));
				World.coinsBar.AddDoubleRewardTimes();
			}
		}
	}

	public void ResetScale()
	{
		scale = 0f;
		transform.localScale = Vector3.one * scale;
	}

	public void SetWatchAdsCoinNum(int coinNumber)
	{
		watchAdCoinReward = coinNumber;
		// 30 is the plain reward; any other count shows children 3 and 4.
		if (coinNumber == 30)
		{
			transform.GetChild(3).gameObject.SetActive(false);
			transform.GetChild(4).gameObject.SetActive(false);
		}
		else
		{
			transform.GetChild(3).gameObject.SetActive(true);
			transform.GetChild(4).gameObject.SetActive(true);
		}
	}

	void Update()
	{
		if (animateIn)
		{
			// Eases scale toward endScale over roughly smoothTime seconds.
			scale = Mathf.SmoothDamp(scale, endScale, ref velocity, smoothTime);
			transform.localScale = Vector3.one * scale;
		}
		if (clickAnywhere)
		{
			// A press of the primary mouse button closes a clickAnywhere popup.
			if (Input.GetMouseButtonDown(0))
				Close();
		}
		switch (popupType)
		{
			case Popups.WatchAdGetCoins:
				// The reward size is recomputed every frame from the coin bar's double-reward
				// state.
				if (postcardGame != null)
				{
					if (postcardGame.coinsBar.IsDoubleReward())
						SetWatchAdsCoinNum(60);
					else
						SetWatchAdsCoinNum(30);
				}
				else if(P001Controller.instance!=null)
                {
					if (World.coinsBar.IsDoubleReward())
						SetWatchAdsCoinNum(60);
					else
						SetWatchAdsCoinNum(30);
				}
				else
				{
					if (World.coinsBar.IsDoubleReward())
						SetWatchAdsCoinNum(60);
					else
						SetWatchAdsCoinNum(30);
				}
					

				if (adState == AdState.Show)//看视频回调
				{
					// On a granted reward the bridge writes the ad location as the key, so
					// "movie_theater" means this video paid off. The key is reset to "" so no
					// other popup reads it.
					if (CalneNor.CalneNor.instance.currentGetFreeKey == "movie_theater")
					{
						CalneNor.CalneNor.instance.currentGetFreeKey = "";
						adState = AdState.Complete;
						StartCoroutine(DelayedCoinReward());
					}
					else if (CalneNor.CalneNor.instance.currentGetFreeKey == "GetFreeFailed")
					{
						// A failed video only ends the wait; nothing is paid.
						adState = AdState.Complete;
						CalneNor.CalneNor.instance.currentGetFreeKey = "";
					}
				}
				break;
			case Popups.WatchAdGetCoinsPurchase:
				if (adState == AdState.Show)//看视频回调
				{
					if (CalneNor.CalneNor.instance.currentGetFreeKey == "movie_theater")
					{
						CalneNor.CalneNor.instance.currentGetFreeKey = "";
						adState = AdState.Complete;
						StartCoroutine(DelayedCoinReward());
					}
					else if (CalneNor.CalneNor.instance.currentGetFreeKey == "GetFreeFailed")
					{
						adState = AdState.Complete;
						CalneNor.CalneNor.instance.currentGetFreeKey = "";
					}
				}
				break;
			case Popups.AdSkipEggHatching:
				if (adState == AdState.Show)//看视频回调
				{
					// A granted skip video takes time off the egg through SkipEggHatchTimer, which
					// also closes the popup.
					if (CalneNor.CalneNor.instance.currentGetFreeKey == "purchase_time_limit")
					{
						CalneNor.CalneNor.instance.currentGetFreeKey = "";
						adState = AdState.Complete;
						TORVILOR.MagicTavernHelper.Track("petEgg", abb.animalData.id, 3);
						SkipEggHatchTimer(20);
					}
					else if (CalneNor.CalneNor.instance.currentGetFreeKey == "GetFreeFailed")
					{
						adState = AdState.Complete;
						CalneNor.CalneNor.instance.currentGetFreeKey = "";
					}
				}
				break;
			case Popups.AdSkipEggHatchingPurchase:
				if (adState == AdState.Show)//看视频回调
				{
					if (CalneNor.CalneNor.instance.currentGetFreeKey == "purchase_time_limit")
					{
						CalneNor.CalneNor.instance.currentGetFreeKey = "";
						adState = AdState.Complete;
						TORVILOR.MagicTavernHelper.Track("petEgg", abb.animalData.id, 3);
						SkipEggHatchTimer(20);
					}
					else if (CalneNor.CalneNor.instance.currentGetFreeKey == "GetFreeFailed")
					{
						adState = AdState.Complete;
						CalneNor.CalneNor.instance.currentGetFreeKey = "";
					}
				}
				break;
		}
	}

	void SkipEggHatchTimer(double _min = 20, bool hatchFinish = false)
	{
		if (abb != null)
		{
			TimeSpan distance = new TimeSpan();
			// Minutes still left: the target time minus (now plus the minutes already skipped).
			distance = abb.timer.targetTime - DateTime.Now.AddMinutes(abb.timer.skipMinutes);
			// Skip size: with a double skip left and at least 40 minutes to go, half of the rest
			// (100 → 50, using one double skip). Otherwise, from 67 minutes up, 30% (100 → 30);
			// below that, the given 20. hatchFinish skips everything that is left.
			if (abb.doubleSkipTime > 0 && distance.TotalMinutes >= 40)
			{
				_min = distance.TotalMinutes / 2;
				abb.SubDoubleSkipTime();
			}
			else if (distance.TotalMinutes >= 67)
			{
				_min = distance.TotalMinutes * 0.3;
			}
			if (hatchFinish)
				abb.timer.skipMinutes += distance.TotalMinutes;
			else
				abb.timer.skipMinutes += _min;
			// The total skipped is saved per egg id, so the timer keeps it across launches.
			SavedData.SetDouble("EggSkipMinutes" + abb.animalData.id, abb.timer.skipMinutes);
		}
		Close();
	}

	void InitSuper(int times)
	{

	}

	void ActiveDiscountIcon()
	{
		TimeSpan distance = abb.timer.targetTime - DateTime.Now.AddMinutes(abb.timer.skipMinutes);
		// The discount badge shows exactly when the 30% skip would apply, at 67 minutes or more
		// left.
		if (distance.TotalMinutes >= 67)
		{
			discount.SetActive(true);
		}
		else
		{
			discount.SetActive(false);
		}
	}

	public void ButtonPress()
	{
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		switch (popupType)
		{
			case Popups.AdSkipEggHatching:
				// A channel test build skips the ad and grants the reward at once.
				if (Common.CHANNEL_TEST)
				{
					SkipEggHatchTimer(20);
				}
				else
				{
					ShowAd("purchase_time_limit");
				}
				break;
			case Popups.AdSkipEggHatchingPurchase:
				if (Common.CHANNEL_TEST)
				{
					SkipEggHatchTimer(20);
				}
				else
				{
					ShowAd("purchase_time_limit");
				}
				break;
			case Popups.AdToSkipMatching:
				if (machine != null)
				{
					// Moves the machine's finish time 15 minutes earlier.
					machine.timer.targetTime = machine.timer.targetTime.AddMinutes(-15);
				}
				Close();
				Destroy(gameObject);
				break;
			case Popups.BonusCoins:
				Close();
				Destroy(gameObject);
				break;
			case Popups.WatchAdGetCoins:
				if (Common.CHANNEL_TEST)//通道测试
				{
					RewardCoins();
				}
				else
				{
					ShowAd("movie_theater");
				}
				break;
			case Popups.WatchAdGetCoinsPurchase:
				if (Common.CHANNEL_TEST)//通道测试
				{
					RewardCoins();
				}
				else
				{
					ShowAd("movie_theater");
				}
				break;
			case Popups.PrivacyPolicy:
				Close();
				break;
			case Popups.MatchingMachine:
			// The matching machine and any unlisted type simply destroy the popup.
			default:
				Destroy(gameObject);
				break;
		}
	}

	public void SetAnimalBaby(AnimalBabyBehaviour _egg)
	{
		abb = _egg;
		speedUp.Init(abb.timer, abb.doubleSkipTime);
		ActiveDiscountIcon();
		// The ad-skip popup gets the number of double skips left; any other egg popup sets up its
		// purchase buttons.
		if (popupType == Popups.AdSkipEggHatching)
		{
			InitSuper(abb.doubleSkipTime);
		}
		else
		{
			InitPurchaseHatching();
		}
	}

	public void Close()
	{
		// Closing always hides the banner and plays the click, including when called after a
		// reward.
		BannerLogic.ShowBanner(Common.AdsPosition.Top, false, false);
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		if (World.instance != null && !multiPopUp)
		{
			World.instance.ActivateNoDecorateGroup();
			World.instance.popupActive = false;
		}
		if (World.instance != null)
		{
			World.instance.ActivateNoDecorateGroup();
		}
		switch (popupType)
		{
			// Bonus coins are paid here, on close, and the first bonus is marked as taken.
			case Popups.BonusCoins:
				if (World.instance != null)
				{
					World.coinsBar.AddCoins(bonusCoinsReward, World.instance.gameCamera.ScreenToWorldPoint(transform.position));
					if (SavedData.GetInt("FirstBonusCoins") == 0)
					{
						SavedData.SetInt("FirstBonusCoins", 1);
					}
				}
				break;
			case Popups.WatchAdGetCoins:
				if (postcardGame != null)
				{
					postcardGame.CloseWatchAddPopUp();
					// The postcard game hides this popup itself; returning skips the destroy
					// below.
					return;
				}
				break;
			case Popups.Shop:
				World.instance.ShopClose();
				break;
			case Popups.Store:
				Store.instance.StoreClose();
				break;
			case Popups.Games:
				World.instance.GamesClose();
				break;
			case Popups.PrivacyPolicy:
				transform.gameObject.SetActive(false);
				break;
			case Popups.PopupStore:
				transform.gameObject.SetActive(false);
				break;
			case Popups.WatchAdGetCoinsPurchase:
				if (postcardGame != null)
				{
					postcardGame.CloseWatchAddPopUp();
					return;
				}else if (P001Controller.instance != null)
				{
					P001Controller.instance.HideWatchAdGetCoinsPopup();
					return;
				}

				break;
		}
		// Shop, Games, privacy, store and postcard popups are kept for reuse; every other popup is
		// destroyed.
		if (popupType != Popups.Shop && popupType != Popups.Games && popupType != Popups.PrivacyPolicy && postcardGame == null && popupType != Popups.Store && popupType != Popups.PopupStore)
		{
			Destroy(gameObject);
		}
	}

	public void InitPurchaseHatching()
	{
		// Once the unlimited hatch is owned, the price buttons (children 1, 2, 3 and 10) are
		// hidden and child 4 is shown instead.
		if (Common.IsPurchasedIapId(StoreTemplate.Tem(new string[] { "Hatch" }).IapId))
		{
			transform.gameObject.transform.GetChild(1).gameObject.SetActive(false);
			transform.gameObject.transform.GetChild(2).gameObject.SetActive(false);
			transform.gameObject.transform.GetChild(3).gameObject.SetActive(false);
			transform.gameObject.transform.GetChild(10).gameObject.SetActive(false);
			transform.gameObject.transform.GetChild(4).gameObject.SetActive(true);
		}
		else
		{
			// Otherwise one price tag under child 2 is shown by egg id: ids 1 to 11 show child 0,
			// other ids below 15 show child 1, and 15 and up show child 2. These bands match the
			// 1, 2 and 3 CNY pay events in GetOneEggHatch.
			if (abb.animalData.id < 12 && abb.animalData.id > 0)
			{
				transform.gameObject.transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				if ((abb.animalData.id < 15))
				{
					transform.gameObject.transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
				}
				else
				{
					transform.gameObject.transform.GetChild(2).GetChild(2).gameObject.SetActive(true);
				}
			}
		}
	}

	public void InitPurchaseRevive()
	{
		// An owned unlimited revive swaps children 0, 2 and 3 of the first child for child 4.
		if (Common.IsPurchasedIapId(StoreTemplate.Tem(new string[] { "Revive" }).IapId))
		{
			transform.gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			transform.gameObject.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
			transform.gameObject.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
			transform.gameObject.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
		}
		else
		{
			transform.gameObject.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
		}
	}

	public void GetOneEggHatch()
	{
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		// iap events carry a status (0 before the purchase, 1 on success, 2 on failure), a product
		// code and a source. A single egg's code is its id plus 5, so egg 3 sends 8.
		TORVILOR.MagicTavernHelper.Track("iap", new object[]
		{
			0,
			"",
			abb.animalData.id + 5,
			2
		});
		// Stored so the purchase failure events can report this product and source.
		CalneNor.CalneNor.instance.SetIapData(abb.animalData.id + 5, 2);
		// Each egg has its own product, looked up by "Egg" plus its id.
		WJUtils.InAppPurchase(-1, StoreTemplate.Tem(new string[] { "Egg" + abb.animalData.id }).IapId, delegate (int callbackTag, string callbackValue)
		{
			// Tag -1 is a completed purchase; any other tag is logged as a failure.
			switch (callbackTag)
			{
				case -1:
					if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
					{
						SoundController.instance.PlaySound(Sounds.Buy);
						// hatchFinish makes the skip cover all remaining time, so the egg is ready
						// at once.
						SkipEggHatchTimer(20, true);
						// Records this egg product as bought under its IapId.
						CalneNor.SavedData.SetInt(StoreTemplate.Tem(new string[] { "Egg" + abb.animalData.id }).IapId, 1);
						TORVILOR.MagicTavernHelper.Track("iap", new object[]
						{
							1,
							"",
							abb.animalData.id + 5,
							2
						});
						// Pay events send a price of 1 CNY for eggs 1 to 11, 2 for eggs 12 to 14
						// and 3 for eggs 15 to 17; other ids send none.
						switch (abb.animalData.id)
						{
							case 1:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第一个蛋",
									"1,CNY"
								});
								break;
							case 2:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第二个蛋",
									"1,CNY"
								});
								break;
							case 3:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第三个蛋",
									"1,CNY"
								});
								break;
							case 4:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第四个蛋",
									"1,CNY"
								});
								break;
							case 5:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第五个蛋",
									"1,CNY"
								});
								break;
							case 6:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第六个蛋",
									"1,CNY"
								});
								break;
							case 7:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第七个蛋",
									"1,CNY"
								});
								break;
							case 8:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第八个蛋",
									"1,CNY"
								});
								break;
							case 9:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第九个蛋",
									"1,CNY"
								});
								break;
							case 10:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第十个蛋",
									"1,CNY"
								});
								break;
							case 11:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第十一个蛋",
									"1,CNY"
								});
								break;
							case 12:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第十二个蛋",
									"2,CNY"
								});
								break;
							case 13:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第十三个蛋",
									"2,CNY"
								});
								break;
							case 14:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第十四个蛋",
									"2,CNY"
								});
								break;
							case 15:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第十五个蛋",
									"3,CNY"
								});
								break;
							case 16:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第十六个蛋",
									"3,CNY"
								});
								break;
							case 17:
								TORVILOR.MagicTavernHelper.Track("pay", new object[]
								{
									2,
									"秒孵化第十七个蛋",
									"3,CNY"
								});
								break;
						}
					}
					else
					{
						TORVILOR.MagicTavernHelper.Track("iap", new object[]
						{
							2,
							2,
							abb.animalData.id + 5,
							2
						});
						return;
					}
					break;
				default:
					TORVILOR.MagicTavernHelper.Track("iap", new object[]
						{
							2,
							2,
							abb.animalData.id + 5,
							2
						});
					break;
			}
		});
	}

	public void GetAllEggHatch()
	{
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		// An owner of the unlimited hatch finishes this egg without paying again.
		if (Common.IsPurchasedIapId(StoreTemplate.Tem(new string[] { "Hatch" }).IapId))
		{
			SkipEggHatchTimer(20, true);
		}
		else
		{
			TORVILOR.MagicTavernHelper.Track("iap", new object[]
			{
				0,
				"",
				2,
				2
			});
			CalneNor.CalneNor.instance.SetIapData(2, 2);
			// Written straight to PlayerPrefs, outside the SavedData prefix, so SavedData.Clear
			// keeps it.
			PlayerPrefs.SetInt("HatchIapSource", 2);
			WJUtils.InAppPurchase(-1, StoreTemplate.Tem(new string[] { "Hatch" }).IapId, delegate (int callbackTag, string callbackValue)
			{
				switch (callbackTag)
				{
					case -1:
						if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
						{
							SoundController.instance.PlaySound(Sounds.Buy);
							SkipEggHatchTimer(20, true);
							TORVILOR.MagicTavernHelper.Track("iap", new object[]
							{
								1,
								"",
								2,
								2
							});
							TORVILOR.MagicTavernHelper.Track("pay", new object[]
							{
								2,
								"无限秒孵化",
								"9,CNY"
							});
							CalneNor.SavedData.SetInt(StoreTemplate.Tem(new string[] { "Hatch" }).IapId, 1);
						}
						else
						{
							TORVILOR.MagicTavernHelper.Track("iap", new object[]
							{
								2,
								2,
								2,
								2
							});
						}
						break;
					default:
						TORVILOR.MagicTavernHelper.Track("iap", new object[]
						{
							2,
							2,
							2,
							2
						});
						break;
				}
			});
		}
	}

	public void GetMaxCoin()
	{
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		TORVILOR.MagicTavernHelper.Track("iap", new object[]
		{
			0,
			"",
			3,
			3
		});
		CalneNor.CalneNor.instance.SetIapData(3, 3);
		PlayerPrefs.SetInt("GoldIapSource", 2);

		WJUtils.InAppPurchase(-1, StoreTemplate.Tem(new string[] { "Gold" }).IapId, delegate (int callbackTag, string callbackValue)
		{
			switch (callbackTag)
			{
				case -1:
					if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
					{
						SoundController.instance.PlaySound(Sounds.Buy);
						TORVILOR.MagicTavernHelper.Track("iap", new object[]
						{
							1,
							"",
							3,
							3
						});

						TORVILOR.MagicTavernHelper.Track("pay", new object[]
						{
							3,
							"无限金币",
							"6,CNY"
						});

						// Coins arrive half a second later through RewardCoins(true), which then
						// closes the popup.
						StartCoroutine(DelayedCoinReward(true));
						CalneNor.SavedData.SetInt(StoreTemplate.Tem(new string[] { "Gold" }).IapId, 1);
					}
					else
					{
						TORVILOR.MagicTavernHelper.Track("iap", new object[]
						{
							2,
							2,
							3,
							3
						});
					}
					break;
				default:
					TORVILOR.MagicTavernHelper.Track("iap", new object[]
					{
						2,
						2,
						3,
						3
					});
					break;
			}
		});
	}

	public void GetReviveForever()
	{
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		// With the revive owned, the run resumes in whichever minigame is running, checked in the
		// order jumper, football, basketball.
		if (Common.IsPurchasedIapId(StoreTemplate.Tem(new string[] { "Revive" }).IapId))
		{
			if (JumperControllerV2.instance != null)
			{
				JumperControllerV2.instance.PartialRestart();
			}
			else if (FootballController.instance != null)
			{
				FootballController.instance.OnAdFinished(true);
			}
			else if (BasketballGameController.instance != null)
			{
				BasketballGameController.instance.PartialRestart();
			}
		}
		else
		{
			TORVILOR.MagicTavernHelper.Track("iap", new object[]
			{
				0,
				"",
				4,
				4
			});
			CalneNor.CalneNor.instance.SetIapData(4, 4);
			PlayerPrefs.SetInt("ReviveIapSource", 2);
			WJUtils.InAppPurchase(-1, StoreTemplate.Tem(new string[] { "Revive" }).IapId, delegate (int callbackTag, string callbackValue)
			{
				switch (callbackTag)
				{
					case -1:
						if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
						{
							// Same revive order as the owned case above.
							SoundController.instance.PlaySound(Sounds.Buy);
							//复活
							if (JumperControllerV2.instance != null)
							{
								JumperControllerV2.instance.PartialRestart();
							}
							else if (FootballController.instance != null)
							{
								FootballController.instance.OnAdFinished(true);
							}
							else if (BasketballGameController.instance != null)
							{
								BasketballGameController.instance.PartialRestart();
							}
							TORVILOR.MagicTavernHelper.Track("iap", new object[]
							{
								1,
								"",
								4,
								4
							});
							TORVILOR.MagicTavernHelper.Track("pay", new object[]
							{
								4,
								"无限复活",
								"3,CNY"
							});
							// Recording ownership lets later revives skip the purchase.
							CalneNor.SavedData.SetInt(StoreTemplate.Tem(new string[] { "Revive" }).IapId, 1);
						}
						else
						{
							TORVILOR.MagicTavernHelper.Track("iap", new object[]
							{
								2,
								2,
								4,
								4
							});
						}
						break;
					default:
						TORVILOR.MagicTavernHelper.Track("iap", new object[]
						{
							2,
							2,
							4,
							4
						});
						break;
				}
			});
		}
	}
}
