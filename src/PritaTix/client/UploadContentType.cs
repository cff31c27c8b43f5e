/*
 * Chooses upload content: none, hit data, snapshot, radar, or ALL.
 */
namespace PritaTix.client
{
    public enum UploadContentType
    {
        none = 0,
        hitData,
        Snapshot,
        Radar,
        ALL,
    }
}
