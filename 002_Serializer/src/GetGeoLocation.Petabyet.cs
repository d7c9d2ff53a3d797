/*
 * A worker-thread job that asks a public geo-IP service for the device's country code. The base
 * call resets Successful. Download, JSON parse and field lookup each store a message in _error and
 * return if they fail, so Successful turns true only after the code is read.
 */
using System;
using System.Net;
using UnityEngine;
using SimpleJSON;

// Responsible for getting the country code from the WebClient
public class GetGeoLocationPetabyet : GetGeoLocation
{
	#region ThreadedJob

    // Do NOT call in Unity GUI/Main thread
    protected override void ThreadFunction()
    {
		base.ThreadFunction ();

		WebClient web = new WebClient();
		string url = "http://api.petabyet.com/geoip/";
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
			// This service returns the code as a top-level "country_code" field.
			_countryCode = JSONNode["country_code"];
			Successful = true;
		}
        catch (System.Exception e) {
            _error = "Value not found in JSON";
        }
    }
    #endregion
}
