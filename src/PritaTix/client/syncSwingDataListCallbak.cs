/*
 * Returns synced swing list data as a string with the result.
 */
namespace PritaTix.client
{
    public delegate void syncSwingDataListCallbak(string strData, NetRequestCallBack result);
}
