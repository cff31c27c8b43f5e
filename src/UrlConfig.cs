/*
 * Keeps the client's service addresses as mutable static strings. These are fixed full URLs for
 * login, logout, data checks and uploads, plus computed endpoints formed by adding a name to
 * baseUrl. UrlAddress inherits the same members under another name.
 */
using UnityEngine;

public class UrlConfig
{
    /// <summary>
    /// Empty until assigned, so the computed endpoints below return only their bare names, and
    /// because it is joined with no separator it must end with one.
    /// </summary>
    public static string baseUrl = string.Empty; // 直接发数据上传的url

    //Http配置
    public static string LoginUrl = "http://192.168.2.240:8080/myswservice/client/login";   //客户端登陆Url

    public static string LogoutUrl = "http://192.168.2.240:8080/myswservice/client/logout"; //客户端登出Url

    public static string UserDataCheckUrl = "http://192.168.2.240:8080/myswservice/client/userDataCheck";  //比对客户端数据是否一致

    public static string UpLoadSwingDataCheckUrl = "http://192.168.2.240:8080/myswservice/client/uploadFileCheck";

    public static string UpLoadSwingDataUrl = "http://192.168.2.240:8080/myswservice/client/uploadSwingData"; //上传数据url

    /// <summary>
    /// This is the same address as the swing upload URL.
    /// </summary>
    public static string UpdateSwingDataUrl = "http://192.168.2.240:8080/myswservice/client/uploadSwingData";

    public static string UpLoadCommentDataUrl = "http://192.168.2.240:8080/myswservice/client/uploadComment";

    public static string UpdateCommentDataUrl = string.Empty;

    public static string UpLoadSnapShotUrl = "http://192.168.2.240:8080/myswservice/client/uploadSnapShot";

    public static string UpdateSnapShotDataUrl = string.Empty;

    // NetSynchronization's endpoints (as UrlAddress), under the same base address.
    public static string PreLogin { get { return baseUrl + "preLogin"; } }
    /// <summary>
    /// Each getter reads baseUrl again on every access, so changing baseUrl later redirects all
    /// these endpoints.
    /// </summary>
    public static string Login { get { return baseUrl + "userLogin"; } }
    public static string Activation { get { return baseUrl + "activation"; } }
    public static string checkLogin { get { return baseUrl + "checkLogin"; } }
    public static string chkVersion { get { return baseUrl + "chkVersion"; } }
    public static string syncSwingDataList { get { return baseUrl + "syncSwingDataList"; } }
    public static string syncUserInfo { get { return baseUrl + "syncUserInfo"; } }
}

/// <summary>
/// NetSynchronization's name for the server endpoints: the same list as UrlConfig.
/// </summary>
public class UrlAddress : UrlConfig
{
}
