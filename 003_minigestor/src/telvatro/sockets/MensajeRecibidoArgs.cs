/*
 * Event payloads for MessageSocket: a coded text line, also used for socket errors, or raw
 * received bytes.
 */
using System;

namespace telvatro.sockets
{
  public class MensajeRecibidoArgs : EventArgs
  {
    public string mensaje;
    public int codigo;

    public MensajeRecibidoArgs(string s, int c)
    {
      mensaje = s;
      codigo = c;
    }
  }
  public class DatosRecibidosArgs : EventArgs
  {
    public byte[] bufer;

    public DatosRecibidosArgs(byte[] buf)
    {
      bufer = buf;
    }
  }
}
