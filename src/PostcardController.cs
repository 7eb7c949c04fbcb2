using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using CalneNor;
using TORVILOR;

public class PostcardController : MonoBehaviour
{
    public Image inputBlock;
    public Canvas canvas;
    public GameObject prefabCoin;
    public Camera mainCam;

    public PopupController watchAdGetCoinsPopup;
    public PopupController watchAdGetCoinsPopupPurchase;
    public CoinsBar coinsBar;
    public GameObject hatSelectObj;
    public GameObject gamePlayObj;
    public static PostcardController instance;
    public Camera gameCam;
    public Camera drawCam;

    public RenderTexture postcardRT;

    public GameObject goStickers;
    public GameObject goSendTo;

    public GameObject btnSend;
    public GameObject btnDone;

    public PostcardSticker[] stickerButtons;
    public Sprite[] stickerSprites;
    public bool[] stickerLocks;

    public GameObject prefabSticker;

    public GameObject prefabStickerStamp;

    public Transform stickers;

    public PostcardSave save;

    public ScrollRect scrollRect;
    public RectTransform rectScroll;

    public LerpScale scrollviewLerpScale;

    public SpriteRenderer spriteRecipient;

    public bool goBack;

    public Image imgFade;
    public Image imgFade2;

    public GameObject homeButton;
    public GameObject backButton;

    public UnityEngine.UI.Button[] btnsPets;

    public int adStickerIndex;

    private bool watchingAd;
    private bool showingAd;

    public float scrollVelocity = 1000f;

    private float fade = 1f;

    private float stickersPos;
    private float stickersTargetPos;
    private float stickersVelocity;
    public float stickersSmoothTime = 0.2f;

    public int decorationSortingOrder = 3;

    public Hats[] hatList;

    public SpriteRenderer displayHat;

    public List<PostcardStamp> activeStickers;
    public GameObject stickersHolder;
    public PostcardGameState postcardGameState;
    private Hats activeHat;
    private int backType = 1;

    private void Awake()
    {
        instance = this;
        activeStickers = new List<PostcardStamp>();
        inputBlock.raycastTarget = false;
        MonoSingleton<MTUtils>.Instance.StartMiniGame("PetHat");
        MagicTavernHelper.Track("gameStart", "PetHat");
    }

    public void InitHats()
    {
        foreach (Hats hat in hatList)
        {
            if (hat.priceCoins > 0)
            {
                hat.price.text = hat.priceCoins.ToString();
                if (hat.priceCoins <= coinsBar.value)
                {
                    hat.lerpScale.StartCustomLerp(LerpState.Lerp, 2.5f, 0, 0.1f, 1);
                }
            }
            if (hat.adLocked)
            {
                if (WJUtils.IsGetFreeUnlocked("Postcard" + hat.type))
                {
                    hat.adLocked = false;
                    hat.buyButton.gameObject.SetActive(false);
                }
            }
        }
    }
    public void HatSelectionStart()
    {
        Clear();
        coinsBar.value = SavedData.GetInt("Coins", 0);
        coinsBar.text.text = coinsBar.value.ToString();
        InitHats();
        postcardGameState = PostcardGameState.HatSelection;
        hatSelectObj.SetActive(true);
        gamePlayObj.SetActive(false);
        displayHat.gameObject.SetActive(false);
        coinsBar.gameObject.SetActive(true);
        backButton.SetActive(false);
        DisableScroll();
    }

