/*
 * Loads a saved PNG from persistent storage onto a quad's material and sizes it by pixel
 * dimensions, or destroys itself when the file is missing.
 */
using UnityEngine;

public class Painting : MonoBehaviour
{
    public MeshRenderer rend;
    public int pictureIndex;
    public float scale;
    public int giftIndex;
    public bool willDestroy;



    void Start()
    {
        
    }

    public void InitPainting()
    {
        willDestroy = false;
        string path = Application.persistentDataPath + "/Picture" + pictureIndex + ".png";

        if (!System.IO.File.Exists(path))
        {
            // Destroy takes effect at the end of the frame, so willDestroy tells callers right
            // away.
            willDestroy = true;
            Destroy(gameObject);
            return;
        }

        World.instance.ExtendRoomWidth(transform.position.x);
        var fileData = System.IO.File.ReadAllBytes(path);
        // This size is a placeholder; LoadImage replaces it with the image's own dimensions.
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(fileData);

        //adding texture to material
        rend.material.mainTexture = tex;
        
        
        // Uses 100 pixels per unit times scale: 400x300 at scale 1 gives 4x3.
        rend.transform.localScale = new Vector3(tex.width / 100f * scale, tex.height / 100f * scale, 1);
    }
}
