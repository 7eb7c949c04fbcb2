using UnityEngine;

public class UIPulsate : MonoBehaviour
{
	public float frequency;
	public float amplitude;

	// Update is called once per frame
	void Update()
	{
        transform.localScale = Vector3.one * (1f + Mathf.Sin(frequency * Time.time) * amplitude);
	}
}
