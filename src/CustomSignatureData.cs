/*
 * Serializable pair of a local position and a color, defaulting to black.
 */
using UnityEngine;

[System.Serializable]
public class CustomSignatureData
{
	public Vector3 localPos;
	public Color signatureColor = Color.black;

	public CustomSignatureData(Vector3 _pos, Color _color)
    {
		localPos = _pos;
		signatureColor = _color;
	}

}
