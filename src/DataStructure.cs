/*
 * Plain data records with public fields and defaults: block-out time windows, user accounts with
 * feature lists, client machine details, login and leave events, and version manifests listing
 * changed files. Enums give the kind of file change and the kind of log event.
 */
using System.Collections.Generic;

/// <summary>
/// 禁停时间数据
/// </summary>
public class BlockBoxTimeData
{
    public string _id = "0";
    public bool active = false;
    /// <summary>
    /// All three times default to -1 until assigned.
    /// </summary>
    public long starttime = -1;
    public long endtime = -1;
    public long servertime = -1;
}

/// <summary>
/// 用户账号
/// </summary>
public class UserData
{
    public string _id = "";
    public string password = "";

    public List<string> featurelist = new List<string>();
}

/// <summary>
/// 用户电脑信息
/// </summary>
public class UserInfoData
{
    public string _id = "";
    public string devicename = "";
    public string userhostaddress = "";

    public string processortype = "";
    public string systemmemorysize = "";
    public string operatingsystem = "";
    public string graphicsdevicename = "";
    public string graphicsdevicetype = "";
    public string graphicsmemorysize = "";

}

/// <summary>
/// 用户登录时间
/// </summary>
public class UserLoginData
{
    public string userid = "";
    /// <summary>
    /// Starts as the first WebLogType member, 登录.
    /// </summary>
    public WebLogType type = WebLogType.登录;
    public long time = 0;
    public string blockinstancecursor = "";
}

/// <summary>
/// 版本消息
/// </summary>
public class VersionData
{
    public string _id = "0";
    public int version = 0;
    public int lastforcedupdate = 0;
    public List<VersionFile> filelist = new List<VersionFile>();
    public string versiontext = "";
}

public class VersionFile
{
    /// <summary>
    /// No initializer, so it defaults to the enum's zero member, FileType.NULL.
    /// </summary>
    public FileType type;
    public string file;
    public long lastwritetime;
    /// <summary>
    /// -1 until set, unlike the zero default of VersionData.version.
    /// </summary>
    public int version = -1;
}

public enum FileType
{
    NULL, 添加, 修改, 删除
}

public enum WebLogType
{
    登录, 离开
}
