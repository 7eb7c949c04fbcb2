using UnityEngine;
using UnityEngine.UI;

public class SignatureData : MonoBehaviour
{
    public Color signatureColor = Color.black;
    public Vector3 localPos;

    private SpriteRenderer sp;
    private Image im;

    public void Init()
    {
        sp = GetComponent<SpriteRenderer>();

        if (!sp)
        {
            im = GetComponent<Image>();
            im.color = signatureColor;
            GetComponent<RectTransform>().localPosition = localPos * 124;
        }
        else
        {
            sp.color = signatureColor;
            transform.localPosition = localPos;
        }
    }

    public void FillData()
    {
        if (GetComponent<SpriteRenderer>() != null)
        {
            localPos = transform.localPosition;
            signatureColor = GetComponent<SpriteRenderer>().color;
        }
    }
}
