public class Add_Thousand
{
    // The number with thousands separators; text that is no number comes back as it was.
    public static string add_thousand(string value)
    {
        decimal number;
        if (!decimal.TryParse(value, out number))
            return value;
        return number.ToString("#,##0.##");
    }
}
