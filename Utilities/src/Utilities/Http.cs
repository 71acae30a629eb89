using System;
using System.IO;
using System.Net;
using System.Text;

namespace Utilities
{
  public static class Http
  {
    /// <summary>
    /// POSTs the body as JSON or form-encoded and returns the reply's text; code is the reply's
    /// status, error statuses included. A failed connection returns its error, with code Unused.
    /// </summary>
    public static string HttpPost(string url, string body, out HttpStatusCode code, bool json)
    {
      return Request("POST", url, body, json ? "application/json" : "application/x-www-form-urlencoded", out code);
    }

    /// <summary>
    /// True when the reply's status is OK; reply holds its text, or the error when the request
    /// fails.
    /// </summary>
    public static bool TryRequest(string method, string url, string body, string contentType, out string reply)
    {
      HttpStatusCode code;
      reply = Request(method, url, body, contentType, out code);
      return code == HttpStatusCode.OK;
    }

    /// <summary>
    /// Sends the request through WebRequest, so through WebRequest.DefaultWebProxy; a null body
    /// sends none. A failed request returns its error, with code Unused.
    /// </summary>
    public static string Request(string method, string url, string body, string contentType, out HttpStatusCode code)
    {
      code = HttpStatusCode.Unused;
      try
      {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = method;
        if (body != null)
        {
          byte[] data = Encoding.UTF8.GetBytes(body);
          request.ContentType = contentType;
          request.ContentLength = data.Length;
          using (Stream stream = request.GetRequestStream())
          {
            stream.Write(data, 0, data.Length);
          }
        }
        HttpWebResponse response;
        try
        {
          response = (HttpWebResponse)request.GetResponse();
        }
        catch (WebException ex) when (ex.Response != null)
        {
          response = (HttpWebResponse)ex.Response;
        }
        using (response)
        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
        {
          code = response.StatusCode;
          return reader.ReadToEnd();
        }
      }
      catch (Exception ex)
      {
        return ex.Message;
      }
    }
  }
}
