/*
 * Manages the operator client's connection to the server over a message socket; in UDP mode the
 * server address is first located through a network search. conectar opens the socket to the
 * primary server, shows a reconnection dialog if that fails, and hooks the receive and error
 * events. Received messages are queued and handled one at a time on the UI thread through
 * principal.BeginInvoke into mensajeDelServidor, which routes each code to a Principal method.
 * Socket errors go through principal.Invoke to errorEnSocket, which reconnects and asks for the
 * session again. Outgoing messages start with table and operator, and state changes carry the
 * seconds since the previous one.
 */
using System;
using System.Text;
using telvatro.sockets;
using System.Windows.Forms;
using telvatro.utiles;

namespace operador
{
    public class Comunicaciones
    {
        private MessageSocket socket;
        private SocketUDP udp;
        private Principal principal;
        /// <summary>
        /// One signature serves both handlers, so either can be passed to Invoke or BeginInvoke
        /// with code and text.
        /// </summary>
        private delegate void MensajeDelServidor(int codigo, String msj);

        /// <summary>
        /// Both read through socket, so they throw NullReferenceException until conectar has
        /// created it.
        /// </summary>
        public string host { get { return socket.host; } }
        public int puerto { get { return socket.puerto; } }

        /// <summary>
        /// operador and mesa are the first two fields of every message built by enviar;
        /// errorEnSocket reloads them from the configuration after a reconnection.
        /// </summary>
        public string operador;
        public string mesa;

        private MensajeDelServidor mensajeDelegate;
        private MensajeDelServidor errorDelegate;
        /// <summary>
        /// Baseline for calcularIntervalo; starts at construction and moves forward on each
        /// interval sent.
        /// </summary>
        private DateTime horaActual;

        public Comunicaciones(Principal principal)
        {
            this.principal = principal;
            horaActual = DateTime.Now;
            mensajeDelegate = new MensajeDelServidor(mensajeDelServidor);
            errorDelegate = new MensajeDelServidor(errorEnSocket);
        }

        /// <summary>
        /// Inicia la conexión de forma síncrona con el servidor
        /// </summary>
        /// <returns>true si está conectado, false en caso contrario</returns>
        public bool conectar()
        {
            // Each call builds a new socket, so the event handlers have to be attached again
            // below.
            socket = new MessageSocket();

            // true selects the primary server address and port.
            abrir(true);

            if (!socket.abierto)
            {
                principal.cerrarMiniGestor();
                // The dialog receives this instance; unless it is cancelled, the open check below
                // decides the result once it closes.
                FormReconexion f = new FormReconexion(this);
                f.ShowDialog(principal);
                if (f.cancelado)
                    return false;
            }



            if (socket.abierto)
            {
                
                // Handlers are attached only to an open socket; if it is still closed, the method
                // returns false with none attached.
                socket.mensajeRecibido += new telvatro.sockets.MensajeRecibidoEventHandler(socket_mensajeRecibido);
                socket.errorSocket += new telvatro.sockets.ErrorSocketEventHandler(socket_errorSocket);
                return true;

            }
            return false;
        }



        private void socket_errorSocket(object sender, telvatro.sockets.MensajeRecibidoArgs e)
        {
            // Invoke is synchronous, so the socket's caller waits until errorEnSocket, including
            // any reconnection dialog, has finished on the UI thread.
            principal.Invoke(errorDelegate, e.codigo, e.mensaje);
        }





        /// <summary>
        /// Abre el socket
        /// </summary>
        public void abrir(bool principal)
        {

            if (!Configuracion.instanciaUnica().usandoUDP)
            {
                if (principal)
                {
                    socket.host = Configuracion.instanciaUnica().ipServidor;
                    socket.puerto = Configuracion.instanciaUnica().puerto;
                }
                else
                {
                    socket.host = Configuracion.instanciaUnica().ipServidorSec;
                    socket.puerto = Configuracion.instanciaUnica().puertoSec;
                }
            }
            else
            {
                if (udp == null)
                {
                    udp = new SocketUDP(Configuracion.instanciaUnica().nombreServidor, Configuracion.instanciaUnica().puerto);
                }
                String ip = udp.buscarServidorEnLaRed(1500);
                // The UDP socket is closed and dropped after every search, so each call creates a
                // new one.
                udp.close();
                udp = null;

                if (ip != "")
                {
                    socket.host = ip;
                    socket.puerto = Configuracion.instanciaUnica().puerto;
                }
                else
                {
                    return;
                }

            }

            // The caller checks the outcome through abierto.
            socket.open();
        }

