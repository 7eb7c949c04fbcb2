using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BannerLogic : MonoBehaviour
{
	public bool showAds;

	public List<RectTransform> moveObjs;

	public Common.AdsPosition adPos;

	private List<Vector3> _pos = new List<Vector3>();

	private void Start()
	{
		if(moveObjs.Count>0)
		{
			for(int i = 0;i< moveObjs.Count;i++)
			{

				_pos.Add(moveObjs[i].anchoredPosition);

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
					moveObjs[j].anchoredPosition = _pos[j];
				}
				return;
			}

			for (int i = 0; i < moveObjs.Count; i++)
			{
				CanvasScaler cs = moveObjs[i].GetComponentInParent<CanvasScaler>();
				float sss = (float)adsSize.y / Screen.height * cs.referenceResolution.y;
               
				if(adPos ==Common.AdsPosition.Bottom)
				{
					if(moveObjs[i].anchoredPosition.y < _pos[i].y +sss)
					{
						if (moveObjs[i].GetComponent<ItemBehaviour>() != null && moveObjs[i].GetComponent<ItemBehaviour>().state == ItemState.Dragging)
						{
							return;
						}
						moveObjs[i].anchoredPosition = new Vector3(moveObjs[i].anchoredPosition.x, moveObjs[i].anchoredPosition.y + 0.06f * sss);
					}
				}
				else if(adPos == Common.AdsPosition.Top)
				{
					if (moveObjs[i].anchoredPosition.y > _pos[i].y - sss)
					{
						if (moveObjs[i].GetComponent<ItemBehaviour>() != null && moveObjs[i].GetComponent<ItemBehaviour>().state == ItemState.Dragging)
						{
							return;
						}
						moveObjs[i].anchoredPosition = new Vector3(moveObjs[i].anchoredPosition.x, moveObjs[i].anchoredPosition.y - 0.06f * sss);
					}
				}
			}
		}
	}

	public static void ShowBanner(Common.AdsPosition adsPosition, bool resetMoveObj = false,bool isHideAds =false)
	{
		BannerLogic tmpLogic = FindObjectOfType<BannerLogic>();
		if(tmpLogic!=null)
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
				tmpLogic.ResetMoveObj();
			}
			else
			{
				
				tmpLogic.showAds = true;
			}
		}
	}

	public void ResetMoveObj()
	{
		showAds = false;
		for (int j = 0; j < moveObjs.Count; j++)
		{
			moveObjs[j].anchoredPosition = _pos[j];
		}
	}

}
