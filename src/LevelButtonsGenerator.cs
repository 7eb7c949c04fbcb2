/*
 * Builds a scrolling list of test-level buttons from the prefabs in the Resources folder
 * Generated. The template button serves the first level, and a copy is made for each other level.
 * Clicking one saves the level name and reloads the current scene.
 */
using System.Collections.Generic;
using TMPro;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButtonsGenerator : MonoBehaviour
{
    public GameObject level;
    public GameObject root;

    string generatedPath = "Generated";
    List<string> levels;
    RectTransform rect;
    

    void Start()
    {
        rect = GetComponent<RectTransform>();

        levels = GetAllLevelNames();

        // Starts at 1 because index 0 uses the template itself below.
        for (int i = 1; i < levels.Count; i++)
        {
            // A copy per iteration, so each listener keeps its own index instead of the loop
            // variable.
            int index = i;

            GameObject newLevel = Instantiate(level, level.transform.position, Quaternion.identity, transform);

            newLevel.transform.GetChild(0).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> SetLevelToPlay(levels[index]));
            // Drops the last seven characters of the name for the label.
            newLevel.transform.GetChild(0).GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "Level: "+ levels[index].Substring(0, levels[index].Length - 7);
            


            // Each button grows the content height by its own height plus 20 so the list can
            // scroll.
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y + newLevel.GetComponent<RectTransform>().sizeDelta.y + 20);
        }
        
        //Generate main level
        level.transform.GetChild(0).GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "Level: " + levels[0].Substring(0, levels[0].Length - 7);
        level.transform.GetChild(0).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => SetLevelToPlay(levels[0]));
    }

    public void SetLevelToPlay(string _id)
    {
        SavedData.SetString("TestLevelToPlay", _id);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    List<string> GetAllLevelNames()
    {
        List<string> _levelNames = new List<string>();

        // Loads every GameObject under the Generated Resources folder; their names are the level
        // ids.
        object[] _loadedLevels = Resources.LoadAll(generatedPath, typeof(GameObject));

        foreach (var item in GetLevelNames(_loadedLevels))
        {
            _levelNames.Add(item);
        }

        return _levelNames;
    }

    string[] GetLevelNames(object[] _levels)
    {
        string[] _names = new string[_levels.Length];

        for (int i = 0; i < _levels.Length; i++)
        {
            GameObject _levelObject = _levels[i] as GameObject;
          
            _names[i] = _levelObject.name;
        }

        return _names;
    }
}
