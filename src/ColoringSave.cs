/*
 * Saves a finished picture as a PNG. CameraSetup aims cam at drawCanvas at 100 pixels per unit and
 * gives it a render texture of imageWidth by imageHeight. When shouldRender is set, the next
 * OnPostRender renders cam, writes the file, clears the flag and hides the game UI.
 */
using UnityEngine;
using System.IO;

public class ColoringSave : MonoBehaviour
{
    public string imageName;

    public Camera cam;
    public bool shouldRender;

    public int imageWidth;
    public int imageHeight;

    public Transform drawCanvas;

    void OnPostRender()
    {
        if (shouldRender)
        {
            ConvertToImage();
            shouldRender = false;
            ColoringController.instance.uiGame.SetActive(false);
        }
    }

    public void CameraSetup()
    {
        int width = imageWidth;
        int height = imageHeight;
        RenderTexture rt = new RenderTexture(width, height, 0);
        cam.targetTexture = rt;

        cam.transform.position = drawCanvas.position;
        cam.orthographicSize = height / 100F / 2F;
        // Pulled 20 units back toward negative z from the canvas.
        cam.transform.position += Vector3.back * 20;
    }

    void ConvertToImage()
    {
        int width = imageWidth;
        int height = imageHeight;
        cam.Render();
        Texture2D image = new Texture2D(width, height, TextureFormat.ARGB32, false);
        // ReadPixels copies from whatever render target is active at this point, from its
        // lower-left corner.
        image.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
        image.Apply();
        // The name depends only on the picture index, so saving a picture again overwrites its
        // file; imageName only appears in the log.
        string path = Application.persistentDataPath + "/Picture" + ColoringController.instance.pictureIndex + ".png";
        byte[] imgBytes = image.EncodeToPNG();
        File.WriteAllBytes(path, imgBytes);
        Destroy(image);
        Debug.Log("Saved image "+ imageName);
    }
}
