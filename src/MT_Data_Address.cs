/// <summary>
/// One address record (country, province or city) that UserContext keeps for the user being edited; only
/// its ID is read.
/// </summary>
public class MT_Data_Address
{
    private int m_nIndex = 0;

    public int ID
    {
        get
        {
            return m_nIndex;
        }
    }
}
