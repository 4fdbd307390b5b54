/*
 * Connects the client to its server over a MessageSocket, trying the primary address first and
 * then the secondary one, and routes each received message back to the MiniGestor. Socket events
 * arrive on the receive thread and pass through the main form's Invoke to the UI thread. There
 * mensajeDelServidor dispatches them by code to gestor methods, and socket errors close the main
 * form. conectar must run before abrir, enviar or desconectar, since it creates the socket they
 * all use.
 */
using System;
using System.Text;
using System.Net.Sockets;
using telvatro.sockets;
using System.Windows.Forms;

namespace minigestor
{
  public class Comunicaciones
  {
    private MessageSocket socket;
    private SocketUDP udp;
    private MiniGestor gestor;

    #region infoSocket
    public string host { get { return socket.host; } }
    public int puerto { get { return socket.puerto; } }
    #endregion

    public Comunicaciones(MiniGestor gestor)
    {
        this.gestor = gestor;
        // Both delegates are built once here so every Invoke reuses them, and they exist before
        // conectar attaches the socket handlers.
        mensajeDelegate = new MensajeDelServidor(mensajeDelServidor);
        errorDelegate = new MensajeDelServidor(errorEnSocket);

    }

    public bool conectar()
    {
      socket = new MessageSocket();
      // Each abrir call reconfigures the same socket. In UDP mode both attempts run a fresh
      // broadcast search, so the fallback repeats discovery instead of using the secondary
      // address.
      bool r = abrir(true);
      if (!r) // si falla a la primera
      {
        abrir(false); // toca el host secundario
      }

      // The result of the second attempt is not kept, so the socket's own open flag decides
      // success for both paths.
      r = socket.abierto;
      if (r)
      {
        socket.mensajeRecibido += new MensajeRecibidoEventHandler(socket_mensajeRecibido);
        socket.errorSocket += new ErrorSocketEventHandler(socket_errorSocket);
        return true;
      }
      else
        return false;

    }

    void socket_errorSocket(object sender, MensajeRecibidoArgs e)
    {
        try
        {
            // An error can arrive when the gestor or its form is already gone; the null check and
            // the empty catch stop such late errors from throwing on the receive thread.
            if (!(this.gestor == null || this.gestor.principal == null))
            {
                gestor.principal.Invoke(errorDelegate, e.codigo, e.mensaje);
            }
        }
        catch (Exception)
        {
        }
    }

    public bool abrir(bool principal)
    {
        if (!Configuracion.instanciaUnica.usandoUDP)
        {
            if (principal)
            {
                socket.host = Configuracion.instanciaUnica.ipServidor;
                socket.puerto = Configuracion.instanciaUnica.puertoIpServidor;
            }
            else
            {
                socket.host = Configuracion.instanciaUnica.ipServidorSec;
                socket.puerto = Configuracion.instanciaUnica.puertoIpServidorSec;
            }
        }
        else
        {
            udp = new SocketUDP(Configuracion.instanciaUnica.nombreServidor, Configuracion.instanciaUnica.puertoIpServidor);
            // The broadcast waits up to 1500 ms for a reply. An empty answer means no matching
            // server, so abrir fails without touching the socket.
            string servidor = udp.buscarServidorEnLaRed(1500);
            if (servidor != "")
            {
                socket.host = servidor;
                socket.puerto = Configuracion.instanciaUnica.puertoIpServidor;
            }
            else
            {
                udp.close();
                return false;
            }
            udp.close();
        }

      return socket.open();

    }

    public bool abierto
    {
      get { return socket.abierto; }
    }

    public void errorEnSocket(int codigo, string msg)
    {
        gestor.principal.Close();
    }

    #region infoRecibida

    void socket_mensajeRecibido(object sender, MensajeRecibidoArgs e)
    {
        // Invoke blocks the receive thread until the UI thread has handled the message, so
        // messages are processed one at a time in arrival order.
        gestor.principal.Invoke(mensajeDelegate, e.codigo, e.mensaje);
    }

    private delegate void MensajeDelServidor(int codigo, string msj);
    private MensajeDelServidor mensajeDelegate;
    private MensajeDelServidor errorDelegate;

    private void mensajeDelServidor(int iCodigo, string mensaje)
    {
      MSG_RECIBIDO codigo = (MSG_RECIBIDO)iCodigo;
      // Codes with no matching case fall through the switch and are ignored.
      switch (codigo)
      {
        case MSG_RECIBIDO.CONEXION_ACEPTADA:
          gestor.conexionAceptada(mensaje);
          break;

        case MSG_RECIBIDO.NUMERO_CANDIDATOS:
          gestor.iniciaCargaCandidatos(mensaje);
          break;
       
        case MSG_RECIBIDO.REGISTRO_CANDIDATOS:
          gestor.nuevoRegistroCandidatos(mensaje);
          break;

        case MSG_RECIBIDO.REGISTRO_COLAS:
          gestor.nuevoRegistroColas(mensaje);
          break;

        case MSG_RECIBIDO.NUEVO_CANDIDATO:
          gestor.nuevoCandidato(mensaje);
          break;

        case MSG_RECIBIDO.MODIFICACION_CANDIDATO:
          gestor.cambiaEstadoCandidato(mensaje);
          break;

        case MSG_RECIBIDO.CAMBIO_ESTADO_MESA:
          gestor.cambioEstadoMesa(mensaje);
          break;

        case MSG_RECIBIDO.CAMBIO_TURNO:
          gestor.turno = mensaje;
          datos.TablaCandidatos.getTablaCandidatos().cambiaTurno();
          break;
      }
    }

    #endregion

    internal void desconectar()
    {
      socket.close();
    }


    public void enviar(COD_ENVIADO codigo, params string[] msgs)
    {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < msgs.Length; i++)
      {
        sb.Append(msgs[i]).Append('|');
      }
      // Fields are joined with '|' and the trailing separator is dropped, so enviar(c, "A", "B")
      // sends "A|B" and a call with no fields sends an empty body.
      if (sb.Length > 0) sb.Length -= 1;
      socket.enviar(sb.ToString(), (int)codigo);
    }

  }
}
