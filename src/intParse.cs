/// <summary>
/// Reads the save's digit strings ("05", "0000", "2000000") without culture or exceptions. A
/// leading '-' makes the value negative, the first other non-digit ends the number, and an empty
/// string gives 0.
/// </summary>
public static class intParse
{
    public static int ParseFast(string text)
    {
        int value = 0;
        int i = 0;
        bool negative = text.Length > 0 && text[0] == '-';
        if (negative)
        {
            i = 1;
        }
        for (; i < text.Length; i++)
        {
            char c = text[i];
            if (c < '0' || c > '9')
            {
                break;
            }
            value = value * 10 + (c - '0');
        }
        return negative ? -value : value;
    }
}
