/*
 * Intro:
 * ModelBase is the base class of Model
 */

using System;
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;

/// <summary>
/// Holds the string constants shared by Model and others: model names that key ModelConfig and
/// PlayerPrefs, and clothing category names that key DressConfig and ScrollItemsConfig rows. Model
/// splits category names on '_' and uses the last part as a texture subfolder.
/// </summary>
public class ModelBase : MonoBehaviour
{
	public static String kModelFenrefen = "fenrefen";
	public static String kModelBella = "bella";
	public static String kModelNina = "nina";
	public static String kModelFguest1 = "fguest001";
	public static String kModelFguest2 = "fguest002";
	public static String kModelFguest3 = "fguest003";
	public static String kModelMguest1 = "mguest001";
	public static String kModelMguest2 = "mguest002";

	public static String kAnimalPet001 = "pet001";
	public static String kAnimalPet002 = "pet002";
	public static String kAnimalPet003 = "pet003";
	public static String kAnimalPet004 = "pet004";
	public static string kAnimalPet005 = "pet005";
	public static string kAnimalPet006 = "pet006";


	/// <summary>
	/// Model treats this and kModelFenrefen as the player models; only these two get texture paths
	/// under Sprites/P001/girls and default outfits.
	/// </summary>
	public static string kModelFenrefenM = "fenrefen_m";
	public static string kFenrefenHair = "p001_hair";
	public static string kFenrefenHat = "p001_hat";
	public static string kFenrefenDress = "p001_dress";
	public static string kFenrefenShoes = "p001_shoes";
	public static string kFenrefenMask = "p001_mask";

	public static String kFenrefenTop = "p001_top";
	public static String kFenrefenTail = "p001_tail";
	public static String kFenrefenWaist = "p001_waist";
	public static String kFenrefenWing = "p001_wing";

	public static String kFguestHat = "fguest_hat";
	public static String kFguestDress = "fguest_dress";
	public static String kFguestMask = "fguest_mask";
	public static String kFguestShoes = "fguest_shoes";

	public static String kMguestHat = "mguest_hat";
	public static String kMguestDress = "mguest_dress";
	public static String kMguestShoes = "mguest_shoes";
	public static String kMguestMask = "mguest_mask";

    /// <summary>
    /// Voice clip names set through Model's setAutoSound and setClickSound, and played when the
    /// matching sound flag is on.
    /// </summary>
    protected string m_autoSound = "";
    protected string m_clickSound = "";
}
