/*
 * Checks whether a string parses as a 32-bit int, so null, empty or out-of-range text gives false.
 */
namespace MvcMusicStore
{
    public static class ValidatorHelper
    {
        public static bool IsInt(string str)
        {
            int i;
            return int.TryParse(str, out i);
        }
    }
}
