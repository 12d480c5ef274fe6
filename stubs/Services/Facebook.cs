// Stand-in for the Facebook SDK: the call is printed through Stubs.Host.Print and nothing else
// happens.
namespace Services
{
    public static class Facebook
    {
        public static void Init()
        {
            Stubs.Host.Print("Facebook: Init");
        }
    }
}
