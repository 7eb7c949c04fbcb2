/*
 * Gives each picture part its own render texture, cleared to white and bound as _ColorTex next to
 * the base texture, and orders parts in depth by sibling index. Unless customScale is set, Update
 * sizes the renderer at 100 pixels per unit, in edit mode too.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ColoringPart : MonoBehaviour
{
    public Texture2D texture;
    public MeshRenderer rend;
    public RenderTexture rt;
    public bool customScale;

    void Start()
    {
        Vector3 pos = transform.position;
        // Sibling index 2 gives z = -0.2, so later siblings sit nearer a camera looking along +z.
        pos.z = transform.GetSiblingIndex() * -0.1F;
        transform.position = pos;



        rt = new RenderTexture(texture.width, texture.height, 0);
        rend.material.SetTexture("_ColorTex", rt);
        rend.material.mainTexture = texture;

        RenderTexture.active = rt;
        GL.Clear(true, true, Color.white);
        RenderTexture.active = null;
    }

    void Update()
    {
        if (!texture)
        {
            return;
        }
        if (!customScale)
        {
            rend.transform.localScale = new Vector3(texture.width / 100F, texture.height / 100F, 1);
        }
    }
}
