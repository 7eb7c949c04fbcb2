/*
 * Switches the console's content area. Every navigation entry point first hides the ads page and
 * calls its Destroy. Only ShowAdContent then reactivates that page and calls Show.
 */
using UnityEngine;

namespace CalneNor
{
    public class DebugConsole_Console : MonoBehaviour
    {
        private DebugConsole_ContentAds content_ads;

        void Start()
        {
            // Resolved once by GameObject name, so the scene object must keep that exact name.
            content_ads = GameObject.Find("DebugConsole_ContentAds").GetComponent<DebugConsole_ContentAds>();

            DeactiveAllContent();
        }

        public void SetActive(bool _state)
        {
            gameObject.SetActive(_state);
        }

        public void Show()
        {

        }

        public void Close()
        {

        }

        public void OnMinimize()
        {
            DeactiveAllContent();
        }

        public void ShowAdContent()
        {
            DeactiveAllContent();
            content_ads.SetActive(true);
            content_ads.Show();
        }

        public void ShowLogsContent()
        {
            DeactiveAllContent();
        }

        private void DeactiveAllContent()
        {
            // Guards calls that arrive before Start has cached the page.
            if (content_ads != null)
            {
                content_ads.SetActive(false);
                content_ads.Destroy();
            }
        }

        void Update()
        {

        }
    }
}
