/*
 * The game's CalneNor object, made the first time instance is read and kept across scene loads. It
 * carries what the rewarded-video and purchase code share: the kind of reward being offered, the
 * result of the last rewarded video and the codes of the purchase in progress. When the bridge
 * closes a rewarded video, currentGetFreeKey becomes that video's key if the reward was granted, or
 * "GetFreeFailed" if not; the scene that asked polls it and resets it to "".
 */
using UnityEngine;

namespace CalneNor
{
    public class CalneNor : MonoBehaviour
    {
        private static CalneNor s_instance;

        public static CalneNor instance
        {
            get
            {
                if (s_instance == null)
                {
                    GameObject go = new GameObject("CalneNor");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<CalneNor>();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Set before each rewarded video; the analytics events send it as an int.
        /// </summary>
        public GetFreeType getFreeType;

        public string currentGetFreeKey = "";

        /// <summary>
        /// Product and source codes of the purchase in progress, for the purchase failure events.
        /// </summary>
        public int iapType;
        public int iapSource;

        public void SetIapData(int _iapType, int _iapSource)
        {
            iapType = _iapType;
            iapSource = _iapSource;
        }

        void OnEnable()
        {
            WJUtils.OnGetFreeRewardVideoClose += OnGetFreeRewardVideoClose;
        }

        void OnDisable()
        {
            WJUtils.OnGetFreeRewardVideoClose -= OnGetFreeRewardVideoClose;
        }

        private void OnGetFreeRewardVideoClose(string _key, int _rewarded)
        {
            currentGetFreeKey = _rewarded > 0 ? _key : "GetFreeFailed";
        }
    }
}
