/*
 * Saved flags of the dress-up items, by item key, kept in PlayerPrefs: whether an item was bought
 * with coins, whether the unlock effect of an item unlocked by purchase or by a rewarded video has
 * already played (after which the item counts as unlocked), and whether the item has been clicked
 * since it was unlocked. Also spawns a particle effect from a Resources prefab.
 */
using UnityEngine;

public static class ZJGameManagerCSharp
{
    private static bool GetFlag(string name, string itemKey)
    {
        return PlayerPrefs.GetInt("ZJ_" + name + "_" + itemKey, 0) == 1;
    }

    private static void SetFlag(string name, string itemKey)
    {
        PlayerPrefs.SetInt("ZJ_" + name + "_" + itemKey, 1);
    }

    /// <summary>
    /// True while the item still waits for its first click, which is when it shows the "new" badge.
    /// No code records the click, so an item that shows the badge keeps it.
    /// </summary>
    public static bool isClickItem(string itemKey)
    {
        return !GetFlag("ItemClicked", itemKey);
    }

    public static bool isItemGetted(string itemKey)
    {
        return GetFlag("ItemGetted", itemKey);
    }

    public static void setItemGetted(string itemKey)
    {
        SetFlag("ItemGetted", itemKey);
    }

    public static bool isItemPlayedParticles(string itemKey)
    {
        return GetFlag("ItemPlayedParticles", itemKey);
    }

    public static void setItemPlayedParticles(string itemKey)
    {
        SetFlag("ItemPlayedParticles", itemKey);
    }

    public static bool isGetFreePlayedParticles(string itemKey)
    {
        return GetFlag("GetFreePlayedParticles", itemKey);
    }

    public static void setGetFreePlayedParticles(string itemKey)
    {
        SetFlag("GetFreePlayedParticles", itemKey);
    }

    /// <summary>
    /// Clones the prefab at path under parent, at the world position pos, scaled by scale, drawn in
    /// the given sorting layer and order, and plays its particle systems. With autoDestroy the clone
    /// is destroyed once they have all stopped. Returns null when there is no such prefab.
    /// </summary>
    public static GameObject PlayParticleFromResource(string path, GameObject parent, Vector3 pos, float scale, string sortingLayerName, int sortingOrder, bool autoDestroy)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            return null;
        }

        GameObject effect = Object.Instantiate(prefab, parent.transform);
        effect.transform.position = pos;
        effect.transform.localScale = effect.transform.localScale * scale;
        foreach (Renderer renderer in effect.GetComponentsInChildren<Renderer>(true))
        {
            renderer.sortingLayerName = sortingLayerName;
            renderer.sortingOrder = sortingOrder;
        }
        foreach (ParticleSystem particle in effect.GetComponentsInChildren<ParticleSystem>(true))
        {
            particle.Play();
        }
        if (autoDestroy)
        {
            effect.AddComponent<ParticleAutoDestruction>();
        }
        return effect;
    }
}
