/*
 * Shows frames per second from the last frame's delta, to two decimals.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour 
{
	public Text text;
	
	void Update () 
	{
		text.text = (1.0f / Time.deltaTime).ToString("0.00");
	}
}
