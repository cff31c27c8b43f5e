/*
 * Reports a user info sync message with its NetRequestCallBack result.
 */
namespace PritaTix.client
{
    public delegate void syncUserInfoListCallback(string msg, NetRequestCallBack result);
}
