/*
 * Assigns each user to a persisted A/B test group and exposes checks on that group, plus helpers
 * that read 3D points from a text asset and pull price and currency details from the product info
 * list. The test runs only when WJUtils.GetChannelName() returns one specific channel name;
 * otherwise every IsXType check returns true. GetCurrentABType lazily runs InitABConfVersion,
 * which resolves the group in a fixed order: users flagged by IsOldUser go to AType, then a group
 * saved in PlayerPrefs is reused, then a new group is drawn from the device UID. The result is
 * cached in the static sABType, so later calls return early.
 */
using AssetBundleBrowser.AssetBundlePacker;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeerCSUtils
{

    /// <summary>
    /// PlayerPrefs key read by IsOldUser; a stored 1 under it marks the user as old and sends them
    /// to AType.
    /// </summary>
    public const string oldUser_ABTESTSIGN = "A_BTEST_2.0.2";


    /// <summary>
    /// PlayerPrefs key that SetInstallABConfVersion sets to 1 when the test is on; IsOldUser does
    /// not read it.
    /// </summary>
    public const string ABTESTSIGN = "A_BTEST_2.0.4";


    //key
    private const string SAVE_ABCONFVERSION_KEY = "Smolsies_ABConfVersion204";

    private const string ABCONFVERSION_INSTALL_KEY = "Smolsies_InstallABConfVersion";

    private const string ABCONFVERSION_INSTALL_DEFAULT_VALUE = "0000";


    /// <summary>
    /// 当前用户被分配到的AB测试版本，包括新用户和老用户，
    /// </summary>
    public static ABConfVersionType sABType = ABConfVersionType.NoneType;
    //该值是上一个版本的测试用户的值，用来讲老玩家进行定向测试
    private static ABConfVersionType sOldUser = ABConfVersionType.NoneType;


    /// <summary>
    /// The int values matter: the group is persisted as its int, GetABConfVersionEndNumString
    /// returns that int as text, and the UID split only produces 0 to 2 (AType to CType). NoneType
    /// is the "not yet resolved" value.
    /// </summary>
    public enum ABConfVersionType
    {
        AType = 0,
        BType = 1,
        CType = 2,
        DType = 3,
        EType = 4,
        OldUserType = 5,
        NoneType = 6
    }


    /// <summary>
    /// When this is false, InitABConfVersion logs and returns without resolving a group, and every
    /// IsXType property returns true.
    /// </summary>
    public static bool IsOpenABTest
    {
        get
        {
            return WJUtils.GetChannelName() == "TOUTIAO";
        }

    }

    /// <summary>
    /// With the test off, code branching on these properties sees every group at once. With it on,
    /// they compare against sABType without initializing, so all of them stay false until
    /// GetCurrentABType or ChangeDeviceABConfVersion has run.
    /// </summary>
    public static bool IsAType
    {
        get
        {
            if (!IsOpenABTest)
            {
                return true;
            }

            return sABType == ABConfVersionType.AType;
        }
    }

    public static bool IsBType
    {
        get
        {
            if (!IsOpenABTest)
            {
                return true;
            }

            return sABType == ABConfVersionType.BType;
        }
    }

    public static bool IsCType
    {
        get
        {
            if (!IsOpenABTest)
            {
                return true;
            }
            return sABType == ABConfVersionType.CType;
        }
    }

    public static bool IsDType
    {
        get
        {
            if (!IsOpenABTest)
            {
                return true;
            }
            return sABType == ABConfVersionType.DType;
        }
    }
    public static bool IsEType
    {
        get
        {
            if (!IsOpenABTest)
            {
                return true;
            }
            return sABType == ABConfVersionType.EType;
        }
    }

    //需要读取AB测试的版本类型，来返回值
    private static void InitABConfVersion()
    {
        // The old-user check runs before the saved value is applied, so an old user is forced to
        // AType and that choice overwrites any saved group; only new users reuse a saved group or
        // fall through to the UID split.
        if (!IsOpenABTest)
        {
            Debug.LogError("AB测试已关闭，若需要进行AB测试请开启！！！！！！！！！");
            return;
        }
        // Once a group is cached, PlayerPrefs and the UID are not consulted again in this process.
        if (sABType != ABConfVersionType.NoneType)
        {
            return;
        }
        // -1 means "nothing saved"; the values this class stores are enum members, none of which
        // is negative.
        int savedType = PlayerPrefs.GetInt(SAVE_ABCONFVERSION_KEY, -1);

        if (IsOldUser())
        {
            sABType = ABConfVersionType.AType;
            PlayerPrefs.SetInt(SAVE_ABCONFVERSION_KEY, (int)sABType);
            PlayerPrefs.Save();

            Debug.Log("<color=red>当前用户为老用户，将直接分配到A组</color>");
            Debug.Log("<color=yellow>当前项目的AB测试版本为：</color><color=#69d7f7>" + sABType.ToString() + "</color>");
            return;
        }
        if (savedType != -1)
        {
            // The stored int is cast back without a range check, so a group set through
            // ChangeDeviceABConfVersion is restored as is.
            sABType = (ABConfVersionType)savedType;


            Debug.Log("<color=yellow>当前项目的AB测试版本为：</color><color=#69d7f7>" + sABType.ToString() + "</color>");
            return;
        }

        InitABConfVersionByDeviceUID();
    }

    /// <summary>
    /// Only debug builds write the IsTestOldUser flag (1 or 0) and save it; release builds leave
    /// PlayerPrefs untouched.
    /// </summary>
    public static void SetIsTestOldUser(bool value)
    {
        if (Debug.isDebugBuild)
        {
            if (value)
            {
                PlayerPrefs.SetInt("IsTestOldUser", 1);
            }
            else
            {
                PlayerPrefs.SetInt("IsTestOldUser", 0);
            }
            PlayerPrefs.Save();
        }
    }


    //是否是老用户
    private static bool IsOldUser()
    {
        if (sOldUser != ABConfVersionType.NoneType)
        {
            if (sOldUser == ABConfVersionType.OldUserType)
            {
                return true;
            }

            return false;
        }

        // A user is old when 1 is stored under either oldUser_ABTESTSIGN or the literal key
        // "2.0.3"; any other value, or a missing key, counts as new.
        bool isOldUser = false;

        if (PlayerPrefs.GetInt(oldUser_ABTESTSIGN, 0) == 1)
        {
            isOldUser = true;
        }
        if (PlayerPrefs.GetInt("2.0.3", 0) == 1)
        {
            isOldUser = true;
        }

        return isOldUser;
    }




    //通过UID来进行AB测试的分配
    private static void InitABConfVersionByDeviceUID()
    {
        // Only the last six characters of the UID are used; a UID shorter than six characters
        // makes Substring throw ArgumentOutOfRangeException.
        string Uid = WJUtils.GetDeviceUID();
        Uid = Uid.Substring(Uid.Length - 6, 6);
        int uidNumber;
        // Any hex letter switches the six characters to base-16 parsing; all-digit strings are
        // read as decimal. Example: "00012a" parses as 0x12A = 298, and 298 % 3 = 1 gives BType;
        // "000300" gives 300 % 3 = 0, AType. Any other character makes the parse throw
        // FormatException.
        if (Uid.Contains("A") || Uid.Contains("B") || Uid.Contains("C") || Uid.Contains("D") || Uid.Contains("E") || Uid.Contains("F") ||
            Uid.Contains("a") || Uid.Contains("b") || Uid.Contains("c") || Uid.Contains("d") || Uid.Contains("e") || Uid.Contains("f"))
        {
            uidNumber = Convert.ToInt32(Uid, 16);
        }
        else
        {
            uidNumber = int.Parse(Uid);
        }


        Debug.LogError("当前UID后六位为:" + uidNumber);
        // Six hex digits are at most 0xFFFFFF, so the value fits in an int, and for non-negative
        // input the remainder is 0, 1 or 2.
        uidNumber = uidNumber % 3;

        //下面为每一个AB用户的比例配置
        int AProportion = 1;
        int BProportion = 1;
        int CProportion = 1;
        // The proportions must be non-negative and sum to the modulus 3; otherwise they are reset
        // to 1 each.
        if (AProportion + BProportion + CProportion != 3 ||
                AProportion < 0 || BProportion < 0 || CProportion < 0)
        {

            Debug.LogError("DeerCSUrils:InitABConfVersionByDeviceUID， 比例配置错误，请检查比例配置，四个比例配置之和应该为4");
            Debug.LogError("因为比例错误，现在将强制将比例转为，A组：1，B组：1，C组：1，D组：1, E组：1");
            AProportion = 1;
            BProportion = 1;
            CProportion = 1;
        }

        // Each group owns the half-open range [start, start + proportion) of remainders, laid end
        // to end in the order A, B, C; with 1/1/1, remainder 0 gives AType, 1 gives BType and 2
        // gives CType.
        if (uidNumber >= 0 && uidNumber < AProportion)
        {
            sABType = ABConfVersionType.AType;
        }
        else if (uidNumber >= AProportion && uidNumber < AProportion + BProportion)
        {
            sABType = ABConfVersionType.BType;
        }
        else if (uidNumber >= AProportion + BProportion && uidNumber < AProportion + BProportion + CProportion)
        {
            sABType = ABConfVersionType.CType;
        }


        Debug.Log("<color=yellow>当前项目的AB测试版本为：</color><color=#69d7f7>" + sABType.ToString() + "</color>");

        // The drawn group is saved, so later launches take the savedType branch instead of drawing
        // again.
        PlayerPrefs.SetInt(SAVE_ABCONFVERSION_KEY, (int)sABType);
        PlayerPrefs.Save();
    }






    /// <summary>
    /// 记录应用安装个版本的AB测试信息
    /// </summary>
    public static void SetInstallABConfVersion()
    {
        // Marks the running Application.version with 1, which GetInstallABConfVersion reads back;
        // the ABTESTSIGN flag is set only when the test is on, after the explicit Save.
        PlayerPrefs.SetInt(Application.version, 1);
        PlayerPrefs.Save();
        if (IsOpenABTest)
        {
            PlayerPrefs.SetInt(ABTESTSIGN, 1);
        }

        Debug.LogError("Current Application version : " + Application.version);
    }


    /// <summary>
    /// 获取应用安装时间的AB测试配置
    /// </summary>
    /// <returns></returns>
    public static int GetInstallABConfVersion()
    {
        // Returns 1 if SetInstallABConfVersion ran under the current Application.version,
        // otherwise 0.
        return PlayerPrefs.GetInt(Application.version, 0);
    }


    //只能在debug版本调用此方法强制来改AB类型
    public static void ChangeDeviceABConfVersion(ABConfVersionType type)
    {
        // Does nothing when the test is off or in a release build.
        if (!IsOpenABTest)
        {
            Debug.LogError("AB测试已关闭，若需要进行AB测试请开启！！！！！！！！！");
            return;
        }
        if (Debug.isDebugBuild)
        {
            // Normal resolution, with any PlayerPrefs write it makes, runs before the override.
            // The override then replaces both the cached and the saved group, and since sABType is
            // no longer NoneType, later InitABConfVersion calls keep it.
            InitABConfVersion();
            sABType = type;

            PlayerPrefs.SetInt(SAVE_ABCONFVERSION_KEY, (int)sABType);
            PlayerPrefs.Save();

            Debug.LogWarning("<color=yellow>当前项目的AB测试版本被强制修改了，请注意是否为测试操作：</color>\n<color=#69d7f7>" + sABType.ToString() + "</color>");
            WJUtils.ShowMessageBox("当前项目的AB测试被强制修改为了：\n" + sABType.ToString() + "\n重启生效");
        }
    }


    //获取当前用户的AB测试的类型
    public static ABConfVersionType GetCurrentABType()
    {
        // With the test off, InitABConfVersion leaves sABType untouched, so this normally returns
        // NoneType and logs the error.
        InitABConfVersion();
        if (sABType == ABConfVersionType.NoneType)
        {
            Debug.LogError("AB测试数据初始化失败，请检查 DeerCSUtils.InitABConfVersion，查找原因");
        }
        return sABType;
    }
    /// <summary>
    /// 获取当前用户的AB测试的类型的最后的数字
    /// </summary>
    /// <returns></returns>
    public static string GetABConfVersionEndNumString()
    {

        // Reads sABType without initializing, so before GetCurrentABType runs it yields "6"
        // (NoneType); old users always yield "5", although their group is AType.
        int proNumber = (int)sABType;
        if (IsOldUser())
        {
            proNumber = (int)ABConfVersionType.OldUserType;
        }
        return proNumber.ToString();
    }





    /// <summary>
    /// 从文本文件中读取点位
    /// </summary>
    /// <param name="path"></param>
    /// <param name="posNum"></param>
    /// <returns></returns>
    public static Vector3 GetPositionWithTextFile(string path, int posNum)
    {
        // Loads and parses the whole file on every call; a posNum outside the list throws
        // ArgumentOutOfRangeException.
        return GetPositionListByPath(path)[posNum];
    }


    public static List<Vector3> GetPositionListByPath(string path)
    {
        List<Vector3> outPosList = new List<Vector3>();
        TextAsset textAsset = ResourcesManager.LoadByRelativePath(path) as TextAsset;
        // Records are separated by '!' and each holds "x,y,z"; empty records, such as the one
        // after a trailing '!', are skipped. Example: "1,2,3!4.5,0,-1!" yields (1,2,3) and
        // (4.5,0,-1). Fields beyond the third are ignored, fewer than three throw
        // IndexOutOfRangeException, and float.Parse follows the current culture.
        foreach (string s in textAsset.text.Split('!'))
        {
            if (s != "")
            {
                string[] posS = s.Split(new char[] { ',' });
                Vector3 pos = new Vector3();
                pos.x = float.Parse(posS[0]);
                pos.y = float.Parse(posS[1]);
                pos.z = float.Parse(posS[2]);
                outPosList.Add(pos);
            }
        }

        return outPosList;
    }


    /// <summary>
    /// Runs the list overload on the list returned by WJUtils.GetProductInfoList().
    /// </summary>
    public static string GetProductNumericPriceByIapId(string iapId, bool isMagicTavern)
    {
        //既然老的方法没加这个类型的参数，那老项目就不用再测试了，这里加一个参数，使用新的方法，少写一句代码
        return GetProductNumericPriceByIapId(WJUtils.GetProductInfoList(), iapId, isMagicTavern);
    }

    public static string GetProductNumericPriceByIapId(List<object> productInfoList, string iapId, bool isMagicTavern)
    {
        // Each entry is cast to Dictionary<string, object>, so an entry of another type throws
        // InvalidCastException, and an entry without "productID" throws KeyNotFoundException.
        foreach (Dictionary<string, object> productInfo in productInfoList)
        {
            if ((string)productInfo["productID"] == iapId)
            {
                // The numeric field is preferred. With the flag set, the price is returned in
                // hundredths as an integer string: 4.99f * 100 ≈ 498.99998, which Convert.ToInt32
                // rounds to "499". Without the flag, it is formatted with two decimals in the
                // invariant culture, e.g. "4.99".
                if (productInfo.ContainsKey("productPriceNumber"))
                {
                    if (isMagicTavern)
                    {
                        return Convert.ToInt32((Convert.ToSingle(productInfo["productPriceNumber"])) * 100).ToString();
                    }
                    else
                    {
                        return ((float)Convert.ToSingle(productInfo["productPriceNumber"])).ToString("F2", System.Globalization.CultureInfo.InvariantCulture);  //为了csv，不显示千分位，只显示小数点后两位
                    }

                }
                //old
                string origPrice = (string)productInfo["productPrice"];
                // Used for entries without productPriceNumber: leading non-digit characters such
                // as a currency symbol are skipped, so "$4.99" gives pos 1 and parses "4.99". The
                // rest must parse as a number in the current culture or Convert.ToSingle throws;
                // if there is no digit at all, the search moves on to the next entry.
                int pos = 0;
                foreach (char c in origPrice)
                {
                    if (c >= '0' && c <= '9')
                        break;
                    pos++;
                }
                if (pos < origPrice.Length)
                {
                    if (isMagicTavern)
                    {
                        return Convert.ToInt32((Convert.ToSingle(origPrice.Substring(pos)) * 100)).ToString();
                    }
                    else
                    {
                        return ((float)Convert.ToSingle(origPrice.Substring(pos))).ToString("F2", System.Globalization.CultureInfo.InvariantCulture);  //为了csv，不显示千分位，只显示小数点后两位
                    }
                }
            }
        }

        // Returned when no matching entry yields a price.
        return "0";
    }

    public static string GetProductCurrencyCodeByIapId(List<object> productInfoList, string iapId)
    {
        // Returns the code from the first entry with a matching id that has productCurrencyCode; a
        // match without that field does not stop the search, and "USD" is returned when nothing is
        // found.
        foreach (Dictionary<string, object> productInfo in productInfoList)
        {
            if ((string)productInfo["productID"] == iapId)
            {
                if (productInfo.ContainsKey("productCurrencyCode"))
                {
                    return (string)productInfo["productCurrencyCode"];
                }
            }
        }

        return "USD";
    }

    public static string GetProductCurrencyCodeByIapId(string iapId)
    {
        return GetProductCurrencyCodeByIapId(WJUtils.GetProductInfoList(), iapId);
    }



}
