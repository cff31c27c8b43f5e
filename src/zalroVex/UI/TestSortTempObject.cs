/*
 * Holds email, date and username strings, built from values or copied from another instance.
 */
namespace zalroVex.UI
{
    public class TestSortTempObject
    {
        public string email;
        public string date;
        public string username;
        /// <summary>
        /// The type argument is accepted but not stored.
        /// </summary>
        public TestSortTempObject(string email, string username, string date, string type)
        {
            this.email = email;
            this.date = date;
            this.username = username;
        }

        public TestSortTempObject(TestSortTempObject ob)
        {
            email = ob.email;
            date = ob.date;
            username = ob.username;
        }
    }
}
