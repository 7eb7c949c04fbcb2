/*
 * Shows the more-games button only when it is enabled both on this component and by WJUtils, then
 * plays an endless wobble to draw attention to it.
 */
using UnityEngine;
using DG.Tweening;

public class MoreGameButtonShake : MonoBehaviour
{

    public bool showMoreGame = true;

    void Awake()
    {
        if (showMoreGame && WJUtils.IsMoreGameEnabled())
        {
            WJUtils.InitPromote();
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unity skips Start on an object deactivated in Awake, so a hidden button never starts the
    /// tween.
    /// </summary>
    void Start()
    {
        ShakeButton();
    }

    void ShakeButton()
    {
        int recycle = 1; //0不循环 1循环
        float amount = 1f;
        float speed = 1f; //速度
        int times = 4;
        float interval = 5f; //循环时间间隔
        // Kills any earlier wobble with the same id first, so repeated calls don't stack
        // rotations.
        DOTween.Kill(gameObject.GetHashCode() + "PlayTipEx", false);
        Sequence AttractSequence = DOTween.Sequence().SetId(gameObject.GetHashCode() + "PlayTipEx");
        AttractSequence.Append(transform.DOLocalRotate(new Vector3(0f, 0f, -(16 * amount)), (0.11f) * speed, RotateMode.LocalAxisAdd));
        AttractSequence.Append(transform.DOLocalRotate(new Vector3(0f, 0f, 16 * amount), (0.11f) * speed, RotateMode.LocalAxisAdd));
        AttractSequence.SetLoops(times);
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOLocalRotate(new Vector3(0f, 0f, 8 * amount), (0.06f) * speed, RotateMode.LocalAxisAdd));
        mySequence.Append(AttractSequence);
        mySequence.Append(transform.DOLocalRotate(new Vector3(0f, 0f, -(8 * amount)), (0.06f) * speed, RotateMode.LocalAxisAdd));
        // One cycle is a 0.06 s tilt, four 0.22 s swings, a 0.06 s return and a 5 s pause, six
        // seconds in all. The added angles (+8, four pairs of -16/+16, then -8) cancel out, leaving
        // no net turn from whatever rotation the button starts with.
        mySequence.AppendInterval(interval);
        mySequence.SetId(gameObject);
        if (recycle != 0)
        {
            mySequence.SetLoops(-1);
        }
    }
}
