/*
 * Runs the operator window of a ticket-queue desk: it connects to a server through Comunicaciones,
 * keeps the desk in one ESTADO_OPERADOR (PREVIO, CONECTADO, LIBRE, ESPERANDO, TRABAJANDO,
 * DESCANSANDO, RECONECTANDO) and reports each transition with a COD_ENVIADO code. Server replies
 * arrive on the internal methods: connection acceptance, queue records, clients and linked
 * clients. These update shared fields such as cliente, lista, vinculacion, ticketParaReenviar and
 * huecoPedido, then call ponerEstado, which enables the buttons for the new state. Button clicks
 * go through the pulsadoX methods, which send the transition and change state. The order is: the
 * constructor loads configuration, then the Shown event connects, identifies the operator and
 * starts a keep-alive thread. A recovery file holds the raw messages of the current appointment so
 * that a restart can resume it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using telvatro;
using telvatro.utiles;
using System.IO;
using System.Resources;
using System.Reflection;

namespace operador
{
    /// <summary>
    /// VENTANA PRINCIPAL DEL OPERADOR
    /// </summary>
    public class Principal : System.Windows.Forms.Form
    {

        /// <summary>
        /// Row height in pixels, used both by the grid row template and by ajustarVisualizacion
        /// when it sizes the window for linked appointments.
        /// </summary>
        private const int altoFilaGrid = 18;

        //
        private Cargador cargador;
        /// <summary>
        /// These flags are reset and set again on every connection acceptance by
        /// ajustarModosEspeciales. reenvioCondicionado is raised when an auto-send to the zero
        /// queue is requested, and it keeps the resend button off until the next finish or break.
        /// </summary>
        private bool modoSinGestor = false;
        private bool reenvioActivado = false;
        private bool reenvioCondicionado = false;

        /// <summary>
        /// True once recibirVinculado has queued a linked appointment; while true, every
        /// ponerEstado call redraws the grid from lista.
        /// </summary>
        private bool vinculacion = false;
        /// <summary>
        /// Filled from the conservarEstado argument on a restart; procesosDeRecuperacion uses it
        /// once and then resets it to NO_RECUPERAR.
        /// </summary>
        private ESTADO_OPERADOR estadoRecuperado = ESTADO_OPERADOR.NO_RECUPERAR;
        private ProcesoCliente cliente = null;
        private ColeccionColas colas = new ColeccionColas();
        public Comunicaciones comm;
        public ESTADO_OPERADOR estadoActual;
        /// <summary>
        /// State held before the first of a series of reconnections; it is only overwritten when
        /// the desk is not already RECONECTANDO, so repeated reconnections keep the original state.
        /// </summary>
        private ESTADO_OPERADOR estadoGuardado;

        public TablaCategoriasEstadisticas catEstadisticas = new TablaCategoriasEstadisticas();
        /// <summary>
        /// Favourite statistical categories received in field 5 of the connection acceptance; they
        /// are applied to catEstadisticas once its records are complete.
        /// </summary>
        public string listaFavoritasCatEstadisticas = "";

        private bool navegacionDisponible = false;

        private bool pedirUsuario = false;

        private Configuracion conf;
        /// <summary>
        /// Static handle to the running window, assigned first thing in the constructor.
        /// </summary>
        public static Principal yo;
        /// <summary>
        /// One-shot watchdog created by inicia; it is disposed inside its own callback.
        /// </summary>
        private System.Threading.Timer timerConexion;
        private Parametros parametros;

        /// <summary>
        /// Client id given by prepararSegundasCitas; together with segundaCola it makes
        /// ejecutarReenvio send a second-queue resend instead of an ordinary one.
        /// </summary>
        private string idReenvio = null;
	    /// <summary>
	    /// Id of the current client taken from field 5 of the non-linked client message; reenvio
	    /// refuses to run while it is null or empty.
	    /// </summary>
	    private string idConTiket = null;
        private string segundaCola = null;

        /// <summary>
        /// Pending resend in the form "queue|id". It is only sent to the server when the
        /// appointment is finished in finalizarConCodigo, and clearing it cancels the resend.
        /// </summary>
        private string ticketParaReenviar = null;
        /// <summary>
        /// Raw server messages of the linked appointments still to be served. Their order matches
        /// the grid rows, so a grid row index is also a list index.
        /// </summary>
        private List<string> lista = new List<string>();
        /// <summary>
        /// Relative path, so it resolves against the process working directory and not against
        /// appPath. Its first line is the current client's message and each following line is a
        /// pending linked one.
        /// </summary>
        private string ficheroRecuperacion = "recuperacionCitaActual.txt";


        /// <summary>
        /// Keep-alive thread; a new one is created on every start or reconnection.
        /// </summary>
        private System.Threading.Thread hiloStayAlive = null;

        public string version = "operador.net";
        /// <summary>
        /// Replaced by the designer width in the constructor and widened by preparaVisualizacion on
        /// some systems.
        /// </summary>
        private int ancho = 525;
        private int altoMinimo = 190;
        private int margenVentana = 10;
        /// <summary>
        /// When true, FormClosing skips the confirmation dialog and goes straight to cleanup.
        /// </summary>
        private bool cierreIrreversible = false;
        private InvocadorMiniGestor miniGestor=null;
        private bool miniGestorVisible = true;

        public string motivoIntranet = "Telvatro";

        //parametros para la colaCero
        /// <summary>
	    /// Determina si se usa la colaCero para poder mantener el estado LIBRE con su propio botón
	    /// </summary>
	    private bool usarAutoEnvioColaCero = true;
	
	    // Colacero configurado para esta mesa en el servidor
	    public string colaCero="";
	    public bool nifColaCero=false;

        public int minutosCitaLarga=0;

        /// <summary>
        /// Set by iniciarRecepcionColas so that the FIN_REGISTROS ending a reload prunes stale
        /// queues instead of repeating the first-load steps.
        /// </summary>
        private bool venimosDeReleer = false;

        #region CONSTRUCTOR Y ARGUMENTOS

        /// <summary>
        /// Constructor del objeto principal
        /// </summary>
        /// <param name="args"></param>
        public Principal(string[] args)
        {
            // The static reference is set before anything else so that code reached during
            // construction can already use it.
            yo = this;
            parametros = new Parametros(args);
            // Configuration is loaded before comprobarArgs so that command-line values overwrite
            // the stored ones and not the reverse.
            conf = Configuracion.instanciaUnica();
            conf.cargar();
            comprobarArgs();
            if (conf.pedirUsuario)
            {
                pedirUsuario = true;
            }
            // The caption version is the executable's last write timestamp, not an assembly
            // version.
            version = leerFechaEjecutable();
            // Controls must exist before ponerEstado below touches the buttons and the tooltips
            // are attached.
            InitializeComponent();
            
            comm = new Comunicaciones(this);

            comm.operador = "";
            comm.mesa = conf.numeroMesa;
            // PREVIO matches no case in ponerEstadoBotones, so every state button starts disabled
            // until the server accepts the connection.
            ponerEstado(ESTADO_OPERADOR.PREVIO);
            Text += " Vers. " + leerFechaEjecutable() + " - MESA " + conf.numeroMesa;
            // tiempoEspera is in seconds and the timer takes milliseconds; for example 30 gives
            // 30000.
            timerEsperaCliente.Interval = conf.tiempoEspera * 1000;  //Se le indica en milesimas

            minutosCitaLarga = (int)conf.minutosCitaLarga;
        
               
 
            ancho = this.Width;

            preparaVisualizacion();

            // conservarEstado carries the state number as an integer that is cast to
            // ESTADO_OPERADOR; int.Parse throws if the value is not numeric.
            if (parametros.contiene("conservarEstado"))
            {
                estadoRecuperado = (ESTADO_OPERADOR)int.Parse(parametros.valor("conservarEstado"));
                //Eliminar el parámetro para que no se herede esta recuperación si se pulsa libre, por ejemplo
                parametros.elimina("conservarEstado");
                // NO_RECUPERAR has no case in ponerEstadoBotones, so all state buttons remain
                // disabled while the recovered state waits to be applied.
                ponerEstadoBotones(ESTADO_OPERADOR.NO_RECUPERAR);
            }
            fallidosBoton = 0;
            tooltip.BackColor = Color.Yellow;
            tooltip.SetToolTip(btEstadoColas, "Mostrar numero de presentes en las colas atendidas por este operador");
            tooltip.SetToolTip(btAutoEnviar, "Emitir y poner presente en esta mesa Tique de cola 0");
	        tooltip.SetToolTip(btMiniGestor, "Conmutar la visibilidad del MiniGestor");
            tooltip.SetToolTip(btGrabarNota, "Grabar nota de esta cita");

        }
       
        /// <summary>
        /// Returns the last write time of the running assembly file formatted in the current
        /// culture, or an empty string if the file cannot be read.
        /// </summary>
        private string leerFechaEjecutable()
        {
            try
            {
                string ejecutando = System.Reflection.Assembly.GetExecutingAssembly().Location;

                return System.IO.File.GetLastWriteTime(ejecutando).ToString();
            }
            catch (Exception)
            {
                return "";
                
            }
        }

        public ProcesoCliente clienteActual {
            get { return cliente; }
        }

        /// <summary>
        /// The "usuario" argument forces the interactive prompt and ignores "u" and
        /// "passwordIntranet". Otherwise "u" presets the operator and "passwordIntranet" switches
        /// the configuration into test mode with that password.
        /// </summary>
        public void comprobarArgs()
        {
            if (parametros.contiene("usuario"))
            {
                pedirUsuario = true;
            }
            else
            {
                if (parametros.contieneNoNulo("u"))
                {
                    conf.operador = parametros.valor("u");
                }
                if (parametros.contiene("passwordIntranet"))
                {
                    conf.modoPrueba = true;    
                    conf.passwordIntranet = parametros.valor("passwordIntranet");    
                }
            }
        }
        #endregion

        #region CARGADOR

        /// <summary>
        /// Se ejecutará el Cargador con la configuración que indiquemos
        /// No verificaremos las opciones de descarga porque usaremos los parámetros de este mismo ejecutable
        /// Los parámetros tendrán que llevar un nuevo atributo (excluyente) sindescargar
        /// O bien se comprobará un fichero de configuracion determinado (comprobaremos sus parámetros)
        /// </summary>
        public bool requiereCargador()
        {
            // The loader step is skipped only when the arguments contain ejecutarsindescargar.
            return !parametros.contiene("ejecutarsindescargar");
        }
   
        /// <summary>
        /// The local conf shadows the field, which is why the server values are read through
        /// this.conf. The form only runs its own message loop here when the loader returns Cancel.
        /// </summary>
        public void ejecutarCargador()
        {
            var conf = new ConfiguracionCargador();
            conf.ipServidor = this.conf.ipServidor;
            conf.ipPort = this.conf.puerto;
            conf.ipServidorSec = this.conf.ipServidorSec;
            conf.ipPortSec = this.conf.puertoSec;
            conf.usandoUDP = this.conf.usandoUDP;
            conf.nombreServidor = this.conf.nombreServidor;
            
            cargador = new Cargador(conf, "operador");

            if (cargador.lanzar(parametros.ToString()) == DialogResult.Cancel)
            {
                Application.Run(this);
            }   
        }
        #endregion
        

        #region PREPARACION VISUALIZACION
        /// <summary>
        /// Se ejecuta solo al principio
        /// </summary>
        private void preparaVisualizacion()
        {
            // The margin is twice the 3D border width plus two pixels; it is subtracted from the
            // grid width and added to the window height.
            margenVentana = SystemInformation.Border3DSize.Width * 2 + 2;
	        /*
	        En los S.O tipo Win7  o Vista  el borde es mayor medimos por la version de S.O
	        */
	        string so=System.Environment.OSVersion.VersionString.ToLower();
	        // Version strings containing "nt 6." or "vista" get ten extra pixels of margin and
	        // width.
	        if (so.Contains("nt 6.") || so.Contains("vista")){
		        margenVentana+=10;
		        ancho+=10;
	        }	

            // Window height with the grid collapsed: everything above the grid plus the caption
            // and the margin.
            altoMinimo = grid.Top + SystemInformation.CaptionHeight + margenVentana;
           
            preparaGrid();

            Size = new Size(ancho, altoMinimo);
            StartPosition = FormStartPosition.CenterScreen;
        }

        private void preparaGrid()
        {
            // The column widths are a quarter, a half and a quarter of the grid width with integer
            // division; for example a width of 505 gives 126, 252 and 126.
            grid.Size = new System.Drawing.Size(ancho-margenVentana, 10);
            grid.Columns[0].Width = grid.Width / 4; // 55;
            grid.Columns[1].Width = grid.Width / 2; // 245;
            grid.Columns[2].Width = grid.Width / 4; // 55;
            grid.ScrollBars = ScrollBars.None;
        }

        /// <summary>
        /// Resizes the grid and the window to fit numFilas rows. For example, 3 rows give a grid
        /// height of 18*3+1 = 55 and a window height of altoMinimo + 55 + margenVentana/2. Zero
        /// rows collapse the grid and restore the minimum height.
        /// </summary>
        private void ajustarVisualizacion(int numFilas)
        {
            try
            {
                int alto;
                if (numFilas == 0)
                {
                    grid.Size = new System.Drawing.Size(this.ancho-margenVentana, 0);
                    alto = altoMinimo;
                }
                else
                {
                    int altoGrid = (altoFilaGrid * numFilas) + 1;
                    grid.Size = new System.Drawing.Size(this.ancho - margenVentana, altoGrid);
                    alto = altoMinimo + altoGrid + (margenVentana / 2);

                }
                this.Size = new System.Drawing.Size(this.ancho, alto);
            }
            catch (Exception ex)
            {
                LogExcepcion.guardar("Error en VentanaPrincipal.ajustarVisualizacion", ex);
            }
        }

        #endregion

        #region COMUNICACIONES

        /// <summary>
        /// Connects in PREVIO and then arms a one-minute watchdog. The callback runs once on a
        /// thread-pool thread because the period is Infinite.
        /// </summary>
        private void inicia()
        {
            inicia(ESTADO_OPERADOR.PREVIO);
            int millis = 60000;
            timerConexion = new System.Threading.Timer(tickTimerConexion, null, millis, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// If the desk has not moved past PREVIO or CONECTADO within a minute, the program exits
        /// without asking.
        /// </summary>
        private void tickTimerConexion(object state)
        {
            ///La mesa no ha pasado a estado Esperando
            if (estadoActual == ESTADO_OPERADOR.PREVIO || estadoActual == ESTADO_OPERADOR.CONECTADO)
            {
                muerteSubita();
            }
            timerConexion.Dispose();
        }

        /// <summary>
        /// Stops the keep-alive thread and marks the close as irreversible so that FormClosing does
        /// not show the confirmation dialog.
        /// </summary>
        private void muerteSubita()
        {
            pararStayAlive();
            cierreIrreversible = true;
            Application.Exit();
        }

        /// <summary>
        /// Directories are checked first because that step also sets appPath, which later file
        /// operations rely on. On success the operator is identified before the connection request,
        /// and the keep-alive thread starts only after it. On failure the close is marked
        /// irreversible so no confirmation is asked.
        /// </summary>
        private void inicia(ESTADO_OPERADOR estadoInicio){
            
            comprobarDirectoriosYFicheros();  //Se crean directorios si no existen en esta instancia

            if (comm.conectar())
            {
                ponMensaje("Conectado al servidor en " + comm.host);

                identificaOperador();
                comm.solicitarConexion(estadoInicio);
                arrancarStayAlive();

                btConectar.Enabled = false;

               
                if (File.Exists(ficheroRecuperacion)) return;

            }
            else
            {
                if (hiloStayAlive != null) pararStayAlive();        //Si el hilo está arrancado se para
                cierreIrreversible = true;
                MessageBox.Show("Error al conectar con el servidor en " + comm.host);
                Close();
            }
        }

        /// <summary>
        /// Resets to the default mode first (resend on, no manager-less mode, no zero-queue
        /// auto-send), then applies the mode string. "singestor" turns resend off and enables the
        /// manager-less mode, "colacero" enables auto-send, and "singestorcolacero" does both. Any
        /// other string keeps the defaults.
        /// </summary>
        private void ajustarModosEspeciales(string modo) {
		
		reenvioCondicionado=false;
            modoSinGestor = false;
            reenvioActivado = true;
		usarAutoEnvioColaCero=false;
            if (modo == "singestor")
            {
                modoSinGestor = true;
                reenvioActivado = false;

            }
		else if(modo=="colacero"){
			usarAutoEnvioColaCero=true;	
			}	
		else if(modo=="singestorcolacero"){
			modoSinGestor = true;
			reenvioActivado = false;
                	usarAutoEnvioColaCero=true;	
			}
        
        }
        /// <summary>
        /// El servidor ha identificado la conexion
        /// </summary>
        /// <param name="msg"></param>
        internal void conexionAceptada(string msg)
        {
	       
		    // Acceptance fields by position: 0 operator name, 1 mode, 2 state number, 3 "0" to
		    // stop timers, 4 office name, 5 favourites, 6 zero queue, 7 "0" to forbid unidentified
		    // use. Fields 0 to 2 are read without a length check, while the others are optional.
		    colaCero="";
            string[] datos = msg.Split('|');
		    if (datos.Length > 6 && datos[6]!=null && datos[6].Length>0)
		    {
			    colaCero=datos[6].ToUpper();
		    }

            if (datos.Length > 7 && datos[7]!=null && datos[7]=="0"){
                this.conf.permitirNoiden=false;
            }

            // The mode is applied before the state so that ponerEstado, through activaReenvio,
            // sees the right resend flags.
            ajustarModosEspeciales(datos[1].ToLower());

            ESTADO_OPERADOR estado =(ESTADO_OPERADOR) int.Parse(datos[2]);
            ponerEstado(estado);
            ponMensaje("Conexión creada por " + datos[0]);

            conf.nombreOperador = datos[0];

            btEstadoColas.Enabled = true;
            // A "0" in field 3 stops the keep-alive thread and the break-confirmation timer.
            if (datos.Length > 3 && datos[3] == "0")
            {
                pararTemporizadores();
            }
            if (datos.Length > 4) { 
                this.conf.nombreOficina = datos[4];
            }
            if (datos.Length > 5 && datos[5]!=null && datos[5].Length>0) { 
                this.listaFavoritasCatEstadisticas = datos[5].Trim();
                // If the categories arrived first, the favourites are applied now; otherwise
                // recibidaCategoriaEstadistica applies them when FIN_REGISTROS arrives.
                if (this.catEstadisticas.completa) {
                    this.catEstadisticas.cargaFavoritas(this.listaFavoritasCatEstadisticas);
                }
            }

		if(!usarAutoEnvioColaCero){
			btAutoEnviar.Visible=false;
		}
		// In manager-less mode the mini-manager button is shown, the mini-manager is started and
		// the desk goes straight to LIBRE.
		if(modoSinGestor){
				btMiniGestor.Visible=true;
				arrancarGestor();	
				pulsadoLibre();
		}
    }
		

	/// <summary>
	/// Runs after the first full queue list has arrived. It disables auto-send when no zero queue
	/// was given or when that queue is not among the received queues; otherwise it copies the
	/// queue's NIF requirement and shows the button.
	/// </summary>
	private void prepararAutoEnvioColaCero(){
		try{
			if(colaCero==null || colaCero==""){
				colaCero="";
				usarAutoEnvioColaCero=false;
				return;
			}
			ColeccionColas.Registro cola0=colas.buscarColaCero(colaCero);  //El servidor nos ha indicado la cola de autoenvio, ya se ha delimitado si la mesa puedeo no
			if(cola0!=null){
				nifColaCero=cola0.nifObligatorio;
				btAutoEnviar.Visible=true;
			}
			else{ 
				colaCero="";
				usarAutoEnvioColaCero=false;
			}	
		}catch(Exception){ //No está entre los configurados por lo que no serpa autoenvia
			MessageBox.Show("Error al preparar ColaCero");	
		}
	
	}
        
        /// <summary>
        /// Sets appPath to the executable's folder and creates the Notas, Productos and Scripts
        /// subfolders that the note, product and script code reads from.
        /// </summary>
        private void comprobarDirectoriosYFicheros() {
            try {
                appPath = Path.GetDirectoryName(Application.ExecutablePath);//Directorio de trabajo 

                string carpetaNotas = appPath+"\\Notas\\";
                if (!Directory.Exists(carpetaNotas)){
                        Directory.CreateDirectory(carpetaNotas);}

                string carpetaProductos = appPath+"\\Productos\\";
                if (!Directory.Exists(carpetaProductos)){
                    Directory.CreateDirectory(carpetaProductos);}

                string carpetaScripts = appPath+"\\Scripts\\";
                if (!Directory.Exists(carpetaScripts)){
                    Directory.CreateDirectory(carpetaScripts);}
            }
            catch (Exception ex) { 
                //alguna operacion de acceso
                MessageBox.Show("No se pudieron crear las carpetas de trabajo en "+appPath+"\n"+ex.Message);
            }
        
        
        }

        /// <summary>
        /// An empty or cancelled prompt leaves the operator empty, so it falls back to at most the
        /// first 12 characters of the Windows user name; for example a 15-character name keeps its
        /// first 12. The result is upper-cased and copied to comm.
        /// </summary>
        private void identificaOperador()
        {
            //Obtiene el usuario lógeado en windows
            string usuario = Environment.UserName;

            if (pedirUsuario)
            {
                conf.operador = Microsoft.VisualBasic.Interaction.InputBox("Introduzca identificador de Red para Telvatro", "Logon actual: " + usuario, usuario, -1, -1);
            }
	 	
            if (conf.operador == null || conf.operador == "") conf.operador = usuario.Substring(0, Math.Min(12, usuario.Length));
            conf.operador = conf.operador.ToUpper();
            if (conf.operador != null)
            {
                comm.mesa = conf.numeroMesa;
                comm.operador = conf.operador;
            }
        }

        /// <summary>
        /// Marks every queue as not updated so that the records of the coming reload can be told
        /// apart from stale ones.
        /// </summary>
        internal void iniciarRecepcionColas()
        {
		colas.marcarTodasNoActualizadas();	//Colas actualizadas por si hay readecuacion de las mismas al recibir
            venimosDeReleer = true;
        }

        /// <summary>
        /// Recibir una cola del servidor.\n
        /// @Notar que las colas se reciben aqui, las pendientes se irán recibiendo en su momento.
        /// </summary>
        /// <param name="msg"></param>
        internal void recibidoRegistroDeColas(string msg)
        {
            // Each record line is added until the FIN_REGISTROS sentinel. On a reload the sentinel
            // drops the queues that were not refreshed. On the first load it may run the recovery
            // steps and then the zero-queue setup, which needs the queue list to be complete.
            if (msg != "FIN_REGISTROS")
            {                 
                colas.add(msg);
            }
            else
            {
                if (venimosDeReleer)
                {
                    colas.borrarNoActualizadas();
                }
                else
                {
                    if (!navegacionDisponible && conf.navegarIntranet)
                    {
                        procesosDeRecuperacion();
                    }
                    if (usarAutoEnvioColaCero)
                    {
                        prepararAutoEnvioColaCero();
                    }
                }
                venimosDeReleer = false;
            }
        }

        /// <summary>
        /// Statistical categories arrive one per line, and the sentinel applies the favourites and
        /// marks the table complete.
        /// </summary>
        internal void recibidaCategoriaEstadistica(string msg) {
            if (msg != "FIN_REGISTROS") {
                catEstadisticas.nuevoRegistro(msg);
            } else {
                catEstadisticas.cargaFavoritas(this.listaFavoritasCatEstadisticas);
                catEstadisticas.completa = true;
            }
        }

        #endregion COMUNICACIONES

        #region Finalización de operaciones y envío hacia el servidor


        /// <summary>
        /// Without a restart state, a recovery file written today triggers the resume question, and
        /// an older file is deleted. With a restart state, that state is applied instead. The state
        /// is cleared afterwards so that this runs only once.
        /// </summary>
        private void procesosDeRecuperacion()
        {
            //1ª Si no hay estado que recuperar
            if (estadoRecuperado == ESTADO_OPERADOR.NO_RECUPERAR)
            {
                if (File.Exists(ficheroRecuperacion))
                {

                    if (esFicheroDeRecuperacionDeHoy())
                    {
                        recuperarCitaAbortada();	//muestra la pregunta sobre recuperar
                    }
                    else
                    {
                        eliminarFicheroEstadoCliente();
                    }
                }
            }
            else
            {
                recuperarEstadoCliente();
            }
            estadoRecuperado = ESTADO_OPERADOR.NO_RECUPERAR;
        }

        /// <summary>
        /// Desk chosen in the resend dialog; it is sent with REENVIO_COLA and cleared afterwards.
        /// </summary>
        string mesa = "";
        /// <summary>
	    /// Seleccionar una cola y reenviar a ella el cliente actual
	    /// </summary>
	    /// <param name="colasValidas">colas a las que se permite el reenvio</param>
        private void reenvio(string colasValidas)
        {
		
			
            // Resend needs a client id from a ticketed client and a ticket of at least three
            // characters. The chosen queue is only stored; the actual resend is sent when the
            // appointment is finished.
            if (idConTiket == null || idConTiket == "")
            {
                MessageBox.Show("No es posible el reenvio");
                return;
            }

            if (cliente.ticket.Length < 3)
            {
		        MessageBox.Show("No es posible el reenvio no hay No hay tique");
			    return;
            }
            // The dialog is kept in a field so that mostrarOperadoresEnFicha can push operator
            // lists into it while it is open.
            fReenvio = new FormReenvio(colas, cliente.ticket, cliente.colaActual.cola, segundaCola, colasValidas);
            if (fReenvio.ShowDialog() == DialogResult.OK)
            {
                // An empty selection returns any reserved slot and drops the pending resend.
                if (fReenvio.colaSeleccionada.Trim() == "")//Lo solicitado desde ReenvioMasivo
                {
                    reponerHueco();
                    mesa = "";
                    ticketParaReenviar = null;

                    AvisoSegundaCola = 0;

                }
                else
                {
                    string cola = fReenvio.colaSeleccionada;
                    // Stored as "queue|id" and sent as a whole by ejecutarReenvio.
                    ticketParaReenviar = cola + "|" + idConTiket;
                   
                    mesa = fReenvio.mesa;
                    comprobarSihayHuecos(colas.get(cola));
                    comprobarSalasEspera(cliente.colaActual, colas.get(cola));
                    
                    AvisoSegundaCola = 0;
                }
            }
            fReenvio.Dispose();
            fReenvio = null;
        }

        /// <summary>
        /// Returns the reserved slot to the server and clears it; an empty huecoPedido means no
        /// slot is held.
        /// </summary>
        private void reponerHueco()
        {
            if (huecoPedido!="")
            {
                comm.enviar(COD_ENVIADO.REPONER_HUECO, huecoPedido);
                huecoPedido = "";
                Application.DoEvents();
            }
        }
         /// <summary>
        /// Comprobar si el registro tiene citas previs y si esta condicionado a hueco en otra cola
        /// </summary>
        /// <param name="colaDestino">la cola seleccionada en el reenvio</param>
        private void comprobarSihayHuecos(ColeccionColas.Registro colaDestino)
        {
            // Appointment-based target queues need a slot. A reservation already held for the same
            // queue (huecoPedido starting with "queue|") is kept, a reservation for another queue
            // is returned first, and then a new one is requested. A target queue that takes no
            // appointments releases any slot held.
            if (colaDestino.citaPrevia)
            {
                if (!huecoPedido.StartsWith(colaDestino.cola+"|"))  //ya esta pedido el hueco para esta colla
                {
                    if (huecoPedido != "") { 
                        MessageBox.Show("recuperar hueco" + huecoPedido);
                        reponerHueco(); }
                    comm.enviar(COD_ENVIADO.SOLICITO_HUECO, colaDestino.cola);
                }
                   
            }
            else
            {
                if (huecoPedido != "")
                {
                    reponerHueco();
                }
            }
        }

        /// <summary>
        /// The server's slot reply is stored unchanged and later returned with REPONER_HUECO.
        /// </summary>
        internal void huecoAceptado(string msg) 
        {
            huecoPedido = msg;
        }

        /// <summary>
        /// msg is the queue code. If that queue does not allow going ahead without slots, the
        /// resend is cancelled; otherwise the operator decides, and any answer other than Yes
        /// cancels it.
        /// </summary>
        internal void huecoDenegado(string msg) 
        {
	    huecoPedido = "";
            if (!colas.get(msg).huecosOpe) { 
                MessageBox.Show("Esta cola funciona con Huecos\nNO HAY HUECOS DISPONIBLES\n\nSE ANULA EL REENVIO\n\nContactar con el Administrador");
                ticketParaReenviar = null;
            } else { 
                string queMensaje = "Esta cola funciona con Huecos\nNO HAY HUECOS DISPONIBLES\n\nCONTINUAR CON EL REENVIO  ???";
                string queTitulo = "Cola con HUECOS";
                MessageBoxButtons botones = MessageBoxButtons.YesNo;
                DialogResult respuesta = MessageBox.Show(queMensaje, queTitulo, botones);
                if (respuesta != DialogResult.Yes){ 
                    MessageBox.Show("SE ANULA EL REENVIO");
                    ticketParaReenviar = null;}
            }
        }

        /// <summary>
        /// Only runs while a resend is still pending. It warns when the target queue has a
        /// different, non-blank waiting room; a null room on either queue skips the check.
        /// </summary>
        private void comprobarSalasEspera(ColeccionColas.Registro colaActual, ColeccionColas.Registro colaDestino)
        {
            if (ticketParaReenviar == null) return;
            if (colaActual.salaEspera == null || colaDestino.salaEspera == null) { 
                return;
            }
            if (colaActual.salaEspera != colaDestino.salaEspera && colaDestino.salaEspera.Trim().Length > 0)
            {                
                string queMensaje="Advierta al contribuyente que debe dirigirse a la sala de espera- "+colaDestino.salaEspera;              
                MessageBox.Show(queMensaje,"* ATENCIÓN * ATENCIÓN * ATENCIÓN * ATENCIÓN *",MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        
        /// <summary>
        /// Comprueba si el fichero de recuperaacion de cita es del día en ejecución
        /// </summary>
        /// <returns></returns>
        private bool esFicheroDeRecuperacionDeHoy()
        {
            // Compares only the date part of the file's last write time with today.
            return System.IO.File.GetLastWriteTime(ficheroRecuperacion).Date == DateTime.Today;

        }

        //Existe el fichero, pero ¿está finalizado?
        private void recuperarCitaAbortada()
        {
            //Cargar los datos de la cita a ofrecer, mostrar diálogo de si quiere retomar , y actuar en consecuencia

            string[] datos = obtenerIdRegistroRecuperado();
            // The first recovery line is split on '|' and its first two fields are shown. Yes
            // replays the appointment as TRABAJANDO and restores idConTiket when the ticket is
            // longer than two characters. No, or an empty file, deletes the recovery file.
            if (datos != null)
            {
                beep();
                if (MessageBox.Show("No se concluyó la cita de\n" + datos[0] + " - " + datos[1] + "\n¿ Quiere recuperarla ?", "** ATENCIÓN : CITA NO FINALIZADA **", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    estadoRecuperado = ESTADO_OPERADOR.TRABAJANDO;
                    procesoRecuperacionCitas();
                    if (cliente.ticket.Length > 2) {
                        idConTiket = cliente.Id;
                    }
                    return;
                }
            }
            eliminarFicheroEstadoCliente();
        }

        /// <summary>
        /// Abrir el fichero, leer una línea que devolverá el id del cliente 
        /// </summary>
        /// <returns></returns>
        private string[] obtenerIdRegistroRecuperado()
        {
            // Reads only the first line; an empty file gives null.
            StreamReader sr = new StreamReader(ficheroRecuperacion, Encoding.Default);

            string dato = sr.ReadLine();
            sr.Close();
            if (dato == null) return null;
            return dato.Split('|');
        }

        /// <summary>
        /// DESCANSANDO goes through the normal break path; TRABAJANDO and ESPERANDO replay the
        /// saved appointment. Other states only set the buttons.
        /// </summary>
        private void recuperarEstadoCliente()
        {
            ponerEstado(estadoRecuperado);
            if (estadoRecuperado == ESTADO_OPERADOR.DESCANSANDO)
            {
                pulsadoDescanso();
            }
            else if (estadoRecuperado == ESTADO_OPERADOR.TRABAJANDO || estadoRecuperado == ESTADO_OPERADOR.ESPERANDO)
            {
                procesoRecuperacionCitas();
            }
        }


        /// <summary>
        /// The first line is replayed as the main client without clearing product files, and each
        /// further line is queued as a linked appointment. Only a recovered TRABAJANDO state starts
        /// the appointment; any error is logged with the first line.
        /// </summary>
        private void procesoRecuperacionCitas()
        {
            string msg = null;
            try
            {
                if (!File.Exists(ficheroRecuperacion)) { return; }
                using (StreamReader sr = new StreamReader(ficheroRecuperacion, Encoding.Default))
                {
                    string linea;
                    if ((linea = sr.ReadLine()) != null)
                    {
                        recibirCliente(linea, false);
                        msg = linea;
                    }
                    lista.Clear();
                    while ((linea = sr.ReadLine()) != null)
                    {
                        recibirVinculado(linea);
                    }
                }
                if (msg != null)
                {

                    if (estadoRecuperado == ESTADO_OPERADOR.TRABAJANDO)
                    {
                        pulsadoInicio();
                    }
                }
            }
            catch (Exception ex)
            {
                telvatro.utiles.LogExcepcion.guardar("No se pudo recuperar estado\n" + msg, ex);
            }
        }

        #endregion Finalización de operaciones


        /// <summary>
        /// Toggles the mini-manager window and swaps the button image; it does nothing before the
        /// mini-manager has been created.
        /// </summary>
        private void btMiniGestor_Click(object sender, EventArgs e)
        {
            if (miniGestor != null) { 
                miniGestorVisible = !miniGestorVisible;
                miniGestor.cambiarVisibilidad(miniGestorVisible);
                if (miniGestorVisible)
                { btMiniGestor.ImageKey = "miniGestorVisible"; }
                else 
                { btMiniGestor.ImageKey = "miniGestorNoVisible"; }
            }
        }

        /// <summary>
        /// Without a download step the mini-manager is launched directly. Otherwise the loader is
        /// first run for it with the current server host and port, with two-second pauses before
        /// and after.
        /// </summary>
        void arrancarGestor()
        {
            if (parametros.contiene("ejecutarSinDescargar") && !parametros.contiene("actualizarMiniGestor"))
            {
                lanzaGestor();    
            }
            else
            {
                try
                {
                    ConfiguracionCargador conf = new ConfiguracionCargador();
                    conf.ipServidor = comm.host;
                    conf.ipPort = comm.puerto;
                    conf.ipServidorSec = this.conf.ipServidorSec;
                    conf.ipPortSec = this.conf.puertoSec;
                    conf.usandoUDP = this.conf.usandoUDP;
                    conf.nombreServidor = this.conf.nombreServidor;
                    
                    //Damos mas posibilidades al Actualizador de Operador
                    System.Threading.Thread.Sleep(2000);

                    cargador = new Cargador(conf, "minigestor");
                    cargador.lanzar("");
                    System.Threading.Thread.Sleep(2000);
                    lanzaGestor();
                }
                catch (Exception ex)
                {
                    telvatro.utiles.LogExcepcion.guardar("ERROR AL CARGAR MINIGESTOR", ex);
                }
            }
        }
                     


        /// <summary>
        /// The invoker is created once and reused on later launches; launch errors are ignored.
        /// </summary>
        void lanzaGestor()
        {
            try
            {

                if (miniGestor == null)
                {
                     miniGestor = new InvocadorMiniGestor();   //Envia argumentos
                }
                miniGestor.lanzar();
            }
            catch
            {
                //No se ha lanzado el administrador ¿Problemas de acceso a la red
            }
        }

        /// <summary>
        /// Elimina el timer de conexion
        /// </summary>
        public void pararTemporizadores()
        {
            // Stops the keep-alive thread and the break-confirmation timer.
            pararStayAlive();
                timerConfirmarDescanso.Stop();
        }

        void salirDelTodo()
        {
            salirDelTodo(false);
        }

        /// <summary>
        /// Cleanup order: keep-alive, mini-manager, then the socket. With restart, the loader is
        /// handed the current state as an integer and the arguments from ToString2.
        /// </summary>
        void salirDelTodo(bool conReinicio)
        {
            pararStayAlive();
            cerrarMiniGestor();
            comm.desconectar();
            if (conReinicio)
            {
                Cargador.reiniciaCliente((int)estadoActual, "Operador.exe", parametros.ToString2());
            }
        }


        public void cerrarMiniGestor()
        {
            if (miniGestor != null)
            {
                miniGestor.cerrar();
            }

            
        }
        #region  Cambio de estado
        /// <summary>
        /// Sets the state and the buttons. ESPERANDO starts the wait reminder timer, linked mode
        /// redraws the grid, and LIBRE or DESCANSANDO drop the current client.
        /// </summary>
        private void ponerEstado(ESTADO_OPERADOR estado)
        {
            estadoActual = estado;

            ponerEstadoBotones(estado);
            if (estado == ESTADO_OPERADOR.ESPERANDO)
            {
                timerEsperaCliente.Start();
            }
            if (vinculacion)
            {
                ponerModoVinculado();
            }
            if (estado == ESTADO_OPERADOR.LIBRE || estado == ESTADO_OPERADOR.DESCANSANDO) cliente = null; //Borrar el cliente existente
        }


        /// <summary>
        /// Shows each linked message's first two fields with a "SIGUIENTE" button cell. Finalizar
        /// is disabled and Libre enabled, so the operator moves on through the grid buttons.
        /// </summary>
        private void ponerModoVinculado()
        {
            cambiarFinalizar(false);
            grid.Rows.Clear();
            foreach (string msg in lista)
            {
                string[] datos = msg.Split('|');
                string[] display = new string[]{datos[0],datos[1],"SIGUIENTE"};
		        int fila=grid.Rows.Add(display);
                grid.Rows[fila].Height= altoFilaGrid;
            }
            ajustarVisualizacion(lista.Count);
        }

        internal void msgMesaYaConectada()
        {
            errorBox("Error en identificación de mesa.\nRevise su configuración");
            Application.Exit();
        }

        

        #endregion

        /// <summary>
        /// A '#' in server text becomes a line break, and the caret is moved to the start so the
        /// beginning stays visible.
        /// </summary>
        public void ponMensaje(string txt)
        {
            txt = txt.Replace("#", "\r\n");
            mensajes.Text = txt;
            mensajes.SelectionLength = 0;
            mensajes.SelectionStart = 0;
        }

        private void btIniciar_Click(object sender, EventArgs e)
        {
            pulsadoInicio();
        }

        private void btFinalizar_Click(object sender, EventArgs e)
        {
            // -1 means no grid row was chosen.
            pulsadoFinalizar(-1);
        }

        private void btLibre_Click(object sender, EventArgs e)
        {
            pulsadoLibre();
        }

        private void btDescanso_Click(object sender, EventArgs e)
        {
            pulsadoDescanso();
        }
		/// <summary>
		/// Activa Desactiva los botones  segun el estado de la mesa
		/// </summary>
		/// <param name="estado"> El estado de la Mesa</param>
        private void ponerEstadoBotones(ESTADO_OPERADOR estado)
        {

            // Every button is disabled first so each case only lists what it enables. RECONECTANDO
            // and any unlisted state leave them all off.
            btIniciar.Enabled = false;
            btFinalizar.Enabled = false;
            btLibre.Enabled = false;
            btDescanso.Enabled = false;
            btReenvio.Enabled = false;
            btGrabarNota.Enabled=false;
            switch (estado)
            {
                case ESTADO_OPERADOR.LIBRE:
                    btDescanso.Enabled = true;
                   
                    break;
                case ESTADO_OPERADOR.CONECTADO:
                    btLibre.Enabled = true;
                    btDescanso.Enabled = true;
                    break;
                case ESTADO_OPERADOR.ESPERANDO:
					
                    btIniciar.Enabled = true;
                    break;
                case ESTADO_OPERADOR.TRABAJANDO:
                   
                    btFinalizar.Enabled = true;
                    btDescanso.Enabled = true;
                    btGrabarNota.Enabled = true;
                    activaReenvio();
                    break;
                case ESTADO_OPERADOR.DESCANSANDO:
                    btLibre.Enabled = true;
                    break;
                case ESTADO_OPERADOR.RECONECTANDO:
                    break;
            }
        }
	
	/// <summary>
	/// El borton de Reenvio solo se activan en configuracion normal, Si en configuracion normal lo desactivo
	/// por colaCero tendra que volver a activarse
	/// </summary>
	private void activaReenvio(){
            // Resend is enabled only when the mode allows it and no zero-queue auto-send is
            // pending.
            if (reenvioActivado && !reenvioCondicionado) {
                btReenvio.Enabled = true;
                
            }
		
	}

        private bool procesarCerradoVentana()
        {
            // Closing is refused while waiting or working. In ESPERANDO the reminder timer is
            // paused while the message is shown so it does not beep over it.
            if(estadoActual==ESTADO_OPERADOR.ESPERANDO)//No hay caso aqui queda bloqueada la ventana consejable no cerrar con Esperando
            {
                timerEsperaCliente.Stop();
                MessageBox.Show("Espere a que se active el boton 'NO DISPONIBLE' y vuelva a intentar el cierre");
                timerEsperaCliente.Start();
                return false;
            } else if (estadoActual == ESTADO_OPERADOR.TRABAJANDO)
            {
                MessageBox.Show("Antes debe pulsar 'Finalizar'");
                return false;
            }
            else
            {
                if (MessageBox.Show("¿ Realmente quiere cerrar el programa? ", "ADVERTENCIA", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                    return false;
                }
                else
                {
                    pararStayAlive();
                    try
                    {
                        // After confirmation, DESCANSANDO runs pulsadoLibre and LIBRE runs
                        // pulsadoDescanso, so the server receives a state change before
                        // disconnecting.
                        switch (estadoActual)
                        {
                            case ESTADO_OPERADOR.DESCANSANDO:
                                pulsadoLibre();
                                break;
                            case ESTADO_OPERADOR.LIBRE:
                                pulsadoDescanso();
                                break;

                        }
                    }
                    catch (Exception ) {
                        //realmente no tendria cabida aqui excepcion alguna estado libre => pausado
                        //ni pausado=>Libre
                    }
                    return true;
                }
            }
        }

	private void btConectar_Click(object sender, EventArgs e)
        {
            pulsadoConectar();
        }

        /// <summary>
        /// Lets the operator retry identification after the server rejected it.
        /// </summary>
        private void pulsadoConectar()
        {
            identificaOperador();
		    comm.solicitarConexion(ESTADO_OPERADOR.PREVIO);
            btConectar.Enabled = false;
        }

        private void btMensaje_Click(object sender, EventArgs e)
        {
            // Sends the destination and text chosen in the message dialog only when it is
            // confirmed with OK.
            FormMensaje f = new FormMensaje();
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                comm.enviar(f.destino, f.mensaje);
            }
        }

        private void Principal_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // A server-ordered close has already cleaned up, and an irreversible close skips the
            // question. Otherwise a refusal cancels the close.
            if (ordenDeCierre) return;
            if (!cierreIrreversible) 
             { 
                if (!procesarCerradoVentana())
                {
                  e.Cancel = true;
                  return;
                }   
             }
            salirDelTodo();
        }

        private bool ordenDeCierre = false;

      
        /// <summary>
        /// Each *.ope product file is sent with its lines joined by '#' (lines "a" and "b" become
        /// "a#b") under its name without extension, and it is deleted even if sending failed. The
        /// note is sent only if its lines, joined without separators, reach 130 characters.
        /// </summary>
        internal void procesoFinalizacionCliente()
        {
            string[] productos = Directory.GetFiles(appPath+"\\Productos", "*.ope");
            foreach (string f in productos)
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    StreamReader sr = new StreamReader(f);
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        sb.Append(line).Append("#");
                    }
                    if (sb.Length > 0)
                    {
                        sb.Length = sb.Length - 1;//Quitar el ultimo #
                    }
                    sr.Close();
                    string documento = nombreSinExtension(f);
                    comm.enviar(COD_ENVIADO.ENVIO_REG_PRODUCTOS, cliente.nif, documento, sb.ToString());
                }
                catch (Exception ex)
                {
                    telvatro.utiles.LogExcepcion.guardar("Error enviando datos de cita", ex);
                }
                File.Delete(f);
            }
            if (File.Exists(appPath+"\\Notas\\Nota.rtf")){
                try
                {
                StringBuilder sb = new StringBuilder();
                StreamReader sr = new StreamReader(appPath+"\\Notas\\Nota.rtf");
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    sb.Append(line);
                }

                sr.Close();
                if (sb.Length>=130)
                comm.enviar(COD_ENVIADO.ENVIO_NOTA,cliente.Id,sb.ToString());
                }
                catch (Exception ex)
                {
                    telvatro.utiles.LogExcepcion.guardar("Error enviando datos de cita", ex);
                }
            }
	    btAutoEnviar.Enabled=true;
        }
        
        private string nombreSinExtension(string f)
        {
            return Path.GetFileNameWithoutExtension(f);
        }


        /// <summary>
        /// Reports whether linked appointments remain in lista.
        /// </summary>
        internal bool quedanEnLista()
        {
            return lista.Count > 0;
        }

        internal void msgOperadorNoIdentificado()
        {
            errorBox(conf.operador + " no identificado por el servidor");
            btConectar.Enabled = true;
        }

        private void errorBox(string msg)
        {
            MessageBox.Show(msg, "* ERROR *", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// "silencioso" suppresses the notice. ordenDeCierre is set before Close so that
        /// FormClosing neither asks nor repeats the cleanup.
        /// </summary>
        internal void peticionDeCierre(string msg)
        {
            if (msg != "silencioso")
            {
                MessageBox.Show("El servidor ha enviado una petición de cierre.\n" + msg);
            }
            ordenDeCierre = true;
            salirDelTodo();
            Close();
        }

        /// <summary>
        /// A non-linked client resets all linked and resend state. Field 5 of the message becomes
        /// the id used for resend, and a shorter message throws and is logged.
        /// </summary>
        internal void nuevoClienteNoVinculado(string msg)
        {
            try {
                idReenvio = null;
                string[] datos = msg.Split('|');
			    idConTiket = datos[5]; 
			    ticketParaReenviar = null;
                segundaCola = null;
                lista.Clear();
                grid.Rows.Clear();
                ajustarVisualizacion(0);
                vinculacion = false;
                AvisoSegundaCola=0;
            } catch (Exception ex) {
                LogExcepcion.guardar("Excepcion en NuevoClienteNoVinculado", ex);
            }
        }

        /// <summary>
        /// limpiadoPrevio deletes the product and note files left by the previous linked
        /// appointment.
        /// </summary>
        internal void recibirCliente(string msg, bool limpiadoPrevio)
        {
            try
            {
                if (limpiadoPrevio)
                {
                    limpiarProductos();
                }
                cliente = ProcesoCliente.crearCliente(this, msg);
                if (cliente == null)
                {
			        MessageBox.Show("Se produjo un error al procesar el mensaje de Nuevo Cliente");
			        return;
                }
                if (conf.scriptInicio != null)
                {
                    ProgramaExterno.run(conf.scriptInicio, cliente.ticket, cliente.nif, cliente.apellido);
                }
                // procesoInicial gets at most two attempts: the counter starts at 2, success sets
                // it to 0 and each failure decrements it. One failure followed by a success uses
                // both attempts.
                for(int cuentaReintentos=2;cuentaReintentos>0; )
                {
                    try
                    {
                        cliente.procesoInicial();
                        cuentaReintentos=0;
                    }
                    catch(Exception ex)
                    {
                        LogExcepcion.guardar("Error en Recibir cliente",ex);
                        cuentaReintentos--;
                    }
                }
                // Clients of this operator, or any client in manager-less mode, are started at
                // once. Other clients wait in ESPERANDO, with vinculacion briefly cleared so
                // ponerEstado does not redraw the grid and reset the buttons.
                if (modoSinGestor || cliente.gestor == conf.operador)
                {
                    ponMensaje("Atendiendo a " + cliente);
                    comm.enviarCambioEstado(COD_ENVIADO.LIBRE_A_INICIO, idCliente());
                    pulsadoInicio();
                    btAutoEnviar.Enabled=false;
                }
                else
                {
                    ponMensaje("Esperando a " + cliente);
                    bool vinculado = vinculacion;
                    vinculacion = false;
                    ponerEstado(ESTADO_OPERADOR.ESPERANDO);
                    vinculacion = vinculado;

                }
            }
            catch (Exception ex)
            {
                telvatro.utiles.LogExcepcion.guardar("Error en recibirCliente. Mensaje:\n" + msg, ex);
                vinculacion = false;
                ponMensaje("Esperando a " + msg);
                ponerEstado(ESTADO_OPERADOR.ESPERANDO);
                lista.Clear();
            }

            try
            {
                this.traerAlFrente();
                // In normal mode a missing or foreign client also sends LIBRE_A_INICIO here; the
                // own-client path already sent it above.
                if (!modoSinGestor && !usarAutoEnvioColaCero && (cliente == null || cliente.gestor != conf.operador))
                {
                    comm.enviarCambioEstado(COD_ENVIADO.LIBRE_A_INICIO, idCliente());
                }
            }
            catch (Exception ex)
            {
                telvatro.utiles.LogExcepcion.guardar("Error en recibirCliente(final)",ex );
            }
        }

        /// <summary>
        /// A single space stands for "no client" in state messages.
        /// </summary>
        private string idCliente()
        {
            return (cliente == null) ? " " : cliente.Id;
        }

        /// <summary>
        /// The NIF is copied to the clipboard and DatosCita.txt is written before the server is
        /// told. The long-appointment timer takes the client's tiempoMedioCita as milliseconds.
        /// </summary>
        private void pulsadoInicio()
        {
            if (cliente == null) { return; }
            cliente.horaInicio = DateTime.Now;
            ponMensaje("Atendiendo a " + cliente);
            copiarEnPortapapeles(cliente.nif);
            crearFicheroTXT();

		timerEsperaCliente.Stop();
            if (conf.recordarFinalizar)
            {
                activarRecordarFinalizar();
            }
            comm.enviarCambioEstado(COD_ENVIADO.INICIO, idCliente());
            ponerEstado(ESTADO_OPERADOR.TRABAJANDO);

		    // AvisoSegundaCola goes from 1 to 2 after the first warning, so comprobarSiReenviar
		    // asks again at finish.
		    if (idReenvio != null && AvisoSegundaCola == 1) {
			    MessageBox.Show("Contribuyente con varias citas concertadas\n" +
				    "Debe recordarle la posibilidad de reenvio\n" +
				    "Antes de Finalizar la cita se volvera a mostrar","AVISO");
			    AvisoSegundaCola=2;
		    }
		    if (conf.scriptInicio != null) {
                ProgramaExterno.run(conf.scriptInicio, cliente.ticket, cliente.nif, cliente.apellido);
            }
            timerCitaLarga.Interval=cliente.tiempoMedioCita;
            timerCitaLarga.Start();
        }

	/// <summary>
	/// Only asks when no linked appointments remain and the second-queue warning is at stage 2.
	/// Cancel and Yes both abort the finish (Yes requests queue state to open the resend dialog);
	/// No forgets the second queue.
	/// </summary>
	private bool comprobarSiReenviar(){

		if (lista.Count == 0 && idReenvio != null && AvisoSegundaCola == 2) {
            DialogResult respuesta = MessageBox.Show(
                "Reenviarlo antes de Finalizar  ??",
                "Contribuyente con varias citas concertadas",
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2);
            if (respuesta == DialogResult.Cancel) return true;
            if (respuesta == DialogResult.Yes)
            {
                comm.enviar(COD_ENVIADO.SOLICITAR_ESTADO_COLAS);
                AvisoSegundaCola = 0;
                return true;
            }
            else
            {
                idReenvio = null;
                AvisoSegundaCola = 0;
            }
        }
        return false;
	}
	
        /// <summary>
        /// Pulsamos finalizar en una vinculacion por lo que puede existir un indice de cliente, grid que
        /// presenta la vinculación Cola - Tique
        /// Actualiza el grid al finalizar. Si no hay mas registros en el grid, cambia estado a libre
        /// </summary>
        /// <param name="fila"></param>
        private void pulsadoFinalizar(int fila)
        {

            // A true result means the finish is deferred, so timers and state stay untouched.
            if (comprobarSiReenviar()) return;


            timerAvisarFinalizar.Stop();
            timerCitaLarga.Stop();

            // In linked mode the current appointment is closed with TRABAJO_A_TRABAJO. A grid row
            // starts that row's client and rewrites the recovery file; when the last one is taken,
            // Finalizar comes back. With no row the desk goes LIBRE.
            if (vinculacion)//Vinculacion a otras cctas/tickets
            {
                if (estadoActual == ESTADO_OPERADOR.TRABAJANDO)
                {
                    finalizarConCodigo(COD_ENVIADO.TRABAJO_A_TRABAJO);
                }
                if (fila >=0 && lista.Count > 0)
                {
                    // The list and grid rows are removed at the same index, which keeps the two
                    // aligned.
                    string msg = lista[fila];
                    lista.RemoveAt(fila);
                    grid.Rows.RemoveAt(fila);
                    ajustarVisualizacion(lista.Count);
                    recibirCliente(msg, true);
                    crearFicheroEstadoCliente();
                    pulsadoInicio();
                    if (lista.Count == 0)
                    {
                        cambiarFinalizar(true);
                        grid.Rows.Clear();
                    }
                }
                else
                {
                    comm.enviarCambioEstado(COD_ENVIADO.LIBRE, idCliente());
                    ponerEstado(ESTADO_OPERADOR.LIBRE);
                    vinculacion = false;
                    eliminarFicheroEstadoCliente();
                }
            }
            else//Vinculacion individual de p.ej=ticket- Reenvio
            {
                // Non-linked finish reports TRABAJO_A_LIBRE, deletes the recovery file and lifts
                // the zero-queue resend block.
                if (finalizarConCodigo(COD_ENVIADO.TRABAJO_A_LIBRE))
                {
                    ponerEstado(ESTADO_OPERADOR.LIBRE);
                }
                eliminarFicheroEstadoCliente();

                reenvioCondicionado = false;
	        }
        }

        /// <summary>
        /// In linked mode the operator may refuse and keep serving; otherwise the list is dropped
        /// and the current appointment is closed before the break is reported.
        /// </summary>
        private void pulsadoDescanso()
        {
            if (comprobarSiReenviar()) return;
            timerAvisarFinalizar.Stop();
            timerCitaLarga.Stop();
            if (vinculacion)
            {
                ajustarVisualizacion(lista.Count);
                if (!noCancelar())
                {
                    return;//Cancelar la pulsación, todavía quedan clientes
                }
                interrumpirVinculacion();
                finalizarConCodigo(COD_ENVIADO.TRABAJO_A_TRABAJO);
                comm.enviarCambioEstado(COD_ENVIADO.LIBRE_A_DESCANSO, idCliente());
            }
            else
            {
                // While working, the appointment is closed with TRABAJO_A_DESCANSO. Otherwise
                // LIBRE_A_DESCANSO is sent, and a client still being waited for is finalised as
                // never started.
                if (estadoActual == ESTADO_OPERADOR.TRABAJANDO)
                {
                    if (!finalizarConCodigo(COD_ENVIADO.TRABAJO_A_DESCANSO))
                    {
                        return;//Se produjo un error
                    }
                }
                else
                {
                    comm.enviarCambioEstado(COD_ENVIADO.LIBRE_A_DESCANSO, idCliente());
                    if (estadoActual == ESTADO_OPERADOR.ESPERANDO)
                    {
                        try
                        {
                            cliente.procesoFinalizacion(true);
                        }
                        catch(Exception ex)
                        {
                            telvatro.utiles.LogExcepcion.guardar("Error en PulsadoDescanso", ex);
                        }
                    }
                }
            }
            ponMensaje("Estado NO DISPONIBLE");
            ponerEstado(ESTADO_OPERADOR.DESCANSANDO);
            eliminarFicheroEstadoCliente();
           	
            // The break is confirmed to the server when this one-second timer fires, and
            // pulsadoLibre stops it if the operator returns first.
            timerConfirmarDescanso.Start();
            reenvioCondicionado=false;
	    idReenvio = null;
        }

        /// <summary>
        /// Leaving a break sends DESCANSO_A_LIBRE; any other state sends CAMBIO_ESTADO "0". A
        /// waiting client that never started is finalised first.
        /// </summary>
        private void pulsadoLibre()
        {
            try
            {
                timerConfirmarDescanso.Stop();
                if (vinculacion)
                {
                    ajustarVisualizacion(lista.Count);
                    if (!noCancelar())
                    {
                        return;//Cancelar la pulsación, todavía quedan clientes
                    }
                    if (estadoActual == ESTADO_OPERADOR.TRABAJANDO)
                    {
                        finalizarConCodigo(COD_ENVIADO.TRABAJO_A_TRABAJO);
                    }
                    interrumpirVinculacion();
                }
                timerEsperaCliente.Stop();
                if (estadoActual == ESTADO_OPERADOR.DESCANSANDO)
                {
                    comm.enviarCambioEstado(COD_ENVIADO.DESCANSO_A_LIBRE, idCliente());
                }
                else
                {
                    comm.enviar(COD_ENVIADO.CAMBIO_ESTADO, "0");
                    if (estadoActual == ESTADO_OPERADOR.ESPERANDO)
                    {
                        try
                        {
                            cliente.procesoFinalizacion(true);
                        }
                        catch (Exception ex)
                        {
                            telvatro.utiles.LogExcepcion.guardar("Error en PulsadoLibre", ex);
                        }
                    }
                }
                ponMensaje("Estado LIBRE");
                ponerEstado(ESTADO_OPERADOR.LIBRE);
            }
            catch (Exception ex)
            {
                //realmente no tendria cabida aqui excepcion alguna
                telvatro.utiles.LogExcepcion.guardar("Excepcion en PulsadoLibre", ex);
            }
        }

        /// <summary>
        /// Esto supone que cerrar+Descanso, Cerrar+Libre todo se produce al cerrar y no sobre la cita actual.
        /// Si confirmas que quieres irte sea Descanso o Libre finaliza la cita actual, "finalizando en todo caso en contra
        /// de los plazos" da lo mismo que le pintes LI,TI, CO o DE la cita ya habrá finalizado.
        /// 
        /// </summary>
        private void interrumpirVinculacion()
        {
            // Drops all pending linked appointments and collapses the grid.
            lista.Clear();
            grid.Rows.Clear();
            ajustarVisualizacion(0);
            vinculacion = false;
        }

        /// <summary>
        /// Returns false when appointments remain and the operator chooses to keep serving them; an
        /// empty list returns true without asking.
        /// </summary>
        private bool noCancelar()
        {
            if (lista.Count > 0)
            {
                DialogResult res = MessageBox.Show("Se trata de una cita vinculada y quedan citas por atender\nPulse SI para continuar " +
                    "atendiéndolas pulsando SIGUIENTE\nPulse NO para dejar el resto de citas como NO PRESENTES EN EL PUESTO",
                    "CITAS PENDIENTES", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (res == DialogResult.Yes || res == DialogResult.Cancel)//si no incluyo Cancel se puede pasar a trabajar e iniciar la cita del cliente en viscurso
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Deleting the file means no resume is offered on the next start.
        /// </summary>
        private void eliminarFicheroEstadoCliente()
        {
            if (File.Exists(ficheroRecuperacion))
            {
                File.Delete(ficheroRecuperacion);
            }
        }


        /// <summary>
        /// T-L -T-D -T-TT ademas del finalizar cita que sea...
        /// </summary>
        /// <param name="codigo"></param>
        private bool finalizarConCodigo(COD_ENVIADO codigo)
        {
	   
		
            // Local finalisation errors are logged but do not stop the server report. A pending
            // resend is sent right after it, and the final script is skipped for
            // TRABAJO_A_TRABAJO. It returns true whenever it completes.
            try
            {
                cliente.procesoFinalizacion(false);
            }
            catch (Exception ex)
            {
                telvatro.utiles.LogExcepcion.guardar("Error en finalizarConCodigo cod:"+codigo.ToString(), ex);
            }
            comm.enviarFinalizacion(codigo, cliente.Id, cliente.getMensajeFinalizacion());
            ponMensaje("Estado actual: " + (codigo == COD_ENVIADO.TRABAJO_A_DESCANSO ? "NO DISPONIBLE" : "LIBRE"));

		    if (ticketParaReenviar != null)
            {
                ejecutarReenvio();
            }
            if (conf.scriptFinal != null && codigo != COD_ENVIADO.TRABAJO_A_TRABAJO) {
                ProgramaExterno.run(conf.scriptFinal, cliente.ticket, cliente.nif, cliente.apellido, cliente.colaActual.cola);
            }

            return true;
        } 
        /// <summary>
        /// Activa el timer en funcion del tiempo medio de esta cola
        /// </summary>
        private void activarRecordarFinalizar()
        {
            
            // A zero average means there are no statistics and no reminder. Otherwise the interval
            // is the average times 1500 milliseconds; for example 10 gives 15000.
            int medio = cliente.colaActual.tiempoMedio;
            if (medio == 0) return;  // sin estadisticas

            timerAvisarFinalizar.Interval = medio * 1500;
            timerAvisarFinalizar.Start();
        }

        /// <summary>
        /// If a second-queue resend is pending and the chosen queue starts with segundaCola,
        /// REENVIO_SEGUNDA_COLA is sent with the ticket. Otherwise REENVIO_COLA sends "queue|id"
        /// with the desk. Either way the reserved slot is forgotten.
        /// </summary>
        private void ejecutarReenvio()
        {


            if (idReenvio != null && segundaCola != null && ticketParaReenviar.StartsWith(segundaCola))
            {
                comm.enviar(COD_ENVIADO.REENVIO_SEGUNDA_COLA, cliente.ticket, idReenvio);
                ticketParaReenviar = null;
            }
            else
            {
                comm.enviar(COD_ENVIADO.REENVIO_COLA, ticketParaReenviar, mesa);
                ticketParaReenviar = null;
                idConTiket = null;
                mesa = "";
            }

		    huecoPedido = "";
        }

        /// <summary>
        /// Overwrites DatosCita.txt with key=value lines about the current appointment; write
        /// errors only show a warning.
        /// </summary>
        private void crearFicheroTXT()
        {
            string ruta = appPath+"\\DatosCita.txt";

            // prevenir errores de acceso
            try {
                using (StreamWriter sw = new StreamWriter(ruta, false, Encoding.Default))
                {
                    DateTime ahora = DateTime.Now;
                    sw.WriteLine("Nombre=" + cliente.apellido);
                    sw.WriteLine("Nif=" + cliente.nif);
                    sw.WriteLine("NifConyuge=" + cliente.nifConyuge);
                    sw.WriteLine("NombreConyuge=" + cliente.apeConyuge);
                    sw.WriteLine("UsuarioUnico=" + conf.operador);
                    sw.WriteLine("NombreOperador=" + conf.nombreOperador); //Que aparezca en las tareas
                    sw.WriteLine("Cola=" + cliente.colaActual.descripcion);
                    sw.WriteLine("LetraCola=" + cliente.colaActual.cola);
                    sw.WriteLine("Tique=" + cliente.ticket);
                    sw.WriteLine("FCita=" + Fecha.formatoFechaCorta(ahora));
                    sw.WriteLine("Hora=" + Fecha.formatoHoraHM(ahora));
                    sw.WriteLine("Mesa=" + conf.numeroMesa);

                    sw.WriteLine("NombreOficina=" + conf.nombreOficina);
                }
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException) {
                MessageBox.Show("No se pudo escribir en "+ruta+"\n¡ No se podrá emitir documentos !");
            }
	    }

        /// <summary>
        /// Copiara el NIF en los portapapeles, al menos intenta.
        /// </summary>
        /// <param name="p"></param>
        private void copiarEnPortapapeles(string p)
        {
            // Clipboard failures are ignored on purpose, since the copy is only a convenience.
            try
            {
                Clipboard.SetText(p);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reserved appointment slot as returned by huecoAceptado; an empty string means none is
        /// held.
        /// </summary>
        private string huecoPedido = "";
        private string appPath = "";
        /// <summary>
        /// Deletes every file in Productos and Notas, so nothing from the previous client is sent
        /// with the next one.
        /// </summary>
        private void limpiarProductos() {
            string[] productos = Directory.GetFiles(appPath+"\\Productos");
            foreach (string f in productos) {
                File.Delete(f);
            }

            string[] notas = Directory.GetFiles(appPath + "\\Notas");
            foreach (string f in notas) {
                File.Delete(f);
            }
        }
        /// <summary>
        /// Los datos del cliente se guardan en un fichero de texto 
        /// </summary>
        internal void crearFicheroEstadoCliente()
        {
            
            // Writes the current client's original message and then each pending linked message,
            // one per line, in the layout procesoRecuperacionCitas reads back.
            StreamWriter sw = new StreamWriter(ficheroRecuperacion, false, Encoding.Default);
            try {
                sw.WriteLine(cliente.msgOriginal);
                if (lista.Count > 0)
                {
                    foreach (string msg in lista)
                    {
                        sw.WriteLine(msg);
                    }
                }
            } finally {
                if (sw!=null) sw.Dispose();
            }
	    


        }

        /// <summary>
        /// Queuing any linked message switches the window into linked mode.
        /// </summary>
        internal void recibirVinculado(string msg)
        {
            lista.Add(msg);
            vinculacion = true;
        }

        /// <summary>
        /// Finalizar and Libre are always set to opposite states.
        /// </summary>
        internal void cambiarFinalizar(bool activar)
        {
            btFinalizar.Enabled = activar;
            btLibre.Enabled = !activar;
        }

        private void grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only the button column (index 2) acts, and the row index selects the linked
            // appointment to start.
            if (e.ColumnIndex == 2)
            {
                pulsadoFinalizar(e.RowIndex);
            }
        }

        internal void mensajeRecibidodelAdministrador(string msg)
        {
            mensajeRecibido(msg, "Administrador");
        }

        internal void mensajeRecibidodelGestor(string msg)
        {
            mensajeRecibido(msg, "Gestor");
        }
        /// <summary>
        /// Messages have the form "id|text", with '#' shown as a line break. The id is acknowledged
        /// unless the origin is "NoRetorno".
        /// </summary>
        private void mensajeRecibido(string msg, string nomOrigen)
        {
            string[] datos = msg.Split('|');
            string idMensaje = datos[0];
            string texto = datos[1];
            traerAlFrente();
            MessageBox.Show(texto.Replace("#", "\n"), "Mensaje del " + nomOrigen, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            if (nomOrigen != "NoRetorno")
                comm.enviar(COD_ENVIADO.MENSAJE_RECIBIDO, idMensaje);
        }
        

        internal void confirmaMensajeRecibido()
        {
            MessageBox.Show("EL MENSAJE HA SIDO RECIBIDO");
        }

        internal void recibirCuentaPendientes(string msg)
        {
            try
            {
                // "CerrarBoton" disables the queue-status button, an empty reply reports no one
                // waiting, and anything else is shown in DlgEstadoColas.
                if (msg == "CerrarBoton")
                {
                    btEstadoColas.Enabled = false;
                    return;
                }
                if (msg == "")
                {
                    MessageBox.Show("No hay Presentes para las colas atendidas por este operador", "PRESENTES EN ESPERA");
                    return;
                }
                DlgEstadoColas dlg = new DlgEstadoColas();
                dlg.cargar(msg);
                dlg.ShowDialog(this);
                dlg.Dispose();
            }
            catch (Exception ex)
            {
                LogExcepcion.guardar("Error al recibir cuenta de pendientes", ex);
            }

        }


        /// <summary>
        /// The first field names a script inside Scripts and the rest are its arguments; for
        /// example "x.bat|a|b" runs x.bat with a and b.
        /// </summary>
        internal void ejecutaScript(string msg)
        {
            string[] datos = msg.Split('|');
            string[] argumentos = new string[datos.Length - 1];
            Array.Copy(datos, 1, argumentos, 0, argumentos.Length);
            ProgramaExterno.run(appPath + "\\Scripts\\" + datos[0], argumentos);
        }


        /// <summary>
        /// Message "id|queue"; stage 1 makes pulsadoInicio show the multiple-appointment warning.
        /// </summary>
        internal void prepararSegundasCitas(string msg)
        {
            string[] datos = msg.Split('|');
            idReenvio = datos[0];
		    segundaCola = datos[1];
		    AvisoSegundaCola = 1;
	
        }

        /// <summary>
        /// A waiting or working client is saved to the recovery file before the restart, and
        /// idReenvio is cleared first. The close is irreversible, so no confirmation is asked.
        /// </summary>
        internal void reiniciarConEstado()
        {
            if (estadoActual == ESTADO_OPERADOR.TRABAJANDO || estadoActual == ESTADO_OPERADOR.ESPERANDO)
            {
                idReenvio = null;
                crearFicheroEstadoCliente();
            }
            parametros.elimina("conservarEstado");
            cierreIrreversible = true;
            salirDelTodo(true);
            Application.Exit();

        }

       
        /// <summary>
        /// While still waiting, each tick re-enables Libre and Descanso, brings the window forward
        /// and beeps; once the state changes, the timer stops itself.
        /// </summary>
        private void timerEsperaCliente_Tick(object sender, EventArgs e)
        {
            if (estadoActual == ESTADO_OPERADOR.ESPERANDO)
            {
                btLibre.Enabled = true;
                btDescanso.Enabled = true;
                traerAlFrente();
                beep();
            }
            else//Ha dejado ya el estado de esperando
            {
                timerEsperaCliente.Stop();
            }
        }

        public void traerAlFrente()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
			Win32Apis.bringToFront(this);

        }

        private void beep()
        {
            System.Media.SystemSounds.Beep.Play();
        }

        private void timerConfirmarDescanso_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so the confirmation is sent only once per start.
            timerConfirmarDescanso.Stop();
            comm.enviar(COD_ENVIADO.CONFIRMAR_DESCANSO);
        }

        private void timerAvisarFinalizar_Tick(object sender, EventArgs e)
        {
            // Shows the finish reminder once; activarRecordarFinalizar re-arms it for the next
            // appointment.
            traerAlFrente();
            MessageBox.Show("Recuerde pulsar FINALIZAR al terminar con la cita en curso");
            timerAvisarFinalizar.Stop();
        }

        #region StayAlive

        /// <summary>
        /// Avisa al servidor de que está activo. Funciona correctamente durante reconexiones
        /// </summary>
        private void arrancarStayAlive()
        {
            // Background keep-alive sender; reconexionRealizada starts a new one after each
            // successful reconnection.
            hiloStayAlive = new System.Threading.Thread(new System.Threading.ThreadStart(enviarEstoyVivo));
            hiloStayAlive.Name = "ALIVE";
            hiloStayAlive.Start();
        }

        private void enviarEstoyVivo()
        {
            // Sends a keep-alive every 10 seconds until the thread is aborted.
            while (true)
            {
                comm.enviarEstoyVivo();
                System.Threading.Thread.Sleep(10000); //10 segundos.=10000 millisegundos.
            }
        }

        private void pararStayAlive()
        {
            if (hiloStayAlive != null)
            {
                hiloStayAlive.Abort();
            }
        }
        #endregion StayAlive

        private void Principal_Shown(object sender, EventArgs e)
        {
            // Connecting on Shown means the window is already visible behind any dialog that
            // connecting or recovery opens.
            inicia();
        }

        internal void arrancarConfirmarDescanso()
        {
            timerConfirmarDescanso.Start();
        }

        /// <summary>
        /// Tratar todos los posibles casos.
        /// </summary>
        /// <param name="conExito"></param>
        internal ESTADO_OPERADOR reconexionRealizada(bool conExito)
        {
            // On success the pre-reconnection state is saved and the desk shows RECONECTANDO. On
            // failure the program exits unless it is in manager-less mode. The saved state is
            // returned in both cases.
            if (conExito)
            {
                arrancarStayAlive();
                if (estadoActual != ESTADO_OPERADOR.RECONECTANDO) 
                {
                    estadoGuardado = estadoActual;
                }
                estadoActual = ESTADO_OPERADOR.RECONECTANDO;
                ponerEstado(ESTADO_OPERADOR.RECONECTANDO);
                ponMensaje("Reconectado al servidor en " + comm.host);
            }
            else
            {
                pararStayAlive();
                if (!modoSinGestor) {
                    MessageBox.Show("Se ha perdido la conexión con el servidor. Se cierra el programa");
                    cierreIrreversible = true;
                    Application.Exit();
                }
            }
            return estadoGuardado;
        }

        private void btEstadoColas_Click(object sender, EventArgs e)
        {
            pedirResumenColas();
        }

        private void pedirResumenColas()
        {
            comm.enviar(COD_ENVIADO.ENVIAR_RESUMEN_COLAS);
        }

        private int fallidosBoton = 0;
        private int AvisoSegundaCola = 0;

        private void btReenvio_Click(object sender, EventArgs e)
        {
        
            // Only asks the server; the authorisation reply arrives in reenviar, which opens the
            // resend dialog.
            comm.enviar(COD_ENVIADO.SOLICITAR_ESTADO_COLAS);
        
        }

	    private void btAutoEnviar_Click(object sender, EventArgs e)
        {
            // Auto-send works only from LIBRE. When the zero queue needs a NIF, the desk is put on
            // break while the identification dialog is open, and cancelling returns it to LIBRE.
            // After confirming, it goes back to free and waits 700 ms before the request, as the
            // existing comment explains.
            if (estadoActual != ESTADO_OPERADOR.LIBRE)
            {
	            MessageBox.Show("El Operador debe estar en Estado LIBRE");
                return;
            }
            if(colaCero==null)
            {
		        MessageBox.Show("No hay definida una cola con categoría estadística CERO");//No deberia estar dispinible el botón
                return;
            }
		    string nombre="XXX";
		    string nif=" ";
		    if(nifColaCero)
            {
			    comm.enviarCambioEstado(COD_ENVIADO.LIBRE_A_DESCANSO, idCliente());//Descanso es Solo es ene estado temporal
			    DlgIdentificacion dlg=new DlgIdentificacion();
			    if(dlg.ShowDialog()==System.Windows.Forms.DialogResult.Cancel)
                {
				    MessageBox.Show("No se solicitará tique sin datos identificativos","OPERACIÓN CANCELADA");
				    pulsadoLibre();
				    return;
			    }
			    comm.enviar(COD_ENVIADO.CAMBIO_ESTADO,"0");
			    //Este tiempo esta puesto para dar tiempo a
			    //Que cuando reconozca el cambio de Estado del Operador para liberar en el servidor también porqué
			    //Iria las cosas irian mal. Imaginate el segundo 3.25 kiosko sol pide colacero 3.26 se procesa el
			    //del operador (que pone en estado descanso) y por lo tanto se libera.
			    System.Threading.Thread.Sleep(700);
			    nif=dlg.nif;
			    nombre=dlg.nombre;
		    }	
            // Resend stays blocked until the auto-sent ticket is finished or a break is taken.
            btReenvio.Enabled = false;
            reenvioCondicionado = true;
		    comm.enviar(COD_ENVIADO.SOLICITO_AUTOENVIO_COLACERO,nif,nombre,colaCero);
        }
	
        internal void reenviar(string msg)
        {
            if (msg == "NO AUTORIZADO")
            {
                MessageBox.Show("No está autorizado al reenvio");
                
               
            }
            else
            {
                reenvio(msg);
            }
        }


        /// <summary>
        /// Each rejected auto-send bumps the counter; the fourth rejection (counter above 3) hides
        /// the button.
        /// </summary>
        internal void prepararBotoncolaCeroADM(string msg)
        {
            
            MessageBox.Show("Solo se puede utilizar en estado LIBRE y SIN CAPACIDADES ACTIVAS\n"+
                        "Contacte con el Administrador");
            fallidosBoton++;
            if (fallidosBoton > 3)
            {
                btAutoEnviar.Visible = false;
                MessageBox.Show("Autoenvio  Desactivado");
            }
        }

        private void testCategorias() {
            FormOperacionRealizada f = new FormOperacionRealizada();
            f.ShowDialog();
        }

        internal void enviarFavoritasEstadisticas(string favoritasAhora) {
            comm.enviar(COD_ENVIADO.ENVIO_FAVORITAS_ESTADISTICAS, favoritasAhora);
        }

        internal void enviarModificacionCategoriaCandidato(string id, string nuevaCategoria) {
            comm.enviar(COD_ENVIADO.ENVIO_MODIFICACION_CAT_REGISTRO, id, nuevaCategoria);
        }

        internal bool comprobarReentrada() {

            try
            {
                // Returns true when blocking is off or on any error. Otherwise it returns false as
                // soon as another "operador" process exists, warning first if that process runs in
                // a different user session.
                if (conf.bloquearCliente == false) return true;
                Process current = Process.GetCurrentProcess();
                int sesion = current.SessionId;
                Process[] procesos = Process.GetProcesses();
                foreach (Process p in procesos)
                {
                    if (p.ProcessName.Equals("operador", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (p.Id != current.Id)
                        {
                            if (p.SessionId != sesion)
                            {
                                 MessageBox.Show("El módulo Operador.exe está ejecutandose en otra sesión de ususario en esta misma máquina (Id ses: " +p.SessionId.ToString() + ")\n¿Ha utilizado 'Cambiar de usuario' en vez de cerrar la sesión anterior?", "ERROR: ejecución simultánea de Operador.exe");
                            }
                            return false;
                        }
                    }
                }
             }
             catch(Exception) {
             }
             return true;
        }

        FormReenvio fReenvio = null;

        public void mostrarOperadoresEnFicha(string listaOPE) {
            // Ignored when no resend dialog is open.
            if (fReenvio != null) {
                fReenvio.mostrarOperadores(listaOPE);
            }
        }

        FormAvisoCitaLarga facl = null;
        private void timerCitaLarga_Tick(object sender, EventArgs e)
        {
            // Only one long-appointment form is open at a time; fichaAvisoCitaLargaCerrada clears
            // the reference when it closes.
            if (facl == null)
            {
                facl = new FormAvisoCitaLarga(this);
                facl.Show(this);
            }
        }

        public void fichaAvisoCitaLargaCerrada(bool conMensaje) {
            facl = null;
            // With conMensaje, the administrator is told the whole minutes elapsed (25.7 minutes
            // are sent as 25), and the reminder is re-armed for six minutes (360000 ms).
            if (conMensaje)
            {
		        TimeSpan diff = DateTime.Now - cliente.horaInicio; 
                string txt = string.Format("-- Cita Demasiado Larga --# La mesa {0} lleva {1} minutos atendiendo una cita", comm.mesa, ((int)diff.TotalMinutes).ToString());
                comm.enviar(COD_ENVIADO.MENSAJE_AL_ADMINISTRADOR, txt);
                timerCitaLarga.Stop();
                // Reseteo el temporizador para no abusar del operador...
                timerCitaLarga.Interval = 60 * 1000 * 6;	//6 minutos
                timerCitaLarga.Start();
            }
        }

        /// <summary>
        /// Shared tooltip for the icon buttons, set up in the constructor.
        /// </summary>
        ToolTip tooltip = new ToolTip();
        private void btGrabarNota_Click(object sender, EventArgs e)
        {
            
            FomNota1 fn = new FomNota1();
            fn.Show();
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container that owns the timers and image lists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Designer layout. The grid row template takes altoFilaGrid so rows match the height used
        /// in ajustarVisualizacion, and the image keys set here are the ones btMiniGestor_Click
        /// swaps.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Principal));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.mensajes = new System.Windows.Forms.TextBox();
            this.imagenes_leds = new System.Windows.Forms.ImageList(this.components);
            this.btConectar = new System.Windows.Forms.Button();
            this.btMensaje = new System.Windows.Forms.Button();
            this.btReenvio = new System.Windows.Forms.Button();
            this.imagenesBotones = new System.Windows.Forms.ImageList(this.components);
            this.timerEsperaCliente = new System.Windows.Forms.Timer(this.components);
            this.timerConfirmarDescanso = new System.Windows.Forms.Timer(this.components);
            this.grid = new System.Windows.Forms.DataGridView();
            this.nif = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nombre = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.boton = new System.Windows.Forms.DataGridViewButtonColumn();
            this.timerAvisarFinalizar = new System.Windows.Forms.Timer(this.components);
            this.timerCitaLarga = new System.Windows.Forms.Timer(this.components);
            this.btGrabarNota = new System.Windows.Forms.Button();
            this.btAutoEnviar = new System.Windows.Forms.Button();
            this.btMiniGestor = new System.Windows.Forms.Button();
            this.btEstadoColas = new System.Windows.Forms.Button();
            this.btDescanso = new System.Windows.Forms.Button();
            this.btFinalizar = new System.Windows.Forms.Button();
            this.btLibre = new System.Windows.Forms.Button();
            this.btIniciar = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // mensajes
            // 
            this.mensajes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(212)))), ((int)(((byte)(180)))));
            this.mensajes.Location = new System.Drawing.Point(6, 4);
            this.mensajes.Multiline = true;
            this.mensajes.Name = "mensajes";
            this.mensajes.ReadOnly = true;
            this.mensajes.Size = new System.Drawing.Size(410, 62);
            this.mensajes.TabIndex = 2;
            // 
            // imagenes_leds
            // 
            this.imagenes_leds.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagenes_leds.ImageStream")));
            this.imagenes_leds.TransparentColor = System.Drawing.Color.White;
            this.imagenes_leds.Images.SetKeyName(0, "led_azul");
            this.imagenes_leds.Images.SetKeyName(1, "led_rojo");
            this.imagenes_leds.Images.SetKeyName(2, "led_verde");
            // 
            // btConectar
            // 
            this.btConectar.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
            this.btConectar.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btConectar.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btConectar.Location = new System.Drawing.Point(309, 71);
            this.btConectar.Name = "btConectar";
            this.btConectar.Size = new System.Drawing.Size(108, 20);
            this.btConectar.TabIndex = 7;
            this.btConectar.TabStop = false;
            this.btConectar.Text = "Conectar";
            this.btConectar.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btConectar.UseVisualStyleBackColor = true;
            this.btConectar.Click += new System.EventHandler(this.btConectar_Click);
            // 
            // btMensaje
            // 
            this.btMensaje.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
            this.btMensaje.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btMensaje.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btMensaje.Location = new System.Drawing.Point(309, 94);
            this.btMensaje.Name = "btMensaje";
            this.btMensaje.Size = new System.Drawing.Size(108, 20);
            this.btMensaje.TabIndex = 8;
            this.btMensaje.TabStop = false;
            this.btMensaje.Text = "Mensaje";
            this.btMensaje.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btMensaje.UseVisualStyleBackColor = true;
            this.btMensaje.Click += new System.EventHandler(this.btMensaje_Click);
            // 
            // btReenvio
            // 
            this.btReenvio.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
            this.btReenvio.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btReenvio.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btReenvio.Location = new System.Drawing.Point(309, 117);
            this.btReenvio.Name = "btReenvio";
            this.btReenvio.Size = new System.Drawing.Size(108, 20);
            this.btReenvio.TabIndex = 9;
            this.btReenvio.TabStop = false;
            this.btReenvio.Text = "Reenvio";
            this.btReenvio.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btReenvio.UseVisualStyleBackColor = true;
            this.btReenvio.Click += new System.EventHandler(this.btReenvio_Click);
            // 
            // imagenesBotones
            // 
            this.imagenesBotones.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagenesBotones.ImageStream")));
            this.imagenesBotones.TransparentColor = System.Drawing.Color.White;
            this.imagenesBotones.Images.SetKeyName(0, "cola");
            this.imagenesBotones.Images.SetKeyName(1, "utilidadesHta");
            this.imagenesBotones.Images.SetKeyName(2, "miniGestorVisible");
            this.imagenesBotones.Images.SetKeyName(3, "autoEnvio");
            this.imagenesBotones.Images.SetKeyName(4, "miniGestorNoVisible");
            this.imagenesBotones.Images.SetKeyName(5, "RichTextBoxExtended.bmp");
            // 
            // timerEsperaCliente
            // 
            this.timerEsperaCliente.Interval = 1000;
            this.timerEsperaCliente.Tick += new System.EventHandler(this.timerEsperaCliente_Tick);
            // 
            // timerConfirmarDescanso
            // 
            this.timerConfirmarDescanso.Interval = 1000;
            this.timerConfirmarDescanso.Tick += new System.EventHandler(this.timerConfirmarDescanso_Tick);
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnHeadersVisible = false;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nif,
            this.nombre,
            this.boton});
            this.grid.Location = new System.Drawing.Point(9, 143);
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.RowHeadersVisible = false;
            this.grid.RowTemplate.Height = altoFilaGrid;
            this.grid.Size = new System.Drawing.Size(501, 75);
            this.grid.TabIndex = 14;
            this.grid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellClick);
            // 
            // nif
            // 
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.nif.DefaultCellStyle = dataGridViewCellStyle1;
            this.nif.Frozen = true;
            this.nif.HeaderText = "nif";
            this.nif.Name = "nif";
            this.nif.ReadOnly = true;
            this.nif.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.nif.Width = 5;
            // 
            // nombre
            // 
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.nombre.DefaultCellStyle = dataGridViewCellStyle2;
            this.nombre.Frozen = true;
            this.nombre.HeaderText = "nombre";
            this.nombre.Name = "nombre";
            this.nombre.ReadOnly = true;
            this.nombre.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // boton
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            this.boton.DefaultCellStyle = dataGridViewCellStyle3;
            this.boton.Frozen = true;
            this.boton.HeaderText = "boton";
            this.boton.Name = "boton";
            this.boton.ReadOnly = true;
            this.boton.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.boton.ToolTipText = "Pulse para comenzar a atender esta cita";
            this.boton.Width = 5;
            // 
            // timerAvisarFinalizar
            // 
            this.timerAvisarFinalizar.Tick += new System.EventHandler(this.timerAvisarFinalizar_Tick);
            // 
            // timerCitaLarga
            // 
            this.timerCitaLarga.Interval = 10000;
            this.timerCitaLarga.Tick += new System.EventHandler(this.timerCitaLarga_Tick);
            // 
            // btGrabarNota
            // 
            this.btGrabarNota.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btGrabarNota.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btGrabarNota.ImageIndex = 5;
            this.btGrabarNota.ImageList = this.imagenesBotones;
            this.btGrabarNota.Location = new System.Drawing.Point(465, 4);
            this.btGrabarNota.Name = "btGrabarNota";
            this.btGrabarNota.Size = new System.Drawing.Size(36, 36);
            this.btGrabarNota.TabIndex = 17;
            this.btGrabarNota.TabStop = false;
            this.btGrabarNota.UseVisualStyleBackColor = true;
            this.btGrabarNota.Click += new System.EventHandler(this.btGrabarNota_Click);
            // 
            // btAutoEnviar
            // 
            this.btAutoEnviar.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btAutoEnviar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btAutoEnviar.ImageKey = "autoEnvio";
            this.btAutoEnviar.ImageList = this.imagenesBotones;
            this.btAutoEnviar.Location = new System.Drawing.Point(423, 55);
            this.btAutoEnviar.Name = "btAutoEnviar";
            this.btAutoEnviar.Size = new System.Drawing.Size(36, 36);
            this.btAutoEnviar.TabIndex = 16;
            this.btAutoEnviar.TabStop = false;
            this.btAutoEnviar.UseVisualStyleBackColor = true;
            this.btAutoEnviar.Visible = false;
            this.btAutoEnviar.Click += new System.EventHandler(this.btAutoEnviar_Click);
            // 
            // btMiniGestor
            // 
            this.btMiniGestor.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btMiniGestor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btMiniGestor.ImageKey = "miniGestorVisible";
            this.btMiniGestor.ImageList = this.imagenesBotones;
            this.btMiniGestor.Location = new System.Drawing.Point(422, 101);
            this.btMiniGestor.Name = "btMiniGestor";
            this.btMiniGestor.Size = new System.Drawing.Size(36, 36);
            this.btMiniGestor.TabIndex = 15;
            this.btMiniGestor.TabStop = false;
            this.btMiniGestor.UseVisualStyleBackColor = true;
            this.btMiniGestor.Visible = false;
            this.btMiniGestor.Click += new System.EventHandler(this.btMiniGestor_Click);
            // 
            // btEstadoColas
            // 
            this.btEstadoColas.Enabled = false;
            this.btEstadoColas.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btEstadoColas.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btEstadoColas.ImageIndex = 0;
            this.btEstadoColas.ImageList = this.imagenesBotones;
            this.btEstadoColas.Location = new System.Drawing.Point(423, 4);
            this.btEstadoColas.Name = "btEstadoColas";
            this.btEstadoColas.Size = new System.Drawing.Size(36, 36);
            this.btEstadoColas.TabIndex = 13;
            this.btEstadoColas.TabStop = false;
            this.btEstadoColas.UseVisualStyleBackColor = true;
            this.btEstadoColas.Click += new System.EventHandler(this.btEstadoColas_Click);
            // 
            // btDescanso
            // 
            this.btDescanso.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
            this.btDescanso.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btDescanso.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btDescanso.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btDescanso.ImageKey = "led_azul";
            this.btDescanso.ImageList = this.imagenes_leds;
            this.btDescanso.Location = new System.Drawing.Point(152, 109);
            this.btDescanso.Name = "btDescanso";
            this.btDescanso.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.btDescanso.Size = new System.Drawing.Size(130, 28);
            this.btDescanso.TabIndex = 6;
            this.btDescanso.TabStop = false;
            this.btDescanso.Text = "   No Disponible";
            this.btDescanso.UseVisualStyleBackColor = true;
            this.btDescanso.Click += new System.EventHandler(this.btDescanso_Click);
            // 
            // btFinalizar
            // 
            this.btFinalizar.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
            this.btFinalizar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btFinalizar.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btFinalizar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btFinalizar.ImageKey = "led_verde";
            this.btFinalizar.ImageList = this.imagenes_leds;
            this.btFinalizar.Location = new System.Drawing.Point(9, 109);
            this.btFinalizar.Name = "btFinalizar";
            this.btFinalizar.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.btFinalizar.Size = new System.Drawing.Size(130, 28);
            this.btFinalizar.TabIndex = 5;
            this.btFinalizar.TabStop = false;
            this.btFinalizar.Text = "Finalizar";
            this.btFinalizar.UseVisualStyleBackColor = true;
            this.btFinalizar.Click += new System.EventHandler(this.btFinalizar_Click);
            // 
            // btLibre
            // 
            this.btLibre.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
            this.btLibre.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btLibre.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btLibre.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btLibre.ImageKey = "led_verde";
            this.btLibre.ImageList = this.imagenes_leds;
            this.btLibre.Location = new System.Drawing.Point(152, 75);
            this.btLibre.Name = "btLibre";
            this.btLibre.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.btLibre.Size = new System.Drawing.Size(130, 28);
            this.btLibre.TabIndex = 4;
            this.btLibre.TabStop = false;
            this.btLibre.Text = "Libre";
            this.btLibre.UseVisualStyleBackColor = true;
            this.btLibre.Click += new System.EventHandler(this.btLibre_Click);
            // 
            // btIniciar
            // 
            this.btIniciar.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
            this.btIniciar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btIniciar.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btIniciar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btIniciar.ImageKey = "led_rojo";
            this.btIniciar.ImageList = this.imagenes_leds;
            this.btIniciar.Location = new System.Drawing.Point(9, 75);
            this.btIniciar.Name = "btIniciar";
            this.btIniciar.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.btIniciar.Size = new System.Drawing.Size(130, 28);
            this.btIniciar.TabIndex = 3;
            this.btIniciar.TabStop = false;
            this.btIniciar.Text = "Iniciar";
            this.btIniciar.UseVisualStyleBackColor = true;
            this.btIniciar.Click += new System.EventHandler(this.btIniciar_Click);
            // 
            // Principal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(212)))), ((int)(((byte)(180)))));
            this.ClientSize = new System.Drawing.Size(512, 222);
            this.Controls.Add(this.btGrabarNota);
            this.Controls.Add(this.btAutoEnviar);
            this.Controls.Add(this.btMiniGestor);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.btEstadoColas);
            this.Controls.Add(this.btReenvio);
            this.Controls.Add(this.btConectar);
            this.Controls.Add(this.btDescanso);
            this.Controls.Add(this.btFinalizar);
            this.Controls.Add(this.btLibre);
            this.Controls.Add(this.btIniciar);
            this.Controls.Add(this.mensajes);
            this.Controls.Add(this.btMensaje);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Principal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "      Operador  TELVATRO.NET  ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Principal_FormClosing);
            this.Shown += new System.EventHandler(this.Principal_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Designer-created controls; the state buttons are enabled only through ponerEstadoBotones
        /// and cambiarFinalizar.
        /// </summary>
        private System.Windows.Forms.TextBox mensajes;
        private System.Windows.Forms.Button btIniciar;
        private System.Windows.Forms.Button btLibre;
        private System.Windows.Forms.Button btFinalizar;
        private System.Windows.Forms.Button btDescanso;
        private System.Windows.Forms.Button btConectar;
        private System.Windows.Forms.Button btMensaje;
        private System.Windows.Forms.Button btReenvio;
        private System.Windows.Forms.Button btEstadoColas;
        private System.Windows.Forms.ImageList imagenesBotones;
        private System.Windows.Forms.Timer timerEsperaCliente;
        private System.Windows.Forms.Timer timerConfirmarDescanso;
        private System.Windows.Forms.DataGridView grid;
        private System.Windows.Forms.Timer timerAvisarFinalizar;
        private System.Windows.Forms.DataGridViewTextBoxColumn nif;
        private System.Windows.Forms.DataGridViewTextBoxColumn nombre;
        private System.Windows.Forms.DataGridViewButtonColumn boton;
        private System.Windows.Forms.Button btMiniGestor;
        private System.Windows.Forms.Button btAutoEnviar;
        private System.Windows.Forms.ImageList imagenes_leds;
        private System.Windows.Forms.Timer timerCitaLarga;
        private System.Windows.Forms.Button btGrabarNota;
    }
}
