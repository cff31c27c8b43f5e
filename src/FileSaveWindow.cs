// Stand-in for the host's file dialogs (the Windows save-file and open-file windows): the path the user
// would pick is given to the player by the setting ZALROVEX_FILE_DIALOG (an environment variable); unset
// or empty answers as a cancelled dialog.
using System;

public static partial class FileSave
{
    public const string FILE_DIALOG_SETTING = "ZALROVEX_FILE_DIALOG";

    public static string SaveFileWindow()
    {
        return DialogAnswer();
    }

    public static string OpenFileWindow()
    {
        return DialogAnswer();
    }

    private static string DialogAnswer()
    {
        return Environment.GetEnvironmentVariable(FILE_DIALOG_SETTING) ?? string.Empty;
    }
}
