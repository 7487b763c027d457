/*
 * Downloads a file from a URL to a local path with WebClient. It returns true on success and false
 * when a WebException is thrown; other exceptions reach the caller.
 */
using System.Net;
using System.Net.Security;
using System.Reflection.Emit;


namespace Fenlaro.Comun.Delta.UpdaterConsole
{
    public class FileListing
    {
        public static bool GetVersionZip (string url, string path)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(url, path);
                }
                return true;
            }
            catch (WebException) { }

            return false;
        }
    }
}
