// Stand-in for Firebase Analytics: each event is printed through Stubs.Host.Print and nothing else
// happens.
namespace Services
{
    public static class Analytics
    {
        public static void LogEvent(string name)
        {
            Stubs.Host.Print("Firebase: " + name);
        }

        public static void LogEvent(string name, string parameter, long value)
        {
            Stubs.Host.Print("Firebase: " + name + " " + parameter + "=" + value);
        }

        public static void LogEvent(string name, string parameter, string value)
        {
            Stubs.Host.Print("Firebase: " + name + " " + parameter + "=" + value);
        }
    }
}
