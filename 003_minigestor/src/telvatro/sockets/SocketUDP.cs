/*
 * Finds a server on the local network by UDP broadcast: one request goes to the configured port,
 * and a single reply is awaited for up to timeOut milliseconds.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace telvatro.sockets
{
  public class SocketUDP
  {
    private string nombreServidor;
    private int puerto;
    private UdpClient udp;

    public SocketUDP(string nombre, int puerto)
    {
      nombreServidor = nombre;
      this.puerto = puerto;
      try
      {
        udp = new UdpClient();
      }
      catch (Exception)
      {
        udp = null;
      }
    }

    public string buscarServidorEnLaRed(int timeOut)
    {
      try
      {
        ASCIIEncoding ascii = new ASCIIEncoding();
        string s = "buscaServidor";
        Byte[] sendBytes = ascii.GetBytes(s);
        udp.EnableBroadcast = true;
        IPEndPoint broadcast = new IPEndPoint(IPAddress.Broadcast, puerto);
        udp.Send(sendBytes, sendBytes.Length, broadcast);
        udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, timeOut); 

        Byte[] bOut = udp.Receive(ref broadcast);
        string sOut = ascii.GetString(bOut);

        string[] args = sOut.Split(' ');
        // A reply counts only if it has exactly three space-separated words, the expected marker
        // and a name equal to nombreServidor; the third word is returned as the host. Timeouts and
        // other errors return an empty string.
        if (args.Length == 3 && args[0] == "ServidorTelvatro" && nombreServidor == args[1])
        {
          return args[2];
        }
      }
      catch (Exception)
      {
      }
      return "";
    }

    public void close()
    {
      udp.Close();
      udp = null;
    }
  }
}
