/*
 * Prepares a platform's runtime state when it starts and collects coins that touch it.
 */
using UnityEngine;
using System;

public partial class JumperPlatformV2 : MonoBehaviour
{
    /// <summary>
    /// Sizes isPartBroken to brokenParts and keeps the initial collapseTime. Platforms that are not
    /// broken, not fake and not on the path release their first child: the joint is removed, the
    /// collider becomes a trigger, and a near-weightless rigidbody gets a random impulse torque of
    /// 0.1 to 0.4 either way.
    /// </summary>
    private void Start()
    {
        this.isPartBroken = new bool[this.brokenParts.Length];
        this.collapseTimeStart = this.collapseTime;
        if ((this.isBroken || this.isFake) || this.isCorrectPath) return;
        Transform child = this.transform.GetChild(0);
        FixedJoint2D joint = child.GetComponent<FixedJoint2D>();
        if (joint != null) GameObject.Destroy(joint);
        child.tag = "Untagged";
        child.GetComponent<Collider2D>().isTrigger = true;
        Rigidbody2D childBody = child.GetComponent<Rigidbody2D>();
        if (childBody == null) childBody = child.gameObject.AddComponent<Rigidbody2D>();
        childBody.gravityScale = 0.001f;
        childBody.angularDrag = 0.1f;
        if (UnityEngine.Random.value > 0.5f)
        {
            childBody.AddTorque(this.GetRandom(), ForceMode2D.Impulse);
        }
        else
        {
            childBody.AddTorque(-this.GetRandom(), ForceMode2D.Impulse);
        }
    }

    private float GetRandom()
    {
        return UnityEngine.Random.Range(0.1f, 0.4f);
    }

    /// <summary>
    /// A Player contact takes this platform's coin only once, because the reference is cleared. A
    /// collider tagged Coin is counted and destroyed.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.CompareTag("Player") && this.coin != null)
        {
            JumperControllerV2.instance.AddCoin();
            Destroy(this.coin);
            this.coin = null;
        }
        if (collision.transform.CompareTag("Coin"))
        {
            JumperControllerV2.instance.AddCoin();
            Destroy(collision.gameObject);
        }
    }
}
