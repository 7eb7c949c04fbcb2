/*
 * Drives the coloring mini-game. Start builds the palette and wires each picture button to open
 * its picture, or, if locked, to unlock it by reward video (directly on the test channel). Drawing
 * spawns short-lived circle and rectangle sprites at the pointer, while SetupCamera points
 * drawCamera at the pressed ColoringPart and targets its render texture; the bucket and Clear
 * instead wipe that texture to one color. Update counts play time, polls the shared get-free key
 * to finish a pending unlock and handles input; once goBack is set it fades to black and loads
 * scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
[System.Serializable]
public class ColoringController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; ColoringPalette and ColoringSave reach the controller
    /// only through this field.
    /// </summary>
    public static ColoringController instance;
    /// <summary>
    /// Cancels out of the movement distance in DrawUpdate but scales the brush, so brushSize =
    /// drawSize / 128.
    /// </summary>
    float drawTextureSize = 128;
    public Camera gameCamera, drawCamera, saveCamera;
    public GameObject prefabDrawRect;
    public GameObject prefabDrawCircle;
    public float drawSize;
    Vector2 lastDrawPos;
    bool wasDrawing;
    public GameObject uiGame;
    public GameObject uiSelection;
    public UnityEngine.UI.Button[] pictureButtons;
    /// <summary>
    /// Indexed like pictureButtons; a true entry sends a click to PictureUnlock instead of
    /// OpenPicture.
    /// </summary>
    public bool[] pictureLocks;

    public Color drawColor;
    public Color[] colorsList;
    public float[] pictureCamSizes;
    public Transform drawCanvas;
    public int[] pictureGifts;
    public ColoringSave save;
    public Transform colors;
    public GameObject prefabColor;
    public GameObject goBrush, goBucket, goEraser;
    public UnityEngine.UI.Button btnBrush, btnBucket, btnEraser;

    public GameObject brushMark, bucketMark, eraserMark;
    public bool isBucket, isEraser;
    public Transform paletteMark;
    public bool goBack;
    public Image imgFade;
    /// <summary>
    /// Alpha of the black imgFade overlay; starting at 1, it fades in at 2 per second, and FadeOut
    /// raises it again at 1 per second.
    /// </summary>
    float fade = 1.0f;

    public GameObject[] pictures;
    public GameObject[] pictureCanvases;
    public int pictureIndex;
    /// <summary>
    /// True only until Start's first Brush call, so selecting the default tool plays no click.
    /// </summary>
    bool skipSound = true;

    public GameObject btnSave;
    /// <summary>
    /// Picture waiting on a reward video; Update matches the shared get-free key against this
    /// index.
    /// </summary>
    public int adPictureIndex;
    bool watchingAd;
    bool showingAd;
	public float coinRewardInterval = 30;
	public int coinRewardAmmount = 1;
	public int maxReward = 10;
	/// <summary>
	/// Sent with the gameEnd event: Back sets 1 and BackSelection sets 2, while Escape or Menu
	/// leaves the last value unchanged.
	/// </summary>
	int backType = 1;
    private void Awake()
    {
        instance = this;

        showingAd = false;
        isGamePlay = false;
        MonoSingleton<MTUtils>.Instance.StartMiniGame("Coloring");
        TORVILOR.RenveVanHelper.Track("gameStart",new object[]{"Coloring"});
    }

    public void BackSelection()
    {
        // Reward is whole intervals of play time, capped: 95 s with interval 30 gives 3, times
        // coinRewardAmmount 1 = 3 coins; 400 s gives 13, capped to 10.
        int reward = (int)(gameTimer / coinRewardInterval);
        if (reward > maxReward)
        {
            reward = maxReward;
        }
        Debug.Log("Coins rewarded "+ reward * coinRewardAmmount);
        // Nothing is stored when the reward comes to zero.
        if (reward * coinRewardAmmount > 0)
        {
            CalneNor.SavedData.SetInt("CoinsFromPainting", reward * coinRewardAmmount);
        }

        SoundController.instance.PlaySound(Sounds.ButtonClick);
        // shouldRender makes ColoringSave write the picture on its next OnPostRender, while goBack
        // starts the fade-out in Update.
        save.shouldRender = true;
        World.newPainting = pictureIndex;
        goBack = true;
        backType = 2;
    }

    private void PictureUnlock(int index)
    {
        // On the test channel the picture unlocks at once and is persisted under the same
        // PictureLocks key the reward path uses, and the button's third child is hidden as in
        // Start.
        if (Common.CHANNEL_TEST)
        {
            WJUtils.SetGetFreeUnlocked("PictureLocks"+index, true);
            pictureLocks[index] = false;
            pictureButtons[index].transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            CalneNor.CalneNor.instance.getFreeType = CalneNor.GetFreeType.UnlockPicture;
            if (Common.IsGetFreeRewardVideoReady())
            {
                adPictureIndex = index;
                watchingAd = true;
                // The unlock finishes later in Update, which waits for the shared key to equal
                // this picture's key or the failure value.
                WJUtils.PlayGetFreeRewardVideo("PictureLocks" + adPictureIndex, true);
                
            }
            else
            {
                GlobalMessage.Show();
            }
        }
    }

    void Start()
    {
		BannerLogic.ShowBanner(Common.AdsPosition.Top);
        Brush();
        skipSound = false;

        int lenght = colorsList.Length;
        for (int i = 0; i < lenght; i++)
        {
            ColoringPalette palette = Instantiate(prefabColor, colors).GetComponent<ColoringPalette>();
            palette.color = colorsList[i];
            palette.index = i;
        }


        lenght = pictureButtons.Length;
        for (int i = 0; i < lenght; i++)
        {
            // Copies the loop variable so each click handler keeps its own picture index rather
            // than the final value of i.
            int index = i;

            // Pictures unlocked earlier are marked open and the button's third child is hidden.
            if (WJUtils.IsGetFreeUnlocked("PictureLocks" + index))
            {
                pictureLocks[index] = false;
                pictureButtons[index].transform.GetChild(2).gameObject.SetActive(false);
            }

            pictureButtons[i].onClick.AddListener(() =>
                {
                    SoundController.instance.PlaySound(Sounds.ButtonClick);
                    if (pictureLocks[index])
                    {
                        PictureUnlock(index);
                    }
                    else
                    {
                        OpenPicture(index);
                    }
                });
        }
    }

    void OpenPicture(int index)
    {
        WJUtils.HideAds();
        pictureIndex = index;

        uiGame.SetActive(true);
        uiSelection.SetActive(false);

        pictures[pictureIndex].SetActive(true);

        // IsDrawing tests the pointer against this collider to start or stop the drawing loop
        // sound.
        drawAreaCollider = pictures[pictureIndex].GetComponent<PictureDrawArea>().drawAreaCollider;

        // CameraSetup reads drawCanvas and the image size, so these assignments must come before
        // it.
        save.drawCanvas = pictureCanvases[pictureIndex].transform;
        Texture2D tex = save.drawCanvas.GetComponent<ColoringPart>().texture;
        save.imageWidth = tex.width;
        save.imageHeight = tex.height;
        save.CameraSetup();

        btnSave.SetActive(false);

        gameCamera.orthographicSize = pictureCamSizes[index];
        // Enables DrawUpdate and the play timer that the coin reward is based on.
        isGamePlay = true;
    }

    
    /// <summary>
    /// Same save request as BackSelection but with no coin reward; it leaves through Back, so
    /// backType is 1.
    /// </summary>
    public void Done()
    {
        save.shouldRender = true;
        World.newPainting = pictureIndex;
        Back();
    }

    /// <summary>
    /// Each tool method shows only its own tool object and disables only its own button, which
    /// marks the active tool.
    /// </summary>
    public void Bucket()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);

        isBucket = true;
        isEraser = false;
        goBrush.SetActive(false);
        goBucket.SetActive(true);
        goEraser.SetActive(false);
        btnBucket.interactable = false;
        btnBrush.interactable = true;
        btnEraser.interactable = true;
    }

    public void Brush()
    {
        if (!skipSound)
        {
            SoundController.instance.PlaySound(Sounds.ButtonClick);
        }
        isBucket = false;
        isEraser = false;

        goBrush.SetActive(true);
        goBucket.SetActive(false);
        goEraser.SetActive(false);
        btnBucket.interactable = true;
        btnBrush.interactable = false;
        btnEraser.interactable = true;
        // Chooses the loop that PlayColoringSound starts next.
        currentSound = Sounds.DrawLoop;
    }

    public void Eraser()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);

        btnBucket.interactable = true;
        btnBrush.interactable = true;
        btnEraser.interactable = false;
        isEraser = true;
        isBucket = false;
        goBrush.SetActive(false);
        goBucket.SetActive(false);
        goEraser.SetActive(true);
        currentSound = Sounds.EraseLoop;
    }

    public void Back()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);

        goBack = true;
        backType = 1;
    }

    public void Clear()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);

        // Clears every part under the current picture's third child to white, the same color the
        // eraser paints, by retargeting drawCamera at each part's render texture in turn.
        Transform panel = pictures[pictureIndex].transform.GetChild(2);
        int lenght = panel.childCount;
        for (int i = 0; i < lenght; i++)
        {
            SetupCamera(panel.GetChild(i).GetComponent<ColoringPart>());
            RenderTexture.active = drawCamera.targetTexture;
            GL.Clear(true, true, Color.white);
            RenderTexture.active = null;
        }
    }

    public void SetupCamera(ColoringPart cp)
    {
        
        // Sits 10 units toward negative z from the part.
        drawCamera.transform.localPosition = cp.transform.position + Vector3.back * 10;
        drawCamera.targetTexture = cp.rt;
        // Matches the part at 100 pixels per unit: a 512 px tall texture gives size 512/100/2 =
        // 2.56, half the 5.12-unit height.
        drawCamera.orthographicSize = cp.texture.height / 100F / 2F;
    }

    AudioSource coloringSounds;
    Sounds currentSound;

    void PlayColoringSound()
    {
        // Starts the loop only when none is playing; the reference stays set until
        // StopColoringSound, so repeated calls while drawing do not stack sounds.
        if (coloringSounds == null)
        {
            coloringSounds = SoundController.instance.PlayLoopSound(currentSound, false, 0, 0.1f);
        }
    }

    void StopColoringSound()
    {
        if (coloringSounds != null)
        {
            coloringSounds.Stop();
            SoundController.instance.StopLoopSound(currentSound);
            coloringSounds = null;
        }
    }

    bool isGamePlay;
    public PolygonCollider2D drawAreaCollider;

    void IsDrawing(Vector2 _pos)
    {
        Collider2D coll;
        if (raycast(_pos, out coll, drawAreaCollider))
        {
            PlayColoringSound();
        }
        else
        {
            StopColoringSound();
        }
    }

    /// <summary>
    /// True when any collider at pos is exactly _colliderToFind, which is then also returned
    /// through coll; other overlapping colliders are ignored.
    /// </summary>
    public bool raycast (Vector2 pos, out Collider2D coll, Collider2D _colliderToFind)
    {
        coll = null;
        Collider2D[] colliders = Physics2D.OverlapPointAll (pos);
        foreach (Collider2D col in colliders)
        {
            if (col == _colliderToFind)
            {
                coll = col;
                break;
            }
        }
        return coll != null;
    }

    float gameTimer;

    void DrawUpdate()
    {
        if (!isGamePlay)
        {
            return;
        }
        Vector2 mousePos = gameCamera.ScreenToWorldPoint(Input.mousePosition);
        // The drawTextureSize factors cancel, leaving world movement since the last stamp times
        // 100; moving 0.02 units gives 2, which passes the threshold of 1.
        float distance = (1F / drawTextureSize) * Vector2.Distance(mousePos, lastDrawPos) * 100f * drawTextureSize;

        Color currentColor = drawColor;

        if (isEraser)
        {
            currentColor = Color.white;
        }

        // Movements of 1 or less stamp nothing and stop the loop, so a held but still pointer is
        // silent.
        if (distance > 1)
        {
            

            if (wasDrawing == false)
            {
                lastDrawPos = mousePos;
            }
            IsDrawing(mousePos);

            float brushSize = (1F / drawTextureSize) * drawSize;
            if (coloringSounds != null)
            {
                // Faster strokes raise the pitch: a movement worth 50 gives pitch 1.5.
                coloringSounds.pitch = 1 + distance / 100;
            }

            GameObject drawObj = Instantiate(prefabDrawCircle, mousePos, Quaternion.identity);
            drawObj.transform.localScale = Vector3.one * brushSize;
            drawObj.GetComponent<SpriteRenderer>().color = currentColor;
            // Stamps exist for only 0.1 s; what lasts is what drawCamera has rendered into the
            // targeted part's texture.
            Destroy(drawObj, 0.1f);

            // A stroke's first frame gets only a circle; rectangles join stamps on later frames
            // while wasDrawing stays true.
            if (wasDrawing)
            {
                // Spawned at the previous stamp, its length scales as world distance × 100 / 128
                // and its width as brushSize, and its right axis points toward the new stamp.
                float lineDistance = (1F / drawTextureSize) * Vector2.Distance(mousePos, lastDrawPos) * 100f;
                GameObject lineObj = Instantiate(prefabDrawRect, lastDrawPos, Quaternion.identity);
                lineObj.transform.localScale = new Vector3(lineDistance, brushSize, 1);
                lineObj.transform.right = (mousePos - lastDrawPos).normalized;
                lineObj.GetComponent<SpriteRenderer>().color = currentColor;
                Destroy(lineObj, 0.1f);
                
            }

            lastDrawPos = mousePos;
            wasDrawing = true;
        }
        else
        {
            StopColoringSound();
        }
    }

    bool FadeOut()
    {
        // Any global message is hidden before the fade advances.
        if (GlobalMessage.IsActive())
        {
            GlobalMessage.Hide();
        }
        fade += Time.deltaTime;
        imgFade.color = new Color(0, 0, 0, fade);
        // At 1 per second, a fully faded-in screen (0) takes about a second to reach 1 and return
        // true.
        if (fade >= 1f)
        {
            return true;
        }
        return false;
    }
    
    void Update()
    {
        if (isGamePlay)
        {
            gameTimer += Time.deltaTime;
        }
        if (watchingAd)
        {
            // The reward flow reports through a shared key: this picture's key means success,
            // GetFreeFailed means failure, and any other value keeps waiting; the key is cleared
            // after either so it is handled once.
            if (CalneNor.CalneNor.instance.currentGetFreeKey == "PictureLocks" + adPictureIndex)
            {
                watchingAd = false;
                pictureLocks[adPictureIndex] = false;
                pictureButtons[adPictureIndex].transform.GetChild(2).gameObject.SetActive(false);
                CalneNor.CalneNor.instance.currentGetFreeKey = "";

                OpenPicture(adPictureIndex);
            }
            else if (CalneNor.CalneNor.instance.currentGetFreeKey == "GetFreeFailed")
            {
                watchingAd = false;
                CalneNor.CalneNor.instance.currentGetFreeKey = "";
            }
        }

        if (goBack)
        {
            // While leaving, Update returns early each frame, so input and drawing stop; when the
            // screen is fully black the ad, the end tracking and the load of build index 1 run.
            if (FadeOut())
            {
                Common.ShowChartBoostOutGame();
                MonoSingleton<MTUtils>.Instance.EndMiniGame("Coloring");
                TORVILOR.RenveVanHelper.Track("gameEnd",new object[]{"Coloring", MonoSingleton<MTUtils>.Instance.playminigametime, backType });
                SceneManager.LoadScene(1);
            }
            return;
        }

        if (fade > 0)
        {
            fade -= Time.deltaTime * 2;
        }

        imgFade.color = new Color(0, 0, 0, fade);

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 origin = gameCamera.ScreenToWorldPoint(Input.mousePosition);
            // Setup new position for calculations
            origin.z = gameCamera.transform.position.z;

            RaycastHit2D hit = Physics2D.GetRayIntersection(new Ray(origin, Vector3.forward));
            // The hit used comes from a zero-direction 2D raycast at the pointer, which reports a
            // collider containing that point.
            hit = Physics2D.Raycast(origin, Vector2.zero, 20);
            if (hit.collider != null)
            {
                ColoringPart cp = hit.collider.gameObject.GetComponent<ColoringPart>();
                if (cp != null)
                {

                    // Each press on a part retargets drawCamera, so later strokes render into the
                    // part last pressed even if the pointer moves onto another.
                    SetupCamera(cp);

                    if (isBucket)
                    {

                        // The bucket floods the whole part with the current color at once rather
                        // than filling a region.
                        RenderTexture.active = drawCamera.targetTexture;
                        GL.Clear(true, true, drawColor);
                        RenderTexture.active = null;
                        SoundController.instance.PlaySound(Sounds.PaintBucket);
                    }
                }
            }
        }


        // Brush and eraser draw while the button is held; releasing it, or being in bucket mode,
        // ends the stroke and the loop sound.
        if (Input.GetMouseButton(0) && !isBucket)
        {
            DrawUpdate();
        }
        else
        {
            wasDrawing = false;
            StopColoringSound();
        }

        // Leaves through the fade without a save request.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu))
        {
            goBack = true;
        }
    }
}
