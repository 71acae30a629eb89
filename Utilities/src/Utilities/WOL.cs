/*
 * Wakes a machine over the network by broadcasting a Wake-on-LAN magic packet, built from a
 * colon-separated MAC address, to UDP port 9.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Globalization;

namespace Utilities
{
  public class WOL
  {
    private string _mac;

    public WOL(string mac)
    {
      _mac = mac;
    }

    public bool SendMagicPaket()
    {

      byte[] macByte = ConvertStringToByte(_mac);
      using (UdpClient client = new UdpClient())
      {
        client.Connect(IPAddress.Broadcast, 9);


        // 102 bytes: six 0xFF bytes, then the six MAC bytes repeated 16 times at offsets 6, 12, …
        // 96.
        byte[] packet = new byte[17 * 6];

        for (int i = 0; i < 6; i++)
        {
          packet[i] = 0xFF;
        }

        for (int i = 1; i <= 16; i++)
        {
          for (int j = 0; j < 6; j++)
          {

            packet[i * 6 + j] = macByte[j];
          }
        }

        client.Send(packet, packet.Length);
      }

      return true;

    }

    /// <summary>
    /// Parses the first six colon-separated parts as hex, e.g. 00:1A:2B:3C:4D:5E; fewer parts or
    /// non-hex text throw before any packet is sent.
    /// </summary>
    private byte[] ConvertStringToByte(string smac)
    {
      string[] parts = smac.Split(':');
      byte[] macByte = new byte[6];

      for (int i = 0; i < macByte.Length; i++)
      {
        macByte[i] = byte.Parse(parts[i], System.Globalization.NumberStyles.HexNumber);
      }
      return macByte;
    }
  }
}
