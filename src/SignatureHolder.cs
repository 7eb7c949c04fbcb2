/*
 * Moves signature marks between the scene and a FootballTrophyData. PopulateRewards reads each
 * SignatureData into a fresh array of CustomSignatureData. LoadRewards and SetSignatureData copy
 * entries back by index; LoadRewards also sets the shirt sprite and applies the data.
 * ActivateSignatures shows as many signatures as were earned.
 */
using UnityEngine;

public class SignatureHolder : MonoBehaviour
{
    public FootballTrophyData trophyData;
    public SignatureData[] signatures;
    public SpriteRenderer shirt;

    public void PopulateRewards()
    {
        foreach (SignatureData signature in signatures)
        {
            signature.FillData();
        }


        trophyData.signatureDatas = null;
        // The new array has the same length as signatures, so indices match one to one.
        trophyData.signatureDatas = new CustomSignatureData[signatures.Length];

        for (int i = 0; i < signatures.Length; i++)
        {
            trophyData.signatureDatas[i] = new CustomSignatureData(signatures[i].localPos, signatures[i].signatureColor);
        }
    }

    public void LoadRewards()
    {
        shirt.sprite = trophyData.rewardSprite;

        // Copies by index, so trophyData.signatureDatas needs at least signatures.Length entries.
        for (int i = 0; i < signatures.Length; i++)
        {
            signatures[i].localPos = trophyData.signatureDatas[i].localPos;
            signatures[i].signatureColor = trophyData.signatureDatas[i].signatureColor;
            signatures[i].Init();
        }
    }

    public void SetSignatureData(FootballTrophyData _trophyData)
    {
        for (int i = 0; i < signatures.Length; i++)
        {
            signatures[i].localPos = _trophyData.signatureDatas[i].localPos;
            signatures[i].signatureColor = _trophyData.signatureDatas[i].signatureColor;
        }
    }

    /// <summary>
    /// Hides all signatures, then shows the first _count, e.g. 3 of 5. Zero or negative shows none,
    /// and a count at or above the length shows all.
    /// </summary>
    public void ActivateSignatures(int _count)
    {
        // Disables signatures
        for (int i = 0; i < signatures.Length; i++)
        {
            signatures[i].gameObject.SetActive(false);
        }

        // Activate signatures based on games won
        if (_count > 0 && _count < signatures.Length)
        {
            for (int i = 0; i < _count; i++)
            {
                signatures[i].gameObject.SetActive(true);
            }
        }
        else if (_count >= signatures.Length)
        {
            for (int i = 0; i < signatures.Length; i++)
            {
                signatures[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Applies data already set on each signature, e.g. after SetSignatureData, without reading
    /// trophyData.
    /// </summary>
    public void InitSignatureValues()
    {
        foreach (SignatureData sign in signatures)
        {
            sign.Init();
        }
    }
}
