/*
 * At start, loops the object's scale with iTween, ping-ponging between its current size and a
 * uniform targetScale over one second each way.
 */
using UnityEngine;

public class LoopScale : MonoBehaviour {

    public float targetScale = 0.6f;

    // Use this for initialization
    public void Start () {

        iTween.ScaleTo(
            this.gameObject,
            iTween.Hash("scale",new Vector3(this.targetScale,this.targetScale,this.targetScale) ,"time",1.0f,"easetype","easeInOutQuad","looptype",iTween.LoopType.pingPong));
	}
}
