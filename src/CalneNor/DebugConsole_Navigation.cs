/*
 * Forwards the navigation buttons' minimize, ads and logs actions to the console, which does the
 * page switching.
 */
using UnityEngine;

namespace CalneNor
{
    public class DebugConsole_Navigation : MonoBehaviour
    {
        private DebugConsole_Console console;

        void Start()
        {
            // The console must exist in the scene under this exact name when Start runs.
            console = GameObject.Find("DebugConsole_Console").GetComponent<DebugConsole_Console>();
        }

        public void ButtonClickMinimize()
        {
            console.OnMinimize();
        }

        public void ShowAdContent()
        {
            console.ShowAdContent();
        }

        public void ShowLogsContent()
        {
            console.ShowLogsContent();
        }

        void Update()
        {

        }
    }
}
