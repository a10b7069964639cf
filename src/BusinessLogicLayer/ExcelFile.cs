/// <summary>Reports as Excel or PDF files for the browser.</summary>
public class ExcelFile
{
}
