/*
 * Each time it is enabled, shows the sprite for the saved trophy level, indexed from 1, so level 2
 * of 3 shows trophies[1]. It hides itself at level 0, above the array length, or once all trophies
 * are recorded. Reaching the last level records that flag, so the next enable hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using CalneNor;

public class TrophyForPopUp : MonoBehaviour
{
    public Sprite[] trophies;

    public Image trophy;

    private void OnEnable()
    {
        SetTrophyImage();
    }

    public void SetTrophyImage()
    {
        int level = SavedData.GetInt("trophieLevel", 0);

        if(SavedData.GetInt("AllTrophiesCollected", 0) == 1)
        {
            this.gameObject.SetActive(false);
            return;
        }

        if (level > trophies.Length || level == 0)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            trophy.sprite = trophies[level - 1];
            trophy.SetNativeSize();
        }

        if(level == trophies.Length)
        {
            SavedData.SetInt("AllTrophiesCollected", 1);
        }
    }
}
