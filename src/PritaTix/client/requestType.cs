/*
 * Names network request kinds, from preLogin (0) to uploadRadarData (7).
 */
namespace PritaTix.client
{
    public enum requestType
    {
        preLogin = 0,
        login,
        chkVersin,
        syncSwingDataList,
        syncUserInfo,
        uploadSwingData,
        uploadSnapshot,
        uploadRadarData,
    }
}
