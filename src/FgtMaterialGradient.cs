/*
 * Tints the renderer's material by sampling a gradient over scaled elapsed time, starting from
 * transparent black. Once time passes 1, the gradient's end colour is held.
 */
using UnityEngine;

public class FgtMaterialGradient : BaseRecycleAbleEffect
{
    public Gradient Gradient;
    public float timeMultiplier = 1f;

    Color curColor;
    float time;

    protected override void doEffect()
    {
        GetComponent<Renderer>().material.SetColor("_TintColor", Color.clear);
    }

    private void Update()
    {
        time += Time.deltaTime * timeMultiplier;
        curColor = Gradient.Evaluate(time);
        GetComponent<Renderer>().material.SetColor("_TintColor", curColor);
    }

    public override void reset()
    {
        time = 0;
    }
}
