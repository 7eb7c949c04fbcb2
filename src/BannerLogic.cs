/*
 * Keeps the listed UI elements clear of a banner ad. Start records each RectTransform's anchored
 * position. While showAds is set, Update slides the elements away from the banner edge a little
 * each frame until they are offset by the banner's height in canvas units, and snaps them back
 * whenever no banner is visible. The static ShowBanner finds the scene's BannerLogic, shows or
 * hides the ad, and then either enables the sliding or resets the elements.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BannerLogic : MonoBehaviour
{
	public bool showAds;

	public List<RectTransform> moveObjs;

	public Common.AdsPosition adPos;

	/// <summary>
	/// Parallel to moveObjs by index and filled once in Start, in the same order.
	/// </summary>
	private List<Vector3> startPositions = new List<Vector3>();

	private void Start()
	{
		if(moveObjs.Count>0)
		{
			for(int i = 0;i< moveObjs.Count;i++)
			{

				startPositions.Add(moveObjs[i].anchoredPosition);

			}
		}
	}


	private void Update()
	{
		if(moveObjs.Count>0&&showAds)
		{
			Vector2 adsSize = Common.GetAdsRealSize();
			if (adsSize==Vector2.zero||!WJUtils.IsAdsReallyVisible())
			{
				for (int j = 0; j < moveObjs.Count; j++)
				{
					moveObjs[j].anchoredPosition = startPositions[j];
				}
				return;
			}

			for (int i = 0; i < moveObjs.Count; i++)
			{
				CanvasScaler canvasScaler = moveObjs[i].GetComponentInParent<CanvasScaler>();
				// Converts the banner's pixel height into reference-resolution units; e.g. a 150
				// px banner on a 1920 px screen with reference height 1080 gives 150/1920*1080 ≈
				// 84.4.
				float adHeight = adsSize.y / Screen.height * canvasScaler.referenceResolution.y;
               
				if(adPos ==Common.AdsPosition.Bottom)
				{
					// Moves up by 6% of adHeight per frame until at least start + adHeight, so it
					// takes about 17 frames and can overshoot by less than one step.
					if(moveObjs[i].anchoredPosition.y < startPositions[i].y +adHeight)
					{
						if (moveObjs[i].GetComponent<ItemBehaviour>() != null && moveObjs[i].GetComponent<ItemBehaviour>().state == ItemState.Dragging)
						{
							// Returning here skips this frame's adjustment for this element and
							// every later one in the list, not only the dragged item.
							return;
						}
						moveObjs[i].anchoredPosition = new Vector3(moveObjs[i].anchoredPosition.x, moveObjs[i].anchoredPosition.y + 0.06f * adHeight);
					}
				}
				else if(adPos == Common.AdsPosition.Top)
				{
					// Mirror of the bottom case: the element slides down until it is at or below
					// start - adHeight.
					if (moveObjs[i].anchoredPosition.y > startPositions[i].y - adHeight)
					{
						if (moveObjs[i].GetComponent<ItemBehaviour>() != null && moveObjs[i].GetComponent<ItemBehaviour>().state == ItemState.Dragging)
						{
							return;
						}
						moveObjs[i].anchoredPosition = new Vector3(moveObjs[i].anchoredPosition.x, moveObjs[i].anchoredPosition.y - 0.06f * adHeight);
					}
				}
			}
		}
	}

	public static void ShowBanner(Common.AdsPosition adsPosition, bool resetMoveObj = false,bool isHideAds =false)
	{
		BannerLogic bannerLogic = FindObjectOfType<BannerLogic>();
		// Without a BannerLogic in the scene nothing happens, not even the ad show or hide call.
		if(bannerLogic!=null)
		{
			
			if (isHideAds)
			{
				WJUtils.HideAds();
			}
			else
			{
				Common.ShowAds(adsPosition);
			}
			Debug.LogError(adsPosition + "------->>");
			if (resetMoveObj || isHideAds)
			{
				bannerLogic.ResetMoveObj();
			}
			else
			{
				
				bannerLogic.showAds = true;
			}
		}
	}

	public void ResetMoveObj()
	{
		showAds = false;
		for (int j = 0; j < moveObjs.Count; j++)
		{
			moveObjs[j].anchoredPosition = startPositions[j];
		}
	}

}
