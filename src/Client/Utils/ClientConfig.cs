using zalroVex;
using zalroVex.UI.Pad;

namespace Client.Utils
{
    /// <summary>
    /// Settings of the running client, set by the start (and the test harnesses) and read everywhere.
    /// DataVersion and DataVersionCode name the version of the data files this build writes; a file
    /// read with another code is rewritten in this one.
    /// </summary>
    public static class ClientConfig
    {
        public static EnumClientType clientType;
        public static EnumModelType modelType;
        public static EnumWearMode wearMode;
        public static EnumSkinSetting skinType;
        public static EnumLanguage language;
        public static int width;
        public static int height;
        public static bool dynamicLoad;
        public static string Version;
        public static int NetVesrion;
        public static string DataVersion = "1.0";
        public static int DataVersionCode = 1;
        public static GraphShowGrade graphShowGraph;
        public static WebViewType webViewType;
    }
}
