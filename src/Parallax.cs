/*
 * Moves this object horizontally by the target's per-frame x movement divided by (1 - rate)/100.
 * For example, rate 0 moves it 100 times the target's step and rate 0.5 moves it 200 times.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    public Transform target;
     [ Range ( -10000F, 10000F)]
    public float rate = 0;

    private float m_targetLastX;
    private Transform objTransform;

    void Awake()
    {
        objTransform = transform;
        m_targetLastX = target.position.x;
    }

    void LateUpdate()
    {
       float x = objTransform.position.x + (target.position.x - m_targetLastX) / ((1 - rate) / 100);
        
        // A rate of 1 makes the divisor zero, which gives infinity or NaN; x is then set to the
        // absolute position 0.
        if(float.IsNaN(x) || float.IsInfinity(x))
        {
            x = 0;
        }
 
        objTransform.position = new Vector3(x, objTransform.position.y, objTransform.position.z );
        m_targetLastX = target.position.x;
    }
}
