using System;
using System.Net;

/// <summary>
/// Makes the web requests of the "http" prefix (DownLoadManager registers it).
/// </summary>
public class HttpRequestCreator : IWebRequestCreate
{
    public WebRequest Create(Uri uri)
    {
        return WebRequest.CreateHttp(uri);
    }
}
