// Stand-in for Unity's Application, SystemLanguage and Screen (UnityEngine): a 720x1280 English device; OpenURL is logged.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Unity picks this path per platform; here it is a data folder under the working
        /// directory.
        /// </summary>
        public static string persistentDataPath { get; internal set; } = Path.Combine(Directory.GetCurrentDirectory(), "data");
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public enum SystemLanguage { English = 10, Japanese = 22 }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
