/*
 * One button per pet on the send-to screen; pressing it passes the pet's type name and id to
 * PostcardController.SendTo, which records the recipient and triggers saving the hat.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CalneNor;

public class PostcardRecipient : MonoBehaviour
{
    public UnityEngine.UI.Button button;
    public int id;
    public Image img;
    public Sprite spriteAdult;
    public string animalName;
    public AnimalTypes type;

    private void Start()
    {
        AnimalLifeTypes animalLifeType = World.instance.GetAnimalLifeType(animalName);
        transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        if (animalLifeType != AnimalLifeTypes.Null)
        {
            if (animalLifeType == AnimalLifeTypes.Adult)
            {
                img.sprite = spriteAdult;
                img.SetNativeSize();
            }
        }

        // Enabled only when the int saved under the type name is above 1; the -1 default keeps a
        // pet that was never saved disabled.
        button.interactable = SavedData.GetInt(type.ToString(), -1) > 1;
        string typeName = type.ToString();

        button.onClick.AddListener(() => PostcardController.instance.SendTo(typeName, id));
    }
}
