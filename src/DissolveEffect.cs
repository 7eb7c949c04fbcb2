/*
 * After an optional delay, lowers a renderer material's _DissolvePower each frame until it falls
 * below EndThreshold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DissolveEffect : MonoBehaviour
{
    public float DissolveDelay = 0;
    public float DissolveSpeed = 0.2f;
    public float EndThreshold = 0.2f;

    Coroutine mCoroutineID;
    float mSliceAmount;
    bool mDissolving = false;

    private void Start()
    {
        if (DissolveDelay > 0)
        {
            Invoke("onDissovlve", DissolveDelay);
        }
        else
        {
            onDissovlve();
        }
    }

    void onDissovlve()
    {
        mDissolving = true;
        mCoroutineID = StartCoroutine(dissolveRoutine());
    }

    IEnumerator dissolveRoutine()
    {
        while (mDissolving)
        {
            mSliceAmount -= Time.deltaTime * DissolveSpeed;
            // Power is 0.65 plus sin(0.9) ≈ 0.783 times a slice that starts at zero and falls. At
            // speed 0.2 it drops about 0.157 per second, passing the default 0.2 threshold after
            // roughly 2.9 s.
            transform.GetComponent<Renderer>().material.SetFloat("_DissolvePower", 0.65f + Mathf.Sin(0.9f) * mSliceAmount);

            if (GetComponent<Renderer>().material.GetFloat("_DissolvePower") < EndThreshold)
            {
                mDissolving = false;
            }
            yield return null;
        }
    }

    private void OnDestroy()
    {
        if (mCoroutineID != null)
        {
            StopCoroutine(mCoroutineID);
        }
    }
}
