/*
 * Makes sure its own GameObject is active when Start runs.
 */
using UnityEngine;

public class TorvilorHealthNotice : MonoBehaviour
{
    public bool mNeedShow = false;

    void Start()
    {
        gameObject.SetActive(true);
    }
}
