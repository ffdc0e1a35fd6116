// Stand-in for the Unity engine's WWW and WWWForm (UnityEngine.dll), not Unity itself: a real HTTP
// request through HttpClient, started at once; `yield return` on it waits in the player loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
  public class WWWForm
  {
    internal List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

    public void AddField(string fieldName, string value) => m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
  }

  public class WWW : IDisposable
  {
    private static readonly HttpClient g_client = new HttpClient();

    private readonly Task m_request;

    private HttpResponseMessage m_reply;

    public WWW(string url) : this(url, g_client.GetAsync(url)) {}

    // Posts the form's fields, URL-encoded.
    public WWW(string url, WWWForm form) : this(url, g_client.PostAsync(url, new FormUrlEncodedContent(form.m_fields))) {}

    private WWW(string url, Task<HttpResponseMessage> response)
    {
      this.url = url;
      m_request = receive(response);
    }

    public string url { get; }

    public string text { get; private set; } = string.Empty;

    // Null unless the request failed or the server answered with an error status.
    public string error { get; private set; }

    public bool isDone => m_request.IsCompleted;

    // Releases the reply; text and error stay readable.
    public void Dispose() => m_reply?.Dispose();

    private async Task receive(Task<HttpResponseMessage> response)
    {
      try
      {
        m_reply = await response;
        text = await m_reply.Content.ReadAsStringAsync();
        if (!m_reply.IsSuccessStatusCode) error = (int) m_reply.StatusCode + " " + m_reply.ReasonPhrase;
      }
      catch (HttpRequestException e)
      {
        error = e.Message;
      }
    }
  }
}