        /// <summary>
        /// Obtiene true si el socket está abierto.
        /// </summary>
        public bool abierto { get { return socket.abierto; } }


        /// <summary>
        /// Gestiona un error en el socket intentando reconectar con el servidor
        /// </summary>
        public void errorEnSocket(int codigo, string msg)
        {
            ESTADO_OPERADOR estadoInicio;


            principal.pararTemporizadores();




            if (conectar())
            {

                if (principal.estadoActual == ESTADO_OPERADOR.DESCANSANDO)
                {
                    principal.arrancarConfirmarDescanso();
                }
                estadoInicio = principal.reconexionRealizada(true);
                this.mesa = Configuracion.instanciaUnica().numeroMesa;
                this.operador = Configuracion.instanciaUnica().operador;
                 
                solicitarConexion(estadoInicio);

            }
            else
            {

                principal.reconexionRealizada(false);
            }
        }







        /// <summary>
        /// Evento al recibir cada mensaje
        /// </summary>

        private void socket_mensajeRecibido(object sender, telvatro.sockets.MensajeRecibidoArgs e)
        {
            //Bajo Mono las llamadas de BeginInvoke no siempre se atienden en orden: cada una atiende el mensaje más antiguo
            lock (pendientes) pendientes.Enqueue(e);
            // Enqueue and BeginInvoke are paired one to one, so every atenderPendiente call finds
            // at least one entry to dequeue.
            principal.BeginInvoke(new MethodInvoker(atenderPendiente));

        }

        /// <summary>
        /// Shared between the socket's event and the UI thread, so every access takes the lock on
        /// the queue itself.
        /// </summary>
        private System.Collections.Generic.Queue<MensajeRecibidoArgs> pendientes = new System.Collections.Generic.Queue<MensajeRecibidoArgs>();

        private void atenderPendiente()
        {
            MensajeRecibidoArgs e;
            lock (pendientes) e = pendientes.Dequeue();
            // The handler runs outside the lock, so a slow handler does not hold up enqueuing of
            // new messages.
            mensajeDelegate(e.codigo, e.mensaje);
        }

        /// <summary>
        /// Builds mesa|operador|field1|field2...; for example mesa "3", operador "op" and fields
        /// "5","12" give "3|op|5|12". The code travels separately as an int.
        /// </summary>
        public void enviar(COD_ENVIADO codigo, params string[] msgs)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(mesa).Append('|').Append(this.operador);
            for(int i = 0; i < msgs.Length; i++)
            {
                sb.Append('|').Append(msgs[i]);
            }
            socket.enviar(sb.ToString(), (int)codigo);
            
        }

        /// <summary>
        /// Callback de la llegada de un mensaje
        /// </summary>

