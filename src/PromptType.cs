/// <summary>
/// Prompt ids (rows of the Prompt table) that the code names rather than numbers.
/// </summary>
public static class PromptType
{
    // The account is closed or its licence has expired; OK quits.
    public const int MessageBox_Show_ACCOUNT_IS_DELAY = 5061;
}
