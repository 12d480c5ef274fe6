// SKELETON: to be replaced
public static class intParse
{
    public static int ParseFast(string s) { return 0; }
}
