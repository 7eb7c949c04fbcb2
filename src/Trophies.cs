/*
 * Shows trophy objects on a shelf according to the saved trophieLevel. At level L, DisplayTrophies
 * activates the first L-1 trophies and DisplayNewTrophy activates index L-1. Level 0 shows no
 * shelf and no trophies.
 */
using UnityEngine;

public class Trophies : MonoBehaviour
{
	public void InitTrophies()
	{
		this.trophieLevel = CalneNor.SavedData.GetInt("trophieLevel", 0);
		this.HideAll();
		this.DisplayShelf();
		this.DisplayTrophies();
	}

	public void DisplayShelf()
	{
		if (this.trophieLevel > 0)
		{
			this.shelf.SetActive(true);
			// The room width is extended to the last array element's x, whether that trophy is
			// active or not.
			World.instance.ExtendRoomWidth(this.trophies[this.trophies.Length - 1].transform.position.x);
		}
		else
		{
			this.shelf.SetActive(false);
		}
	}

	public Vector2 GetMinMax()
	{
		// Both bounds start at 0, so the result always spans 0; active trophies at x 2 and 5 give
		// (0, 5).
		float minX = 0f;
		float maxX = 0f;
		foreach (GameObject trophy in this.trophies)
		{
			if (trophy.active)
			{
				if (trophy.transform.position.x < minX)
				{
					minX = trophy.transform.position.x;
				}
				if (trophy.transform.position.x > maxX)
				{
					maxX = trophy.transform.position.x;
				}
			}
		}
		return new Vector2(minX, maxX);
	}

	public void DisplayTrophies()
	{
		int index = 0;
		if (this.trophieLevel == 0)
		{
			return;
		}
		foreach (GameObject trophy in this.trophies)
		{
			// For example, level 3 shows indices 0 and 1.
			if (index < this.trophieLevel - 1)
			{
				trophy.SetActive(true);
			}
			index++;
		}
	}

	public void DisplayNewTrophy()
	{
		if (this.trophieLevel == 0)
		{
			return;
		}
		this.trophies[this.trophieLevel - 1].SetActive(true);
	}

	public void HideAll()
	{
		foreach (GameObject trophy in this.trophies)
		{
			trophy.SetActive(false);
		}
	}

	public GameObject[] trophies;

	public GameObject shelf;

	public int trophieLevel;
}
