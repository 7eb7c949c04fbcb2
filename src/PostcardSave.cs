/*
 * Writes the decorated hat to a PNG once per request. Done sets shouldRender, and on the next
 * pre-render of the camera holding this component, ConvertToImage renders cam, reads the centre of
 * its target texture and saves it under the id given to SetAnimalID.
 */
using UnityEngine;

public class PostcardSave : MonoBehaviour
{
    public bool shouldRender;
    public Camera cam;
    public int imageWidth;
    public int imageHeight;
    public int scaleFactor = 4;
    public string animalID;

    public void SetAnimalID(string _id)
    {
        animalID = _id;
    }

    public void SetSprite(Sprite _sprite)
    {
    }

    void OnPreRender()
    {
        if (shouldRender)
        {
            ConvertToImage();
            shouldRender = false;
        }
    }

    void ConvertToImage()
    {
        int _imageWidth = imageWidth;
        int _imageHeight = imageHeight;

        cam.enabled = true;

        cam.Render();

        cam.enabled = false;

        RenderTexture.active = cam.targetTexture;

        // The crop is the centre 1/scaleFactor of each side: a width of 1024 with factor 4 gives
        // 256 pixels, starting at x = (1024 - 256) / 2 = 384.
        int _cropWidth = _imageWidth / scaleFactor;
        int _cropHeight = _imageHeight / scaleFactor;

        int x = (_imageWidth - _cropWidth) / 2;
        int y = (_imageHeight - _cropHeight) / 2;

        Texture2D result = new Texture2D(_cropWidth, _cropHeight);
        Rect rect = new Rect(x, y, _cropWidth, _cropHeight);

        result.ReadPixels(rect, 0, 0);
        result.Apply();

        string path = Application.persistentDataPath + "/Hat" + animalID + ".png";
        var bytes = result.EncodeToPNG();
        System.IO.File.WriteAllBytes(path, bytes);
        Destroy(result);
    }
}
