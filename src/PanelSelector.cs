/*
 * Shows newPanel once the ChristmasGiftCollected flag is saved as 1, and otherwise shows oldPanel;
 * a missing key reads as 0.
 */
using UnityEngine;
using CalneNor;

public class PanelSelector : MonoBehaviour
{
    public GameObject oldPanel;
    public GameObject newPanel;
    // Start is called before the first frame update
    void Start()
    {
        if(SavedData.GetInt("ChristmasGiftCollected",0) == 1)
        {
            oldPanel.SetActive(false);
            newPanel.SetActive(true);
            return;
        }
        oldPanel.SetActive(true);
        newPanel.SetActive(false);
    }

   
}
