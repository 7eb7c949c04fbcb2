/*
 * Keeps one tagged object across scene loads; a copy that wakes while another carries the tag
 * destroys itself at once.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
	public static DontDestroy instance;

	[Header("Tag has to be used only once and be unique!")]
	public string tag;

	void Awake()
	{
		if (GameObject.FindGameObjectsWithTag(tag).Length > 1)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
