using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the state of the hat, its price and the buy button state.
/// </summary>
[System.Serializable]
public class Hats
{
	public HatType type;
	public Sprite sprite;
	public Text price;
	public UnityEngine.UI.Button buyButton;
	public LerpScale lerpScale;
	public int priceCoins;
	public bool adLocked;
}
