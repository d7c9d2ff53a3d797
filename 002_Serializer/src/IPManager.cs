/*
 * Finds a local unicast address of the requested family by scanning every network interface, and
 * returns it as text.
 */
using UnityEngine;

using System.Net.NetworkInformation;
using System.Net.Sockets;

public enum ADDRESSFAM
{
    IPv4,
    IPv6
}

public class IPManager
{
    public static string GetIP(ADDRESSFAM Addfam)
    {
        //Return null if ADDRESSFAM is Ipv6 but Os does not support it
        if (Addfam == ADDRESSFAM.IPv6 && !Socket.OSSupportsIPv6)
        {
            // Callers must handle null here, which differs from the empty string returned when no
            // address of the family is found.
            return null;
        }

        string output = "";

        foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
        {
            foreach (UnicastIPAddressInformation ip in item.GetIPProperties().UnicastAddresses)
            {
                if (Addfam == ADDRESSFAM.IPv4)
                {
                    if(ip.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        // Later matches overwrite earlier ones, so the result is the last address
                        // of that family seen across all interfaces, in enumeration order.
                        output = ip.Address.ToString();
                    }
                }
                else if (Addfam == ADDRESSFAM.IPv6)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        output = ip.Address.ToString();
                    }
                }
            }
        }
        return output;
    }
}
