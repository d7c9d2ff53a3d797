/*
 * A worker-thread job that asks a public geo-IP service for the device's country code. The base
 * call resets Successful. Download, JSON parse and value lookup each set _error and return if they
 * fail, so Successful becomes true only once the code has been read.
 */
using System;
using System.Net;
using UnityEngine;
using SimpleJSON;

// Responsible for getting the country code from the WebClient
public class GetGeoLocationNekudo : GetGeoLocation
{
    #region ThreadedJob

    protected override void ThreadFunction()
    {
		base.ThreadFunction ();
		WebClient web = new WebClient();
		string url = "http://geoip.nekudo.com/api";
		string json;
		try
		{
			json = web.DownloadString(url);
		}
		catch (WebException e)
		{
			_error = "Error downloading the resource: " + url;
			return;
		}
		catch (NotSupportedException e)
		{
			_error = "WebClient.DownloadString doesn't support calling simultaneously from multiple threads";
			return;
		}

		JSONNode JSONNode = null;
		try
		{ 
			JSONNode = JSON.Parse(json);
		}
		catch (System.Exception e) {
			_error = "SimpleJSON.JSON.Parse Exception";
			return;
		}


		try
        { 
            // This service nests the code inside a "country" object.
            _countryCode = JSONNode["country"]["code"];
            Successful = true;
        }
        catch (System.Exception e) {
            _error = "Value not found in JSON";
        }
    }

    #endregion
}
