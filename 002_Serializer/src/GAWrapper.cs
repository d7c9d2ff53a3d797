/*
 * Prepares an analytics event for the debug log. A non-empty value is added to the parameters
 * under the key "Value", creating the dictionary if needed. In debug builds each parameter is
 * logged between <Start> and <End> lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class GAWrapper : BaseWrapper
{
    protected override void SendAnalytic(string finalEventString, Dictionary<string, object> parameters, string value, float val = float.NaN)
    {
        if (value != string.Empty)
        {
            if(parameters == null)
            {
                parameters = new Dictionary<string, object>();
            }
            parameters.Add("Value", value);
        }
        if(Debug.isDebugBuild)
        {
            string log = finalEventString + " <Start> \n";
            foreach (string param in parameters.Keys)
            {
                log += param + ":" + parameters[param].ToString() + "\n";
            }
            log += finalEventString + " <End>";
            Debug.Log(log);
        }
    }
}
