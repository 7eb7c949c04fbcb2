/*
 * Shows the football trophy: a shirt sprite, the win count as its number, and signatures from the
 * selected FootballTrophyData entry. SetUp reads the saved wins and the chosen reward, and it must
 * run before any display method. Init shows it in the world and InitInCanvas in a UI popup, and
 * the previous and next buttons cycle a preview until SetTrophySelection saves it and returns to
 * the menu.
 */
using TMPro;
using CalneNor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FootballTrophies : MonoBehaviour
{
    public GameObject trophyBase;

    public SpriteRenderer shirtSprite;
    public Image shirtImg;
    public TextMeshProUGUI shirtNumber;
    public SignatureHolder signatureHolder;

    [Space(5f)]
    public FootballTrophyData[] footballTrophyData;

    private int trophyLevel;
    private int activeReward;
    private int activeSelection;

    private Dictionary<string, int> countryRewards;

    /// <summary>
    /// Reads the saved wins as the trophy level and the saved reward index, which defaults to 1,
    /// and starts the preview on that reward.
    /// </summary>
    private void SetUp()
    {
        countryRewards = new Dictionary<string, int>();
        InitCountryRewards();

        trophyLevel = SavedData.GetInt("FootballWins", 0);
        activeReward = SavedData.GetInt("ActiveFootballReward", 1);
        activeSelection = activeReward;
    }

    public bool IsActive()
    {
        if (trophyLevel > 0)
            return true;

        return false;
    }

    public void Init()
    {
        SetUp();

        DisplayBase();
        DisplayTrophy();
    }

    public void InitInCanvas()
    {
        SetUp();
        DisplayTrophyInCanvas();
    }

    /// <summary>
    /// Saves the previewed reward and leaves with backType 2, which is passed to the controller's
    /// end tracking.
    /// </summary>
    public void SetTrophySelection()
    {
        activeReward = activeSelection;
        SavedData.SetInt("ActiveFootballReward", activeReward);

        FootballController.instance.backType = 2;
        FootballController.instance.BackToMenu();
    }

    public void SelectNext()
    {
        // Wraps at both ends: with 16 entries, next from 15 goes to 0 and previous from 0 goes to
        // 15.
        activeSelection++;

        if (activeSelection == footballTrophyData.Length)
            activeSelection = 0;

        SetUpSelection();
    }

    public void SelectPrevious()
    {
        activeSelection--;

        if (activeSelection == -1)
            activeSelection = (footballTrophyData.Length - 1);

        SetUpSelection();
    }

    void SetUpSelection()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        shirtImg.sprite = footballTrophyData[activeSelection].rewardSprite;
        signatureHolder.SetSignatureData(footballTrophyData[activeSelection]);
        signatureHolder.InitSignatureValues();
    }

    void DisplayBase()
    {
        // With no wins the base is hidden; otherwise it is shown and the room is widened to this
        // object's x.
        if (trophyLevel > 0)
        {
            trophyBase.SetActive(true);
            World.instance.ExtendRoomWidth(this.transform.position.x);
        }
        else
        {
            trophyBase.SetActive(false);
        }
    }

    void DisplayTrophy()
    {
        if (trophyLevel > 0)
        {
            shirtSprite.sprite = footballTrophyData[activeReward].rewardSprite;
            shirtNumber.text = trophyLevel.ToString();
            signatureHolder.SetSignatureData(footballTrophyData[activeReward]);
            signatureHolder.InitSignatureValues();
        }
        else
        {
            shirtSprite.gameObject.SetActive(false);
            shirtNumber.gameObject.SetActive(false);
        }

        // The signature count follows the win count whether or not the shirt is shown.
        signatureHolder.ActivateSignatures(trophyLevel);
    }

    void DisplayTrophyInCanvas()
    {
        shirtImg.sprite = footballTrophyData[activeReward].rewardSprite;
        shirtNumber.text = trophyLevel.ToString();
        signatureHolder.SetSignatureData(footballTrophyData[activeReward]);
        signatureHolder.InitSignatureValues();
        signatureHolder.ActivateSignatures(trophyLevel);
    }

    int GetRewardIdFromCountry(string _country)
    {
        int rewardId = 0;

        // Looks up a country code and falls back to reward 1 when the code is missing.
        if (countryRewards.TryGetValue(_country, out rewardId))
        {
            return rewardId;
        }


        return 1;
    }

    /// <summary>
    /// Maps two-letter country codes to reward indices; Add throws if a code is added twice.
    /// </summary>
    void InitCountryRewards()
    {
        countryRewards.Add("ES", 11);
        countryRewards.Add("GB", 2);
        countryRewards.Add("IT", 13);
        countryRewards.Add("DE", 12);
        countryRewards.Add("FR", 7);
        countryRewards.Add("BR", 8);
        countryRewards.Add("RU", 9);
        countryRewards.Add("AR", 14);
        countryRewards.Add("LT", 15);
    }
}
