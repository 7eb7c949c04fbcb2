/*
 * Holds one row of app settings per sales channel, keyed by the channel name the native bridge
 * reports: the package name, the app id and the parents' page. The table is built in memory the
 * first time Dic or Tem runs. Tem joins its arguments with colons and looks up that exact key, so a
 * single channel name finds its row and an unknown channel gives null.
 */
using System.Collections.Generic;

public class CommonTemplate {

    /// <summary>
    /// The channel name, the same string as the dictionary key of the row.
    /// </summary>
    public string key;
    public string PACKAGE_NAME;
    public string THIS_APP_ID;
    public string URL_FOR_PARENTS;

    protected static Dictionary<string, CommonTemplate> msData = new Dictionary<string, CommonTemplate>();

    protected static bool msIsInit = false;

    /// <summary>
    /// Every channel sells the same app, so the rows differ only in their key. "DEFAULT" is the
    /// channel of a build made for no store in particular.
    /// </summary>
    public static Dictionary<string, CommonTemplate> Dic() {
        if (!msIsInit) {
            msIsInit = true;

            CommonTemplate item = new CommonTemplate();
            item.key = "DEFAULT";
            item.PACKAGE_NAME = "com.example.app.smolsiesmycutepethouse.free";
            item.THIS_APP_ID = "com.example.app.smolsiesmycutepethouse.free";
            item.URL_FOR_PARENTS = "https://www.publisher.example/";
            msData.Add(item.key, item);

            item = new CommonTemplate();
            item.key = "HUAWEI";
            item.PACKAGE_NAME = "com.example.app.smolsiesmycutepethouse.free";
            item.THIS_APP_ID = "com.example.app.smolsiesmycutepethouse.free";
            item.URL_FOR_PARENTS = "https://www.publisher.example/";
            msData.Add(item.key, item);

            item = new CommonTemplate();
            item.key = "HUAWEI_GAME";
            item.PACKAGE_NAME = "com.example.app.smolsiesmycutepethouse.free";
            item.THIS_APP_ID = "com.example.app.smolsiesmycutepethouse.free";
            item.URL_FOR_PARENTS = "https://www.publisher.example/";
            msData.Add(item.key, item);

            item = new CommonTemplate();
            item.key = "OPPO";
            item.PACKAGE_NAME = "com.example.app.smolsiesmycutepethouse.free";
            item.THIS_APP_ID = "com.example.app.smolsiesmycutepethouse.free";
            item.URL_FOR_PARENTS = "https://www.publisher.example/";
            msData.Add(item.key, item);

            item = new CommonTemplate();
            item.key = "VIVO";
            item.PACKAGE_NAME = "com.example.app.smolsiesmycutepethouse.free";
            item.THIS_APP_ID = "com.example.app.smolsiesmycutepethouse.free";
            item.URL_FOR_PARENTS = "https://www.publisher.example/";
            msData.Add(item.key, item);

            item = new CommonTemplate();
            item.key = "TOUTIAO";
            item.PACKAGE_NAME = "com.example.app.smolsiesmycutepethouse.free";
            item.THIS_APP_ID = "com.example.app.smolsiesmycutepethouse.free";
            item.URL_FOR_PARENTS = "https://www.publisher.example/";
            msData.Add(item.key, item);
        }
        return msData;
    }

    public static CommonTemplate Tem(params object[] keys) {
        Dic();
        System.Text.StringBuilder sb = new System.Text.StringBuilder(keys[0].ToString());
        for (int i = 1; i < keys.Length; i++) {
            sb.Append(":").Append(keys[i].ToString());
        }
        CommonTemplate item;
        if (msData.TryGetValue(sb.ToString(), out item)) {
            return item;
        }
        return null;
    }

}
