/*
 * Empty virtual Start, Show, Destroy and Update hooks, so a derived content page overrides only
 * what it needs.
 */
using UnityEngine;

namespace CalneNor
{
    public class DebugConsole_ContentBase : MonoBehaviour
    {
        public virtual void Start()
        {

        }

        public virtual void Show()
        {

        }

        public virtual void Destroy()
        {

        }

        public virtual void Update()
        {

        }
    }
}
