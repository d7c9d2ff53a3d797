using System.Net;
using UnityEngine;

// Responsible for getting the country code from the WebClient
public class GetGeoLocation : ThreadedJob
{
	protected string _countryCode = string.Empty;
	protected string _error = string.Empty;

    /// <summary>
    /// GetResult is meaningful only when this is true.
    /// </summary>
    public bool Successful { get; protected set; }

    #region ThreadedJob

    // Do NOT call in Unity GUI/Main thread
    protected override void ThreadFunction()
    {
        // Reset at the start of every run, so a reused job can't report an earlier success.
        Successful = false;
     }
    public string GetResult()
    {
        return _countryCode;
    }

    public string GetError()
    {
        return _error;
    }
    #endregion
}
