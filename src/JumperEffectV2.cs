/*
 * Registers its transform with JumperControllerV2.instance while enabled and, at jumper level 0,
 * makes its scale pulse.
 */
using System.Collections.Generic;
using UnityEngine;

public class JumperEffectV2 : MonoBehaviour
{
	private void OnEnable()
	{
		// Paired with the Remove in OnDisable, so a disabled effect leaves the list.
		JumperControllerV2.instance.transformsToReposition.Add(transform);
		if (JumperControllerV2.instance.jumperLevel == 0)
		{
			// Starts at 0.75 and ping-pongs to 0.85 and back with no end.
			transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			iTween.ScaleTo(gameObject, iTween.Hash(new object[]
			{
				"scale",
				new Vector3(0.85f, 0.85f, 0.85f),
				"speed",
				0.4f,
				"easetype",
				iTween.EaseType.easeInOutQuad,
				"looptype",
				iTween.LoopType.pingPong
			}));
		}
	}

	private void OnDisable()
	{
		JumperControllerV2.instance.transformsToReposition.Remove(transform);
	}
}
