/*
 * Names the web view kinds: none, swing review and swing compare.
 */
namespace Client.Utils
{
    public enum WebViewType
    {
        None,
        SwingReview,
        SwingCompare,
    }
}
