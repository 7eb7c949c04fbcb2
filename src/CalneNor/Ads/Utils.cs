/*
 * Holds the fixed strings the ad layer needs on Android: the name of the object that receives
 * native callbacks, one callback method name per ad format and outcome, the production app ID
 * request name, and the Java class names of the native bridge and the Unity player. The
 * method-name groups follow the order of ElmeToEvent.eventId and of the parameters of the
 * matching Set...Events methods in InterfaceNativeBridge. A name here, an enum member and a
 * parameter therefore line up by position.
 */
using UnityEngine;

namespace CalneNor.Ads
{
	internal class Utils
	{
		/*********************************************************************
		*
		*	DATA MEMBERS  : General
		*
		********************************************************************/
		// General Constants
		internal const string ELMETO_OBJECT_NAME = "ElmeToEvents";
		
		//MesssageMethodNames
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_LOADED     			= "OnInterstitialLoadedCallback";   
		/// <summary>
		/// Interstitial names cover six outcomes, with no completed event, unlike the two video
		/// formats below.
		/// </summary>
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_OPENED     			= "OnInterstitialOpenedCallback";    
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_CLICKED    			= "OnInterstitialClickedCallback";    
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_CLOSED     			= "OnInterstitialClosedCallback";
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_NO_FILL    			= "OnInterstitialNoFillCallback";
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_ERROR      			= "OnInterstitialErrorCallback";
                
		/// <summary>
		/// Interstitial video and rewarded video both carry seven names, adding Completed between
		/// Closed and Clicked.
		/// </summary>
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_VIDEO_LOADED			= "OnInterstitialVideoLoadedCallback";
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_VIDEO_OPENED   		= "OnInterstitialVideoOpenedCallback";
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_VIDEO_CLOSED  	 		= "OnInterstitialVideoClosedCallback";
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_VIDEO_COMPLETED 		= "OnInterstitialVideoCompletedCallback";
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_VIDEO_CLICKED 			= "OnInterstitialVideoClickedCallback";
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_VIDEO_NO_FILL 			= "OnInterstitialVideoNoFillCallback";
		internal const string METHOD_NAME_EVENT_INTERSTITIAL_VIDEO_ERROR 			= "OnInterstitialVideoErrorCallback";
        
		internal const string METHOD_NAME_EVENT_REWARDED_VIDEO_LOADED 				= "OnRewardedVideoLoadedCallback";
		internal const string METHOD_NAME_EVENT_REWARDED_VIDEO_OPENED 				= "OnRewardedVideoOpenedCallback";
		internal const string METHOD_NAME_EVENT_REWARDED_VIDEO_CLOSED 				= "OnRewardedVideoClosedCallback";
		internal const string METHOD_NAME_EVENT_REWARDED_VIDEO_COMPLETED 			= "OnRewardedVideoCompletedCallback";
		internal const string METHOD_NAME_EVENT_REWARDED_VIDEO_CLICKED 				= "OnRewardedVideoClickedCallback";
		internal const string METHOD_NAME_EVENT_REWARDED_VIDEO_NO_FILL 				= "OnRewardedVideoNoFillCallback";
		internal const string METHOD_NAME_EVENT_REWARDED_VIDEO_ERROR 				= "OnRewardedVideoErrorCallback";
        
		/// <summary>
		/// Panel names use Show and Click rather than Opened and Clicked, and have no Closed event.
		/// </summary>
		internal const string METHOD_NAME_EVENT_PANEL_LOADED 						= "OnPanelLoadedCallback";
		internal const string METHOD_NAME_EVENT_PANEL_SHOW 							= "OnPanelShowCallback";
		internal const string METHOD_NAME_EVENT_PANEL_CLICK 						= "OnPanelClickCallback";
		internal const string METHOD_NAME_EVENT_PANEL_NO_FILL 						= "OnPanelNoFillCallback";
		internal const string METHOD_NAME_EVENT_PANEL_ERROR 						= "OnPanelErrorCallback";
        
		/// <summary>
		/// This is the only name that is a request from the native side rather than an ad outcome.
		/// It pairs with SetProductionAppIdRequest in InterfaceNativeBridge.
		/// </summary>
		internal const string METHOD_NAME_PRODUCTION_APP_ID_REQUEST					= "RequestProductionAppId";
        
		// Android Bridge Class Naming
		internal const string ANDROID_NATIVE_BRIDGE_CLASS 							= "com.calnenor.ane.AirCalneNor.unity.UnityBridge";
		/// <summary>
		/// Unity's Android player class, the usual holder of the current activity.
		/// </summary>
		internal const string UNITY_ACTIVITY_CLASS 									= "com.unity3d.player.UnityPlayer";
	}
}
