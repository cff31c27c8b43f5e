/// <summary>
/// The tutorial table; its rows are MT_Data_Turorial.
/// </summary>
public class MT_Table_Turorial : MT_Table<MT_Data_Turorial>
{
    // Uppercase MD5 of the column list "ID:int,Title:string,image:string,IDS:int[]".
    private const string FILE_MD5_CODE = "2DC140A913DF6923641225FB5F662FC8";

    public MT_Table_Turorial(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
