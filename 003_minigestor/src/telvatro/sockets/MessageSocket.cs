/*
 * Wraps a TCP connection that exchanges newline-terminated text lines, each starting with a
 * three-digit code. open connects and starts an asynchronous receive loop. Each completed read is
 * either passed on raw in binary mode, or decoded, split into lines and raised as coded messages
 * through mensajeRecibido; then the next read is started. Failures are reported through
 * errorSocket, and _abierto records whether a successful open has not yet been followed by close.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.IO;

namespace telvatro.sockets
{
  public delegate void MensajeRecibidoEventHandler(object sender, MensajeRecibidoArgs e);
  public delegate void DatosRecibidosEventHandler(object sender, DatosRecibidosArgs e);
  public delegate void ErrorSocketEventHandler(object sender, MensajeRecibidoArgs e);

  public class MessageSocket
  {
    internal Socket socket;
    internal NetworkStream networkStream;
    internal StreamWriter streamWriter;

    private IAsyncResult m_result;
    public AsyncCallback m_pfnCallBack;

    private bool _abierto;

    private string _host;
    private int _puerto;
    private StringBuilder sb;

    public event MensajeRecibidoEventHandler mensajeRecibido;
    public event ErrorSocketEventHandler errorSocket;
    public event DatosRecibidosEventHandler datosRecibidos;

    public class SocketPacket
    {
      public Socket socket;
      public byte[] bufer = new byte[4096];
    }

    private bool _modoBin = false; // cuando se transmite un tick de datos en binario desde la carga

    public bool modoBin
    {
      get { return _modoBin; }
      set { _modoBin = value; }
    }


    public string host
    {
      get { return _host; }
      set
      {
        // Changing the endpoint of an open socket closes it and reconnects at once, so setting
        // host and then puerto reconnects twice.
        bool open = _abierto;
        if (open) close();
        _host = value;
        if (open) this.open();
      }
    }

    public int puerto
    {
      get { return _puerto; }
      set
      {
        bool open = _abierto;
        if (open) close();
        _puerto = value;
        if (open) this.open();
      }
    }

    public MessageSocket()
    {
      sb = new StringBuilder(64000);
    }

    public bool open()
    {
      try
      {
        socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        socket.Connect(_host, _puerto);
        networkStream = new NetworkStream(socket);
        streamWriter = new StreamWriter(networkStream);
        _abierto = true;		// flag para interrumpir esperar datos
        esperarDatos();
        return true;
      }
      catch (SocketException e)
      {
        if (socket != null) socket.Close();
        fireErrorSocket(e.ErrorCode, e.Message);
        return false;
      }
      catch (Exception)
      {
        if (socket != null) socket.Close();
        return false;
      }
    }

    private void fireErrorSocket(int code, string p)
    {
      if (errorSocket != null)
      {
        errorSocket(this, new MensajeRecibidoArgs(p, code));
      }
    }

    public bool abierto
    {
      get { return _abierto; }
    }

    private void esperarDatos()
    {
      try
      {
        if (m_pfnCallBack == null) // evitar crear nuevo callback en cada socket o host que se rompe
        {
          m_pfnCallBack = new AsyncCallback(OnDataReceived);
        }
        // Each read gets its own 4096-byte packet carrying the socket, so the callback ends the
        // receive on the socket it started on.
        SocketPacket theSocPkt = new SocketPacket();
        theSocPkt.socket = socket;
        m_result = socket.BeginReceive(theSocPkt.bufer, 0, theSocPkt.bufer.Length, SocketFlags.None, m_pfnCallBack, theSocPkt);
      }
      catch (SocketException e)
      {
        fireErrorSocket(e.ErrorCode, e.Message);
      }
    }

  /// <summary>
  /// One decoder is shared by all reads, so a multi-byte character split across two reads is
  /// completed on the next read.
  /// </summary>
  public Decoder decoder = Encoding.Default.GetDecoder();
  public void OnDataReceived(IAsyncResult asyn)
  {
    try
    {
      SocketPacket theSockId = (SocketPacket)asyn.AsyncState;						// parametros del Begin..
      int iRx = theSockId.socket.EndReceive(asyn);                  // siempre va al final esto con Recv
      // A zero-byte read means the peer closed the connection; the loop stops here without
      // starting another receive.
      if (iRx == 0)  // el servidor ha cerrado la conexion
      {
        fireErrorSocket(0, "Conexion cerrada por el servidor");
        return;
      }
      if (_modoBin)
      {
        byte[] bytes = new byte[iRx];
        Array.Copy(theSockId.bufer, bytes, iRx);
        transmiteBufer(bytes);
      }
      else
      {
        char[] chars = new char[iRx + 1];
        int charLen = decoder.GetChars(theSockId.bufer, 0, iRx, chars, 0);
        procesaBufer(chars, charLen);
      }
      esperarDatos();
    }
    catch (ObjectDisposedException)
    {
    }
    catch (SocketException e)
    {
      fireErrorSocket(e.ErrorCode, e.Message);
    }
  }

  private void transmiteBufer(byte[] chars)
  {
    if (datosRecibidos != null)
    {
      datosRecibidos(this, new DatosRecibidosArgs(chars));
    }
  }


  /// <summary>
  /// Recibe un bloque de bytes, y va construyendo el string hasta detectar un \n.
  /// Si recibe varias lineas, las envía de una en una.
  /// </summary>
  private void procesaBufer(char[] bufer, int leidos)
    {
      // i0 marks where this block starts inside sb, and i1flujo marks where the next unsent line
      // starts. Example: sb holds "12" and "3\r\n45" arrives, so i0=2. The '\n' at i=2 gives
      // ifin=4, and the '\r' moves ifin to 3. "123" is sent, i1flujo becomes 5, and "45" stays for
      // the next read.
      int i0 = sb.Length; // indice en la cadena de recogida
      sb.Append(new string(bufer, 0, leidos));

      int i1flujo = 0; // indice en el bloque del flujo
      for (int i = 0; i < leidos; i++)
      {
        if (bufer[i] == '\n')
        {
          int ifin = i0 + i;
          if (ifin > i1flujo && sb[ifin - 1] == '\r') ifin--;
          // Empty lines, such as a bare \r\n, are skipped instead of being sent as empty messages.
          if (ifin - i1flujo > 0)
          {
            nuevoMensaje(sb.ToString(i1flujo, ifin - i1flujo));
          }
          i1flujo = i0 + i + 1;
        }
      }
      // Only consumed text is removed; if the block has no '\n', the whole partial line stays in
      // sb.
      if (i1flujo > 0)
      {
        sb.Remove(0, i1flujo);
      }
    }

    private void nuevoMensaje(string s)
    {
      int iCode = 999;
      string mensaje;
      // A line whose first three characters parse as an integer is split into code and body, so
      // "105abc" gives 105 and "abc". Shorter lines, non-numeric prefixes and a prefix of 999 keep
      // the whole line as the body, with code 999.
      bool esNumero = s.Length >= 3 && Int32.TryParse(s.Substring(0, 3), out iCode);
      if (!esNumero) iCode = 999;
      if (iCode == 999) mensaje = s;
      else mensaje = s.Substring(3);
      if (mensajeRecibido != null)
      {
        mensajeRecibido(this, new MensajeRecibidoArgs(mensaje, iCode));
      }
    }

    public bool close()
    {
      try
      {
        // A second close returns true at once.
        if (!_abierto) return true;
        _abierto = false;		// flag para interrumpir esperar datos
        socket.Close();
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    public void enviar(string mensaje, int codigo)
    {
      // The code is zero-padded to three digits to match what nuevoMensaje parses; for example,
      // code 7 with "A|B" becomes "007A|B".
      string msg = String.Format("{0:000}{1}", codigo, mensaje);
      enviar(msg);
    }

    // estatico para todas las instancias
    private static readonly object bloqueo = new object();
    public void enviar(string mensaje)
    {
      // The lock object is static, so sends from every MessageSocket instance are serialized, not
      // only those on one connection.
      lock (bloqueo)
      {
        if (socket == null || !socket.Connected) return;
        try
        {
          streamWriter.WriteLine(mensaje);		// añade \r\n que se le quita al recibir
          streamWriter.Flush();					// lo que estuviera en el buffer lo manda ya
        }
        catch (Exception e)
        {
          telvatro.utiles.LogExcepcion.guardar("Error en enviar", e);
        }
      }
    }
  }
}
