namespace zalroVex.UI.Pad
{
    /// <summary>
    /// A row of the student list with its sort keys (UserBaseInfo.GetInitialsNameType) and whether
    /// it shows its group letter.
    /// </summary>
    public class UserItemObject
    {
        public string[] types;
        public bool isShow;
        public UserItem item;

        public UserItemObject(string[] types, bool isShow, UserItem item)
        {
            this.types = types;
            this.isShow = isShow;
            this.item = item;
        }
    }
}
