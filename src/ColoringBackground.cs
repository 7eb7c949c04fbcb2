/*
 * Stretches the background to fill the orthographic camera's view every frame. The height equals
 * the view height, and the width is the texture-based width, widened to the full view width when
 * it falls short.
 */
using UnityEngine;

public class ColoringBackground : MonoBehaviour
{
	public Texture2D tex;
	public Camera gameCam;

	private void Update()
	{
		float viewWidth = gameCam.orthographicSize * 2f * gameCam.aspect;
		// With orthographic size 5 and aspect 2 the view is 20 wide; a 1024×512 texture gives
		// 20*2/100 = 0.4, which the check below raises to 20.
		transform.localScale = new Vector3(viewWidth * ((float)tex.width / tex.height) / 100f, gameCam.orthographicSize * 2f, 1f);
		if (viewWidth > transform.localScale.x)
		{
			float missingWidth = viewWidth - transform.localScale.x;
			transform.localScale = new Vector3(transform.localScale.x + missingWidth, transform.localScale.y, 1f);
		}
	}
}
