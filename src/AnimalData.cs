/*
 * Stores one animal's type, life type and an id read from World.instance.animalIds, and offers two
 * static lookups that match a string against the AnimalTypes names.
 */
using UnityEngine;
using System;

public class AnimalData
{
    public int id;
    public AnimalLifeTypes lifeType;
    public AnimalTypes type;

    /// <summary>
    /// The match is exact and case-sensitive; on a hit the enum name itself is returned, otherwise
    /// null.
    /// </summary>
    public static string GetAnimalKindByString(string _kind_str)
    {
        string[] enumvalues = Enum.GetNames(typeof(AnimalTypes));
        for (int i = 0, imax = enumvalues.Length; i < imax; ++i)
        {
            if (enumvalues[i] == _kind_str)
            {
                return enumvalues[i];
            }
        }
        return null;
    }

    public static int GetAnimalKindIndexByString(string _kind_str)
    {
        string[] enumvalues = Enum.GetNames(typeof(AnimalTypes));
        for (int i = 0, imax = enumvalues.Length; i < imax; ++i)
        {
            if (enumvalues[i] == _kind_str)
            {
                return i;
            }
        }
        // An unmatched string also yields 0, the same result as a match on the first enum name.
        return 0;
    }

    public void Init(AnimalTypes type, AnimalLifeTypes lifeType)
    {
        this.type = type;
        this.lifeType = lifeType;
        // The id is indexed by the enum's integer value, so World.instance must already exist when
        // Init runs.
        id = World.instance.animalIds[(int)type];
    }
}
