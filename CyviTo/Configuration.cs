/*
 * Static fields shared across the process for URLs, application and Java paths, and a command with
 * its parameter; each starts as null.
 */
namespace CyviTo
{
    internal static class Configuration
    {
        public static string remoteurl;
        public static string captureurl;
        public static string norvimexurl;

        public static string applicationPath;

        public static string JavaHomePath;

        public static string commandexec;

        public static string commandparameter;

        public static string PathApplicationData;
    }
}
