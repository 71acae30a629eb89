/*
 * Sends a body-less POST to the URL given as the first command-line argument and prints the
 * response body to the console.
 */
using System.IO;
using System.Net;
using System.Security.Cryptography;

namespace Tls2
{
    class Program
    {
        static void Main(string[] args)
        {
            // Throws IndexOutOfRangeException when run without arguments.
            string url = args[0];

            HttpWebRequest req = (HttpWebRequest) WebRequest.Create(url);
            req.Method = "POST";

            // Error status codes surface here as a WebException rather than as a response.
            HttpWebResponse response = (HttpWebResponse) req.GetResponse();
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                System.Console.Write(reader.ReadToEnd());
            }
        }
    }
}
