// SKELETON: to be replaced
namespace Assets.Scripts.Common
{
    public static class D64X
    {
        public static string Encode(string s) { return s; }
        public static string Decode(string s) { return s; }
        public static string Encrypt(string s, string key) { return s; }
        public static string Decrypt(string s, string key) { return s; }
    }
}
