/*
 * Serializable wrapper for a list of GiftData that starts empty.
 */
using System.Collections.Generic;

[System.Serializable]
public class GiftList
{
    public List<GiftData> list = new List<GiftData>();
}
