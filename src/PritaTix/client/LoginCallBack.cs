/*
 * Reports a login message with its NetRequestCallBack result.
 */
namespace PritaTix.client
{
    public delegate void LoginCallBack(string msg, NetRequestCallBack result);
}