    public void GameplayStart()
    {
        hatSelectObj.SetActive(false);
        gamePlayObj.SetActive(true);
        displayHat.gameObject.SetActive(true);
        coinsBar.gameObject.SetActive(false);
        backButton.SetActive(true);
        DisableScroll();
    }
    private void HandleOnAdFinished(bool _adFinished)
    {
        if (_adFinished)
            ActivateAdLockedHat();
    }
    private void ActivateAdLockedHat()
    {
        displayHat.sprite = activeHat.sprite;
        var polyCol = displayHat.gameObject.GetComponent<PolygonCollider2D>();
        if (polyCol != null)
            Destroy(polyCol);
        displayHat.gameObject.AddComponent<PolygonCollider2D>();
        GameplayStart();
    }
    public void SelectHat(int _type)
    {
        foreach (Hats hat in hatList)
        {
            if ((int)hat.type == _type)
            {
                if (hat.adLocked)
                {
                    SoundController.instance.PlaySound(Sounds.ButtonClick);
                    if (Common.CHANNEL_TEST)
                    {
                        activeHat = hat;
                        ActivateAdLockedHat();
                        WJUtils.SetGetFreeUnlocked("Postcard" + hat.type, true);
                        return;
                    }
#if UNITY_IOS || UNITY_ANDROID
                    CalneNor.CalneNor.instance.getFreeType = CalneNor.GetFreeType.PetHat;
                    if (Common.IsGetFreeRewardVideoReady())
                    {
                        watchingAd = true;
                        activeHat = hat;
                        WJUtils.PlayGetFreeRewardVideo("Postcard" + hat.type);
                    }
                    else
                    {
                        GlobalMessage.Show();
                    }
#endif
                }
                else
                {
                    if (hat.priceCoins > coinsBar.value)
                    {
                        SoundController.instance.PlaySound(Sounds.NotEnough);
                        coinsBar.CoinsNotEnough();
                        OpenWatchAdGetCoinsPopUp();
                        return;
                    }
                    if (hat.priceCoins != 0)
                    {
                        coinsBar.RemoveCoins(hat.priceCoins);
                        SoundController.instance.PlaySound(Sounds.Buy);
                    }
                    SoundController.instance.PlaySound(Sounds.ButtonClick);
                    displayHat.sprite = hat.sprite;
                    var polyCol = displayHat.gameObject.GetComponent<PolygonCollider2D>();
                    if (polyCol != null)
                        Destroy(polyCol);
                    displayHat.gameObject.AddComponent<PolygonCollider2D>();
                    GameplayStart();
                }
                break;
            }
        }
    }

