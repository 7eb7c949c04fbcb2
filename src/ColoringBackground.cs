using UnityEngine;

public class ColoringBackground : MonoBehaviour
{
	public Texture2D tex;
	public Camera gameCam;

	private void Update()
	{
		float num = gameCam.orthographicSize * 2f * gameCam.aspect;
		base.transform.localScale = new Vector3(num * ((float)tex.width / (float)tex.height) / 100f, gameCam.orthographicSize * 2f, 1f);
		if (num > base.transform.localScale.x)
		{
			float num2 = num - base.transform.localScale.x;
			base.transform.localScale = new Vector3(base.transform.localScale.x + num2, base.transform.localScale.y, 1f);
		}
	}
}
