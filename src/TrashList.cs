/*
 * Serializable wrapper for a list of TrashData that starts empty.
 */
using System.Collections.Generic;

[System.Serializable]
public class TrashList
{
    public List<TrashData> list = new List<TrashData>();
}