        private void mensajeDelServidor(int iCodigo, string msg)
        {
            // Unknown codes fall into default, and ESTADO_CITA has no handler, so both are
            // ignored.
            MSG_RECIBIDO codMens = (MSG_RECIBIDO)iCodigo;

            try
            {
                switch (codMens)
                {
                    case MSG_RECIBIDO.CONEXION_ACEPTADA:
                        principal.conexionAceptada(msg);
                        break;
                    case MSG_RECIBIDO.OPERADOR_NO_IDENTIFICADO:
                        principal.msgOperadorNoIdentificado();
                        break;
                    case MSG_RECIBIDO.MESA_YA_CONECTADA:
                        principal.msgMesaYaConectada();
                        break;
                    case MSG_RECIBIDO.CLIENTE_ENVIADO:
                        
                        // The client is first registered as unlinked, then received, and the
                        // status file is written last.
                        principal.nuevoClienteNoVinculado(msg);
                        principal.recibirCliente(msg, true);
                        principal.crearFicheroEstadoCliente();
                        
                        break;
                    case MSG_RECIBIDO.NUEVO_CONTRIBUYENTEVINCULADO:
                        principal.recibirVinculado(msg);
                        principal.crearFicheroEstadoCliente();
                        // After a linked taxpayer arrives during work, cambiarFinalizar(false) is
                        // called.
                        if (principal.estadoActual == ESTADO_OPERADOR.TRABAJANDO)
                            principal.cambiarFinalizar(false);
                        break;
                    case MSG_RECIBIDO.PENDIENTES:
                        principal.recibirCuentaPendientes(msg);
                        break;
                    case MSG_RECIBIDO.MENSAJE_DEL_ADMINISTRADOR:
                        principal.mensajeRecibidodelAdministrador(msg);
                        break;
                    case MSG_RECIBIDO.MENSAJE_DEL_GESTOR:
                        principal.mensajeRecibidodelGestor(msg);
                        break;
                    case MSG_RECIBIDO.MENSAJE_RECIBIDO:
                        principal.confirmaMensajeRecibido();
                        break;
                    case MSG_RECIBIDO.CATEGORIA_ESTADISTICA:
                        principal.recibidaCategoriaEstadistica(msg);
                        break;
                    case MSG_RECIBIDO.COMIENZO_ENVIO_COLAS:
                        principal.iniciarRecepcionColas();
                        break;
                    case MSG_RECIBIDO.REGISTRO_COLAS:
                        principal.recibidoRegistroDeColas(msg);
                        break;
                    case MSG_RECIBIDO.EJECUTA_SCRIPT:
                        principal.ejecutaScript(msg);
                        break;
                    case MSG_RECIBIDO.MENSAJE_RECIBIDO_MASCITAS:
                        principal.prepararSegundasCitas(msg);
                        break;
                    case MSG_RECIBIDO.REINICIAR:
                        principal.reiniciarConEstado();
                        break;
                    case MSG_RECIBIDO.ESTADO_COLAS:
                        principal.reenviar(msg);
                        break;
                    case MSG_RECIBIDO.ESTADO_CITA:
                        break;
                    case MSG_RECIBIDO.ESTADO_BOTONCOLACERO:
                        principal.prepararBotoncolaCeroADM(msg);
                        break;
                    case MSG_RECIBIDO.HUECO_CONCEDIDO:
                        principal.huecoAceptado(msg);
                        break;
                    case MSG_RECIBIDO.HUECO_DENEGADO:
                        principal.huecoDenegado(msg);
                        break;
                    case MSG_RECIBIDO.LISTA_OPERADORES:
                        principal.mostrarOperadoresEnFicha(msg);
                        break;
                    case MSG_RECIBIDO.CIERRE_URGENTE:
                        principal.peticionDeCierre(msg);
                        break;
                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                // Any exception from a handler is logged under the same text whatever the code
                // was, and LogExcepcion.guardar also shows it in a message box.
                LogExcepcion.guardar("Excepcion en NuevoClienteNoVinculado", ex);
            }

        }
        internal void solicitarConexion(ESTADO_OPERADOR estadoInicio)
        {
            // The payload is the state as its integer value, followed by principal.version with "
            // (.NET)" appended.
            this.enviar(COD_ENVIADO.CONEXION, ((int)estadoInicio).ToString(), principal.version + " (.NET)");
        }

        public void enviarCambioEstado(COD_ENVIADO codigo, string id)
        {
            enviar(codigo, id, calcularIntervalo());
        }
        public void enviarFinalizacion(COD_ENVIADO codigo, string id, string mensaje)
        {
            enviar(codigo, id, calcularIntervalo(), mensaje);
        }

        /// <summary>
        /// Returns whole seconds since the previous call (or since construction) and resets the
        /// baseline; for example, 90.4 seconds gives "90". Convert.ToInt32 rounds to the nearest
        /// integer, with halves going to the even value.
        /// </summary>
        private string calcularIntervalo()
        {
            
            TimeSpan ts = DateTime.Now.Subtract(horaActual);
            horaActual = DateTime.Now;

            int segundos = Convert.ToInt32(ts.TotalSeconds);
            return segundos.ToString();
        }

        public void enviarEstoyVivo()
        {
            enviar(COD_ENVIADO.ESTOY_VIVO);
            
        }

        internal void enviarEstadoNavegacion(bool navegar)
        {
            // true is sent as "0" and false as "1".
            enviar(COD_ENVIADO.ENVIO_ESTADO_NAVEGACION, navegar ? "0" : "1");
        }

        internal void desconectar()
        {
            socket.close();
        }

        internal void solicitarListaAdministradores()
        {
            // "-1" is sent as the only field after table and operator.
            enviar(COD_ENVIADO.SOLICITAR_LISTA_ADMINISTRADORES, "-1");
        }

        public void solicitarOperadores(string cola)
        {
            enviar(COD_ENVIADO.SOLICITO_LISTA_OPERADORES, cola);
        }

      
    }
}
