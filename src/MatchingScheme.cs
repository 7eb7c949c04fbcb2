/*
 * Holds breeding recipes, each a pair of animal types with a result, and answers lookups in both
 * directions. Awake publishes the singleton and points combineArray at combinations, so every
 * lookup reads that array.
 */
using UnityEngine;

[System.Serializable]
public class AnimalCombination {
    public string name;
    public AnimalTypes resultType;
    public AnimalTypes type1;
    public AnimalTypes type2;

}

public class MatchingScheme : MonoBehaviour {
    public static MatchingScheme instance;

    public AnimalCombination[] combinations;
    public AnimalCombination[] IAPcombinations;
    public AnimalCombination[] combineArray;


    void Awake()
    {       
        instance = this;
        combineArray = combinations;
    }

    /// <summary>
    /// Returns the parents of the first recipe whose result's enum name equals result; if none
    /// matches, both entries stay null.
    /// </summary>
    public string[] ExtractAnimalsFromResult(string result) {
        
        
        string[] animalPair = new string[2] ;
        int n = combineArray.Length;

        for (int i = 0; i < n; i++)
        {
            if (combineArray[i].resultType.ToString() == result)
            {
                animalPair[0] = combineArray[i].type1.ToString();
                animalPair[1] = combineArray[i].type2.ToString();
                break;
            }
        }

        return animalPair;
    }

    /// <summary>
    /// Returns the result of the first recipe matching the pair in either order, or None. For
    /// example, a recipe with type1 A and type2 B matches both (A, B) and (B, A).
    /// </summary>
    public AnimalTypes TryMatch(AnimalTypes type1,AnimalTypes type2)
    {
        AnimalTypes result = AnimalTypes.None;

        int n = combineArray.Length;

        for(int i =0; i <n; i++)
        {
            bool match1 = false;
            bool match2 = false;

            if (combineArray[i].type1 == type1 && combineArray[i].type2 == type2)
                match1 = true;

            if (combineArray[i].type1 == type2 && combineArray[i].type2 == type1)
                match2 = true;

            if (match1 || match2)
            {
                result = combineArray[i].resultType;
                break;
            }
        }

        return result;
    }
}
