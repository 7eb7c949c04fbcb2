/*
 * Holds a static animal count that any code can read or set.
 */
using UnityEngine;

public class GlobalVariables
{
    public static int animalCount { get; set; }

    private void Awake()
    {
        animalCount = 0;
    }
}
