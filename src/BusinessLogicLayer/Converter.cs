using System;
using System.Globalization;

/// <summary>Formats of numbers and dates that the pages show.</summary>
public class Converter
{
    /// <summary>Two decimals with thousands separators, sign kept.</summary>
    public string getFormattedvaluewithoriginalsign(decimal Value)
    {
        return Value.ToString("N2", CultureInfo.CurrentCulture);
    }

    /// <summary>Two decimals, or four where the value has more; thousands separators, sign kept.</summary>
    public string getFormattedvaluecheckorginaldecimaltwoorfour(decimal Value)
    {
        return Value.ToString(decimal.Round(Value, 2) == Value ? "N2" : "N4", CultureInfo.CurrentCulture);
    }

    /// <summary>The edit format of the pages' date editors ("Date": day-month-year).</summary>
    public string GetDateFormat(string Kind)
    {
        return "dd-MM-yyyy";
    }
}
