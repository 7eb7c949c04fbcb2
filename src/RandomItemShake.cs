/*
 * Shakes one item from objList at a time by swinging its local x around the position recorded at
 * Start. After a random minTime to maxTime interval it restores that item and moves to a random
 * item. When World.instance.unlockAll is set, the component disables itself and does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomItemShake : MonoBehaviour {

    public float speed = 1.0f;
    public float amount = 1.0f;

    public float minTime = 2f;
    public float maxTime = 4f;

    public float shakeTime = 0;
    public float shakeTimer = 0;
    public int itemIndex = 0;

    public RectTransform[] objList;

    public Vector3[] beginPos;

    void Start()
    {
        if (World.instance.unlockAll)
        {
            this.enabled = false;
            return;
        }

        beginPos = new Vector3[objList.Length];

        int iter = 0;
        foreach(RectTransform item in objList)
        {
            beginPos[iter] = item.localPosition;
            iter++;
        }

        StartShake();
    }

    // Starting random shake on a new random item
    void StartShake()
    {
        // Returns the previous item to rest before switching. The next index is drawn from 0 to
        // Length-1 and may be the same item again.
        objList[itemIndex].localPosition = beginPos[itemIndex];
        shakeTimer = 0;
        shakeTime = Random.Range(minTime, maxTime);
        itemIndex = Random.Range(0, objList.Length);
    }

    void Update()
    {
        if (!World.instance.unlockAll)
        {
            shakeTimer += Time.deltaTime;

            if (shakeTimer >= shakeTime)
            {
                StartShake();
            }

            Vector3 shakePos = objList[itemIndex].localPosition;
            // The offset comes from Time.time, so the sine phase carries on across item switches
            // instead of restarting at zero.
            shakePos.x = beginPos[itemIndex].x + Mathf.Sin(Time.time * speed) * amount;
            objList[itemIndex].localPosition = shakePos;
        }     
    }
}
