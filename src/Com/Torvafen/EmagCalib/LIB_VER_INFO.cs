/*
 * Holds four version parts, main, sub, ctrl and test, as 16-bit chars.
 */
namespace Com.Torvafen.EmagCalib
{
    public struct LIB_VER_INFO
    {
        public char lib_main_ver;
        public char lib_sub_ver;
        public char lib_ctrl_ver;
        public char lib_test_ver;
    }

}
