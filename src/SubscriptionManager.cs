/*
 * Decides whether a subscription is active by comparing a stored expiry, in epoch seconds, with an
 * estimate of the current server time. Init subscribes to WJUtils.OnSubscription, starts a
 * coroutine that fetches server time from one of two addresses, and checks validity right away;
 * the request has only been sent by then, so that first check uses the device's UTC clock. After a
 * successful fetch, GetServerTimeNow returns the fetched value plus the real time elapsed since,
 * and MTUtils uses GetServerDateTimeNow for all its timers.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

/// <summary>
/// 订阅相关工具类
/// </summary>
public class SubscriptionManager : MonoSingleton<SubscriptionManager>
{
    // 服务器短连接地址 1
    private static readonly string timeServer1 = "http://time1.timeserver.example/tm";
    // 服务器短连接地址 2
    private static readonly string timeServer2 = "http://time2.timeserver.example/tm";

    /// <summary>
    /// Static, so at most one request to the other address is made per process, after the first
    /// network error.
    /// </summary>
    private static bool firstTimeServerTry = true;

    /// <summary>
    /// 记录启动时间
    /// </summary>
    private static int startupTime = 0;
    /// <summary>
    /// 记录服务器时间
    /// </summary>
    private static int serverTime = 0;

    /// <summary>
    /// 是否继续生效
    /// </summary>
    private bool m_IsVaild = false;
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        WJUtils.OnSubscription += new System.Action<string>(MyOnSubscription);

        // Picks either address with equal chance: Random.Range(0, 10) returns 0 to 9, and even
        // values choose the first.
        StartCoroutine(GetRequest((Random.Range(0, 10) % 2 == 0) ? timeServer1 : timeServer2));         //暂时先使用随机访问一遍两个服务器地址做负载均衡的策略

        // The expiry is stored in PlayerPrefs as epoch seconds; the default 0 is never greater
        // than the current time, so with nothing stored the state starts invalid.
        int expiredTimeKey = PlayerPrefs.GetInt("Subscription_Expire_Time", 0);
        int nowTime = GetServerTimeNow();
        if (nowTime < expiredTimeKey)
        {
            Debug.Log("Subscription Valid.");
            m_IsVaild = true;
        }
        else
        {
            Debug.Log("Subscription Expired.");
            m_IsVaild = false;
        }
    }

    /// <summary>
    /// 获取服务器时间
    /// </summary>
    /// <param name="uri"></param>
    /// <returns></returns>
    IEnumerator GetRequest(string uri)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(uri))
        {
            yield return webRequest.SendWebRequest();

            // Only a network error triggers the request to the other address; a successful
            // response body is parsed with int.Parse, which throws on non-numeric text.
            if (webRequest.isNetworkError)
            {
                if (firstTimeServerTry == true)        //如果是第一次访问网络，则
                {
                    firstTimeServerTry = false;
                    StartCoroutine(GetRequest((uri.Equals(timeServer1)) ? timeServer2 : timeServer1));
                }
                else
                {
                    Debug.Log("Failed To Get Server Time.");
                }
            }
            else
            {
                serverTime = int.Parse(webRequest.downloadHandler.text);
                // startupTime is kept at 1 or more because GetServerTimeNow treats 0 as "not
                // fetched yet".
                if (Time.time < 1)
                {
                    startupTime = 1;
                }
                else
                {
                    startupTime = (int)Time.time;
                }
            }
        }
    }

    /// <summary>
    /// 获取当前服务器时间
    /// </summary>
    /// <returns></returns>
    private int GetServerTimeNow()
    {
        // Until both values are set, falls back to the device clock as seconds since the Unix
        // epoch in UTC. After that, the estimate is the fetched value plus the whole seconds
        // elapsed since the fetch: for value S fetched at startupTime 5, a call at
        // realtimeSinceStartup 65.4 returns S + 60.
        if (startupTime == 0 || serverTime == 0)
        {
            System.DateTime Year1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            System.TimeSpan span = System.DateTime.UtcNow - Year1970;
            return (int)span.TotalSeconds;
        }

        return serverTime + (int)(Time.realtimeSinceStartup - startupTime);
    }

    /// <summary>
    /// 支付成功回调
    /// </summary>
    /// <param name="time"></param>
    private void MyOnSubscription(string time)
    {
        // Null, empty and "0" are ignored and leave the state unchanged; an unparsable value
        // becomes 0, is not stored, and marks the subscription expired.
        if (!string.IsNullOrEmpty(time) && !time.Equals("0")) //成功时，才会返回过期时间
        {
            int expireTime;
            try
            {
                expireTime = int.Parse(time);
            }
            catch
            {
                expireTime = 0;
            }

            if (expireTime > 0)
            {
                // Only a positive expiry is stored; validity below is judged against the value
                // just parsed, not the stored one.
                PlayerPrefs.SetInt("Subscription_Expire_Time", expireTime);
            }
            Debug.Log("Subscription_Expire_Time:" + expireTime);

            int nowTime = GetServerTimeNow();
            if (nowTime < expireTime)
            {
                Debug.Log("Subscription Valid.");
                m_IsVaild = true;
            }
            else
            {
                Debug.Log("Subscription Expired.");
                m_IsVaild = false;
            }
            Debug.Log("ServerTimeNow:" + nowTime);
        }
    }

    private const int _ACTION_VOID_CHECK_SUBSCRIPTION = 128;
    //获取当前所有的订阅信息
    public void CheckSubscriptionActive()
    {
        // Calls the platform action with an empty argument; this method does not update m_IsVaild
        // itself.
        WJUtils.CallAction_Void(_ACTION_VOID_CHECK_SUBSCRIPTION, "");
    }

    /// <summary>
    /// 当前是否有效
    /// </summary>
    /// <returns></returns>
    public bool IsValid()
    {
        return m_IsVaild;
    }

    /// <summary>
    /// 获取过期的世界时间
    /// </summary>
    /// <returns></returns>
    public System.DateTime GetExpireDataTime()
    {
        // Moves the seconds left on the server clock onto the local clock: if the stored expiry is
        // 3600 s after the server estimate, the result is DateTime.Now plus one hour. With no
        // stored expiry the key reads 0, giving a time as far before now as the current epoch
        // seconds.
        int expiredTimeKey = PlayerPrefs.GetInt("Subscription_Expire_Time", 0);
        int nowTime = GetServerTimeNow();
        int timeDecrease = expiredTimeKey - nowTime;
        return System.DateTime.Now.AddSeconds(timeDecrease);
    }




    //获取服务器的世界时间
    public System.DateTime GetServerDateTimeNow()
    {
        // Builds a UTC DateTime from the epoch-seconds estimate, so it follows the same
        // device-clock fallback as GetServerTimeNow.
        System.DateTime Year1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return Year1970.AddSeconds(GetServerTimeNow());
    }
}
