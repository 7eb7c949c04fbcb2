/*
 * Runs the launch scene. On awake it turns off multi-touch, starts the SDK, analytics and ad
 * setup, plays the title sound and starts the InitPress coroutine. InitPress steps the Canvas's
 * LaunchSceneScript progress bar through fixed values with waits, then pads the time so the splash
 * lasts at least SPLASH_WAIT_TIME seconds. LoadFirstScene then strips this object's audio
 * components and loads the Game scene. OnApplicationPause records when the app went to the
 * background and sets mIsPlayed on resume after more than 180 seconds away.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

/*!
 * @brief		application
 */
public class ApplicationScene : WJApplication
{
	/*!< first scene */
	private const string FIRST_SCENE_NAME = "Game";
	
	/*!< spllash wait time */
	private const float SPLASH_WAIT_TIME = 3.0f;

    // 時間経過でプレイ制限したいため7/24
    private bool mIsPlayed = false;

    // アプリアンロードのタイミングを知る用に 7/24
    private DateTime mEnterBackgroundTime = DateTime.Now;
    #region monobehaviour

    protected override void SuperOnAwake()
	{
		base.SuperOnAwake();
		
		Input.multiTouchEnabled = false;
		
		this.Initialize();
		
		WJSound2D.PlayEffect("titlesound");
		

		MonoSingleton<MTUtils>.Instance.StartGame("Smolsies");

		TORVILOR.RenveVanHelper.Track("gameStart",new object[]{"Smolsies"});

		
		// InitPress is started by its name as a string, so renaming that method without updating
		// this string would keep the splash from ever advancing.
		StartCoroutine("InitPress");
	}
	
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            mEnterBackgroundTime = DateTime.Now;
            mIsPlayed = false;
        }
        else
        {
            // Example: a 200-second pause gives TotalSeconds 200 > 180, so mIsPlayed becomes true;
            // a pause of exactly 180 seconds does not.
            if ((DateTime.Now - mEnterBackgroundTime).TotalSeconds > 180)
            {
                mIsPlayed = true;
            }
        }
    }

    public void OnApplicationFocus(bool focus)
    {

    }

		
	#endregion

	private void		Initialize()
	{
		WJUtils.s_removeAdsByPurchaseAnything = false;
		WJUtils.Start(CommonTemplate.Tem(new object[]{ WJUtils.GetChannelName()}).PACKAGE_NAME, "YOUR_APP_KEY");
		
		WJUtils.SetTorvilorNativeAndroidVersion(2);
		DeerCSUtils.GetCurrentABType();

		TORVILOR.RenveVanHelper.Init("YOUR_APP_ID", "YOUR_APP_SECRET");
		CalneNor.AdServices.Init();

		// Removes an object named FPS Counter only if the scene contains one.
		GameObject tappyFps = GameObject.Find("FPS Counter");
        if (tappyFps) {
            GameObject.DestroyImmediate(tappyFps);
        }
		WJUtils.CallAction_Void((int)NativeAction.NETWORKINFO, "");
	}


	private IEnumerator		InitPress()
	{
		float startTime = Time.time;
		LaunchSceneScript script = GameObject.Find("Canvas").GetComponent<LaunchSceneScript>();

		script.ProgressTo (0.01f);
		yield return new WaitForSeconds (0.1f);

		script.ProgressTo (0.1f);
		yield return new WaitForSeconds (0.2f);

		script.ProgressTo (0.2f);
		yield return new WaitForSeconds (0.75f);

		script.ProgressTo (0.75f);
		yield return new WaitForSeconds (1.0f);

		script.ProgressTo (0.9f);
		yield return new WaitForSeconds (0.5f);

		script.ProgressTo (1.0f);


		
		// The progress waits add up to 2.55 seconds (0.1+0.2+0.75+1.0+0.5), so about 0.45 seconds
		// more are waited to reach 3; if slow frames already pushed elapsed time past 3, no extra
		// wait happens.
		float remainingWaitTime = SPLASH_WAIT_TIME - (Time.time - startTime);
		if( remainingWaitTime > 0 )
		{
			yield return new WaitForSeconds(remainingWaitTime);
		}

        LoadFirstScene();

	}
	
	private void		LoadFirstScene()
	{
		// Only these three components are destroyed before the scene switch; the GameObject itself
		// is left in place.
		GameObject.Destroy(this.gameObject.GetComponent<WJSound2D>());
		GameObject.Destroy(this.gameObject.GetComponent<AudioSource>());
		GameObject.Destroy(this.gameObject.GetComponent<AudioListener>());
		
		SceneManager.LoadScene(FIRST_SCENE_NAME);
	}
}
