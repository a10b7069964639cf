namespace ExportCSV.Classes
{
    /// <summary>CSV export helper; the trade import page only constructs it.</summary>
    public class ClsSQLCSV
    {
    }
}
