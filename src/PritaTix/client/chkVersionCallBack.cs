/*
 * Version-check callbacks; one also passes isOpenWnd and isNeenDirectDownLoad flags, while the
 * _DirectLoad form passes only message and result.
 */
namespace PritaTix.client
{
    public delegate void chkVersionCallBack(string msg, NetRequestCallBack result, bool isOpenWnd, bool isNeenDirectDownLoad);

    //@time 2021年12月21日 @des 返回后直接下载更新
    public delegate void chkVersionCallBack_DirectLoad(string msg, NetRequestCallBack result);
}
