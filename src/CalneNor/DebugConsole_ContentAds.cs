/*
 * The ads page of the debug console. The console finds it by its object's name, shows it with
 * SetActive and Show, and hides it with SetActive and Destroy.
 */
namespace CalneNor
{
    public class DebugConsole_ContentAds : DebugConsole_ContentBase
    {
        public void SetActive(bool _state)
        {
            gameObject.SetActive(_state);
        }
    }
}