    public void OpenWatchAdGetCoinsPopUp()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        if (Common.IsPurchasedIapId(StoreTemplate.Tem("Gold").IapId)) return;
        if (DeerCSUtils.IsOpenABTest)
        {
            if (DeerCSUtils.IsDType || DeerCSUtils.IsEType)
            {
                if (watchAdGetCoinsPopupPurchase != null)
                {
                    watchAdGetCoinsPopupPurchase.gameObject.SetActive(true);
                    inputBlock.raycastTarget = true;
                }
            }
            else
            {
                if (watchAdGetCoinsPopup != null)
                {
                    watchAdGetCoinsPopup.gameObject.SetActive(true);
                    inputBlock.raycastTarget = true;
                }
            }
        }
        else {
            if (watchAdGetCoinsPopup != null)
            {
                watchAdGetCoinsPopup.gameObject.SetActive(true);
                inputBlock.raycastTarget = true;
            }
        }
    }

    public void CloseWatchAddPopUp()
    {
        if (watchAdGetCoinsPopup != null)
        {
            watchAdGetCoinsPopup.gameObject.SetActive(false);
            watchAdGetCoinsPopup.ResetScale();
            inputBlock.raycastTarget = false;
        }
        if (watchAdGetCoinsPopupPurchase != null)
        {
            watchAdGetCoinsPopupPurchase.gameObject.SetActive(false);
            watchAdGetCoinsPopupPurchase.ResetScale();
            inputBlock.raycastTarget = false;
        }
    }

    public void Back()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);

        goBack = true;
        backType = 1;
    }

    public void TryActivateScroll()
    {
        foreach (PostcardStamp stamp in activeStickers)
        {
            if (stamp.touch != null)
                return;
        }
        EnableScroll();
    }

    bool CanSend()
    {
        bool _canSend = true;
        foreach (PostcardSticker sticker in stickerButtons)
        {
            if (sticker.touch != null) {
                _canSend = false;
                print("_sticker " + sticker.name + " has touch _canSend = false");
                break;
            }
        }

        if (!_canSend)
            return _canSend;

        foreach (PostcardStamp stamp in activeStickers)
        {
            if (stamp.touch != null) {
                print("_stamp " + stamp.name + " has touch _canSend = false");
                _canSend = false;
                break;
            }
        }
        return _canSend;
    }

    public void Send()
    {
        if (!CanSend())
            return;

        SoundController.instance.PlaySound(Sounds.ButtonClick);

        backButton.SetActive(false);
        homeButton.SetActive(false);

        goSendTo.SetActive(true);
        goStickers.SetActive(false);
        btnSend.SetActive(false);

        scrollRect.gameObject.SetActive(false);
    }

    public void Done()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);

        save.shouldRender = true;
        goBack = true;
        backType = 2;
    }

    public void SendTo(string _id, int index)
    {
        World.recipientAnimal = index + 1;
        save.SetAnimalID(_id);
        goSendTo.SetActive(false);
        Done();
    }

    public void DisableScroll()
    {
        scrollRect.StopMovement();
        scrollRect.enabled = false;
    }
    public void EnableScroll()
    {
        scrollRect.enabled = true;
    }

    public void SortStamps(PostcardStamp _stamp)
    {
        activeStickers.Remove(_stamp);
        activeStickers.Add(_stamp);
        _stamp.transform.SetAsLastSibling();
        int index = 1;
        float startZ = 0.0f;
        float offset = .01f;
        Vector3 pos = Vector3.zero;
        foreach (PostcardStamp stamp in activeStickers)
        {
            pos = stamp.transform.position;
            pos.z = startZ - (index * offset);
            stamp.forceZ = pos.z;
            stamp.transform.position = pos;
            index++;
        }
    }

    public void CreateStamp(int index, Vector3 _pos)
    {
        Vector3 stampPos = gameCam.ScreenToWorldPoint(_pos);
        stampPos.z = -6;
        var stampObject = Instantiate(prefabStickerStamp, stampPos, Quaternion.identity, stickersHolder.transform);
        var stamp = stampObject.GetComponent<PostcardStamp>();
        stampObject.GetComponent<SpriteRenderer>().sprite = stickerSprites[index];
        stampObject.GetComponent<SpriteRenderer>().sortingOrder = decorationSortingOrder;
        stampObject.AddComponent<PolygonCollider2D>();
        stamp.myCollider = stampObject.GetComponent<PolygonCollider2D>();
        activeStickers.Add(stamp);
        SortStamps(stamp);
        DisableScroll();

        EnableScroll();

        SoundController.instance.PlaySound(Sounds.ButtonClick);
    }

    public void CreateStamp(int index, DorvaraTouch _touch)
    {
        Vector3 stampPos = gameCam.ScreenToWorldPoint(_touch.screenPos);
        stampPos.z = -6;
        var stampObject = Instantiate(prefabStickerStamp, stampPos, Quaternion.identity, stickersHolder.transform);
        var stamp = stampObject.GetComponent<PostcardStamp>();
        stampObject.GetComponent<SpriteRenderer>().sprite = stickerSprites[index];
        stampObject.GetComponent<SpriteRenderer>().sortingOrder = decorationSortingOrder;
        stampObject.AddComponent<PolygonCollider2D>();
        stamp.myCollider = stampObject.GetComponent<PolygonCollider2D>();
        activeStickers.Add(stamp);
        stamp.OnTouch(_touch);
        DisableScroll();

        SoundController.instance.PlaySound(Sounds.ButtonClick);
    }

    public void DrawHat()
    {
        drawCam.Render();
    }

    public void StickerUnlock(int index)
    {
        if (!stickerLocks[index])
            return;

        if (Common.CHANNEL_TEST)
        {
            stickerLocks[index] = false;
            stickerButtons[index].adLock.SetActive(false);
            WJUtils.SetGetFreeUnlocked("StickerLocks" + index, true);
            return;
        }
#if UNITY_IOS || UNITY_ANDROID
        CalneNor.CalneNor.instance.getFreeType = CalneNor.GetFreeType.PetHat;
        if (Common.IsGetFreeRewardVideoReady())
        {
            adStickerIndex = index;
            watchingAd = true;
            WJUtils.PlayGetFreeRewardVideo("StickerLocks" + adStickerIndex);
        }
        else
        {
            GlobalMessage.Show();
        }
#endif
    }

    public void Clear()
    {
        RenderTexture.active = postcardRT;
        GL.Clear(true, true, Color.clear);
        RenderTexture.active = null;

        activeStickers = new List<PostcardStamp>();
        foreach (Transform child in stickersHolder.transform)
        {
            Destroy(child.gameObject);
        }
    }

    private void Start()
    {
        BannerLogic.ShowBanner(Common.AdsPosition.Top, false);

        RenderTexture.active = postcardRT;
        GL.Clear(true, true, Color.clear);
        RenderTexture.active = null;

        int childCount = stickerSprites.Length;

        stickerButtons = new PostcardSticker[childCount];

        for (int i = 0; i < childCount; i++)
        {
            var stickerObject = Instantiate(prefabSticker, stickers);
            PostcardSticker _sticker = stickerObject.GetComponent<PostcardSticker>();
            _sticker.index = i;
            _sticker.img.sprite = stickerSprites[i];
            _sticker.img.SetNativeSize();
            if (_sticker.img.rectTransform.sizeDelta.y > 192)
            {
                float ratio = (_sticker.img.rectTransform.sizeDelta.x / _sticker.img.rectTransform.sizeDelta.y);
                _sticker.img.rectTransform.sizeDelta = new Vector3((192 * ratio), 192);
            }
            stickerButtons[i] = _sticker;

            if (WJUtils.IsGetFreeUnlocked("StickerLocks" + i))
                stickerLocks[i] = false;
            _sticker.adLock.SetActive(stickerLocks[i]);
        }

        childCount = btnsPets.Length;

        HatSelectionStart();
    }

    public void BackButtonClick()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        HatSelectionStart();
    }

    private bool FadeOut()
    {
        if (GlobalMessage.IsActive()) GlobalMessage.Hide();
        fade += Time.deltaTime;
        imgFade.color = imgFade2.color = new Color(0, 0, 0, fade);
        if (fade >= 1)
            return true;
        return false;
    }

    private void Update()
    {
        stickersPos = Mathf.SmoothDamp(stickersPos, stickersTargetPos, ref stickersVelocity, stickersSmoothTime);
        rectScroll.anchoredPosition = Vector3.left * stickersPos;

        if (watchingAd)
        {
            if (activeHat != null && CalneNor.CalneNor.instance.currentGetFreeKey == "Postcard" + activeHat.type)
            {
                ActivateAdLockedHat();
                watchingAd = false;
                CalneNor.CalneNor.instance.currentGetFreeKey = "";
            }
            else if(CalneNor.CalneNor.instance.currentGetFreeKey == "StickerLocks" + adStickerIndex)
            {
                stickerLocks[adStickerIndex] = false;
                stickerButtons[adStickerIndex].adLock.SetActive(false);
                CalneNor.CalneNor.instance.currentGetFreeKey = "";
                watchingAd = false;
            }
            else if (CalneNor.CalneNor.instance.currentGetFreeKey == "GetFreeFailed")
            {
                watchingAd = false;
                CalneNor.CalneNor.instance.currentGetFreeKey = "";
            }
        }
        if (goBack)
        {
            if (FadeOut())
            {
                Common.ShowChartBoostOutGame();
                MonoSingleton<MTUtils>.Instance.EndMiniGame("PetHat");
                MagicTavernHelper.Track("gameEnd", "PetHat", MonoSingleton<MTUtils>.Instance.playminigametime, backType);
                SceneManager.LoadScene(1);
            }
            return;
        }

        if (fade > 0)
        {
            fade -= Time.deltaTime * 2;
        }

        imgFade.color = imgFade2.color = new Color(0, 0, 0, fade);

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu))
        {
            goBack = true;
        }
    }
}
