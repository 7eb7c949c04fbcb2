/*
 * Exposes SetActive to show or hide the input object; Start and Update are empty.
 */
using UnityEngine;

namespace CalneNor
{
    public class DebugConsole_Input : MonoBehaviour
    {
        void Start()
        {

        }

        public void SetActive(bool _state)
        {
            gameObject.SetActive(_state);
        }

        void Update()
        {

        }
    }
}
