/*
 * Lists network request outcomes grouped by operation: login, version check, swing list sync,
 * uploads, user info sync and activation. Only preLoginError is pinned to 0 and the rest number on
 * from it, so inserting a member shifts every later value.
 */
namespace PritaTix.client
{
    public enum NetRequestCallBack
    {
        preLoginError = 0,
        LoginError,
        LoginSuccess,
        ChkVersionError,
        ChkVersionSuccess,
        synSwingDataList_DataNull,
        synSwingDataList_Error,
        synSwingDataList_Success,
        uploadSwingData_Error,
        uploadSwingData_Success,
        uploadSwingData_Already,
        uploadRadarData_Error,
        uploadRadarData_Success,
        uploadRadarData_Already,
        uploadSnapShot_Error,
        uploadSnapShot_Success,
        uploadSnapShot_Already,
        uploadSnapShot_NotExist,
        syncUserInfo_Error,
        syncUserInfo_Success,
        userActivation_NetError,
        userActivation_ParseError,
        userActivation_Success,
    }
}
