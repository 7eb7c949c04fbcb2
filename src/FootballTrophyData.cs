/*
 * Asset type holding a trophy's reward sprite and its signature data entries.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/FootballTrophyData", fileName = "Data", order = 1)]
public class FootballTrophyData : ScriptableObject
{
    public Sprite rewardSprite;
    public CustomSignatureData[] signatureDatas;
}
