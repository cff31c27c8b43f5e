namespace zalroVex.Data
{
    /// <summary>
    /// The comment records CommentTagMag keeps per tag; nothing reads their members yet.
    /// </summary>
    public class CommentData
    {
    }

    public class CommentDataList
    {
    }

    public class CommentInfo
    {
    }
}
