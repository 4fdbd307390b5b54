using System;
using System.Text;
using telvatro.sockets;
using System.IO;
using telvatro.utiles;
using operador.utiles;
using System.Threading;
using System.Windows.Forms;

namespace telvatro
{
    /// <summary>
    /// Carga un módulo por FTP, verificando los crc
    /// y lo pone en marcha
    /// </summary>
    public class Cargador : System.Windows.Forms.Form
    {
        //mensajes y códigos del protocolo
        //del cliente al servidor
        private const int MENSAJE_ENVIAR_ARCHIVO = 883;
        private const int MENSAJE_LISTO_PARA_RECIBIR_ARCHIVO = 884;
        private const int MENSAJE_COMENZAR_ENVIO_ARCHIVO = 885;
        private const int MENSAJE_PEDIR_LISTA_ARCHIVOS = 889;
        //del servidor al cliente
        private const int COD_ENVIO_VERSION = 880;
        private const int COD_ENVIO_ARCHIVO = 882;
        private const int COD_ENVIO_LISTA = 883;
        private const int COD_ERROR_TRANSFERENCIA = 889;


        private System.Windows.Forms.TextBox memo;
        private System.ComponentModel.IContainer components = null;
        private string nombreModulo;
        private string nombreZip;
        private string nombreExe;

        private String nombreTemp = "temporal.tmp";

        private MessageSocket sock;
        private MensajeDelServidor mensajeDelegate;
        private BuferDelServidor buferDelegate;
        private Boolean recibiendoZIP = false;
        private string ficheroFTP = null;
        private string param;

        //configuración de la red
        private ConfiguracionCargador conf;

        private long versionEnviada;
        private DateTime fechaVersionEnviada;
        long epoch;

        bool esperandoParaSalir = false;

        private ReceptorFichero receptor;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Cargador));
            this.memo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // memo
            // 
            this.memo.BackColor = System.Drawing.SystemColors.Window;
            this.memo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.memo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memo.Location = new System.Drawing.Point(0, 0);
            this.memo.Multiline = true;
            this.memo.Name = "memo";
            this.memo.ReadOnly = true;
            this.memo.Size = new System.Drawing.Size(294, 276);
            this.memo.TabIndex = 0;
            this.memo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.memo_KeyPress);
            // 
            // Cargador
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 276);
            this.Controls.Add(this.memo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Cargador";
            this.Text = "Cargador";
            this.Shown += new System.EventHandler(this.Cargador_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        //crea el formulario como si fuera a ser visible
        public Cargador( ConfiguracionCargador conf, string nombreModulo )
        {
            this.conf = conf;
            this.nombreModulo = nombreModulo;
            nombreZip = nombreModulo + ".zip";
            //caso particular del miniGestor
            if (nombreModulo == "minigestor")
            {
                nombreExe = "minigestor.dll";
            }
            else
            {
                nombreExe = nombreModulo + ".exe";
            }
            InitializeComponent();
            //calcula la epoch de Java
            DateTime d = new DateTime(1970,1,1,0,0,0);
            epoch = d.ToFileTimeUtc() / 10000;
        }

        //este método recibe la llamada del cargador
        //y lanza todo el proceso
        public DialogResult lanzar( String param )
        {
            this.param = param;
            Size =  new System.Drawing.Size(380, 300);
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
     
            return ShowDialog();      
        }

        private void mm( string str)
        {
            memo.AppendText( str + "\r\n" );
        }

        private void conectar()
        {
            sock = new MessageSocket();
            mensajeDelegate = new MensajeDelServidor(mensajeDelServidor);
            buferDelegate = new BuferDelServidor(buferRecibido);

            sock.errorSocket += new ErrorSocketEventHandler(sock_errorSocket);
            sock.mensajeRecibido += new MensajeRecibidoEventHandler(sock_mensajeRecibido);
            sock.datosRecibidos += new DatosRecibidosEventHandler(sock_datosRecibidos);

            if (conf.usandoUDP)
            {
                //busqueda en la red del servidor
                //se manda un mensaje UDP, se espera a que conteste
                SocketUDP s = new SocketUDP(conf.nombreServidor, conf.ipPort);
                string res = s.buscarServidorEnLaRed(2000);
                if (res != "")
                {
                    sock.host = res;
                    sock.puerto = conf.ipPort;
                }

                //localizado el servidor se abre la conexión por TCP
                if (res == "" || !sock.open())
                {
                    mm("No se puede localizar el servidor " + conf.nombreServidor);
                    mm("Se cancela la ejecución");
                    mm("Puede cerrar esta ventana");
                    s.close();
                    return;
                }

                //ya localizado el servidor, el socket UDP no es necesario
                s.close();

            }
            else
            {
                sock.host = conf.ipServidor;
                sock.puerto = conf.ipPort;
                if (!sock.open())
                {
                    //probamos con el servidor de respaldo
                    if( ! conectarSecundario() )
                    {
                        mm("El servidor TELVATRO en " + conf.ipServidor + " no contesta");
                        mm("Se cancela la ejecución");
                        mm("Puede cerrar esta ventana");
                    }
                    return;
                }
            }

            //llegados aquí el socket está abierto
            mm("Conectado al servidor " + conf.ipServidor);
            //este mensaje comienza la descarga del módulo
            enviar(MENSAJE_PEDIR_LISTA_ARCHIVOS, nombreModulo);
        }

        //Un bufer en modo binario llega hasta aquí
        void sock_datosRecibidos(object sender, telvatro.sockets.DatosRecibidosArgs e)
        {
            this.Invoke(buferDelegate, e.bufer);
        }

        /// <summary>
        /// Este es el método de la recepción de un bufer
        /// Hasta que se reciban todos los bytes se estará en modo Binary
        /// grabando el bufer recibido
        /// La comprobación de CRC se hará al terminar
        /// </summary>
        /// <param name="bufer">bufer recibido</param>
        private void buferRecibido( byte[] bufer )
        {
            try
            {
                Boolean quedan = receptor.masBytes(bufer);
                if (!quedan)
                {
                    sock.modoBin = false;
                    mm("Recibido " + ficheroFTP);
                    mm("Bytes: " + receptor.getEscritos());
                    //conmprobamos el checksum
                    if (receptor.isCrcOK())
                    {
                        //ponemos la fecha del fichero recibido igual a la del servidor.
						File.SetLastWriteTime(receptor.fichero,fechaVersionEnviada);
                        mm("CRC OK");
                        if (!recibiendoZIP) {
                           lanzaCliente(true);
                        }
                        else {
                           zipRecibido(true);
                        }
                    }
                    else
                    {
                        mm("CRC  MAL !!");
						mm("CRC Esperado: " + receptor.getCrcEsperado() + "  CRC Recibido: " + receptor.getCrc()+"\n");
                        if (!recibiendoZIP)
                        {
                            mm("IMPOSIBLE CONTINUAR");
                            mm("Cierre esta ventana");
                            volcarLogConsola();
                            esperandoParaSalir = true;
                            File.Delete(receptor.fichero);
                        }
                        else
                        {
                            zipRecibido(false);
                        }
                    }
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Error en la grabacion de los bytes recibidos");
                receptor.Dispose();
                sock.modoBin = false;
            }
        }

        /// <summary>
        /// Este método solo se llama si se ha recibido el zip del cliente
        /// procesar vale true si ha habido éxito en la detección del manifiesto
        /// Busca el manifiesto en el zip, procesa el contenido si existe y luego
        /// pide el nombre del cliente.
        /// </summary>
        private void zipRecibido( Boolean procesar )
        {
            if (procesar) procesarZip();
			recibiendoZIP = false;
			ficheroFTP = nombreExe;
			enviar(MENSAJE_ENVIAR_ARCHIVO, ficheroFTP);
        }

        private void procesarZip()
        {
            //buscamos el manifiesto dentro del zip
            //y si existe descomprimimos en el lugar indicado en el manifiesto
            try
            {
                SieteZipWraper zu = new SieteZipWraper(nombreZip);
                if (!zu.disponible)
                    return;
                ManifiestoZip manif = zu.extraerManifiesto();

                mm("Extrayendo contenido de " + nombreZip);
                mm("    en " + (manif.raizZip == "" ? Environment.CurrentDirectory : manif.raizZip));

                //extrae
                zu.procesar(manif.raizZip);

                //y si hay autoRun se ejecuta
                if (manif.autoRun != "")
                {
                    ejecutarAutoRun(manif.autoRun);
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }

        private void ejecutarAutoRun(string autorun)
        {
            try
            {
                mm("Ejecuto " + autorun);
                string[] prog = autorun.Split(new char[] { ' ' }, 2);
                if (prog.Length == 2)
                {
                    ProgramaExterno.ejecuta(prog[0], prog[1]);
                }
                else
                {
                    ProgramaExterno.ejecuta(autorun, "");
                }
            }
            catch { }
        }

        void sock_errorSocket(object sender, MensajeRecibidoArgs e)
        {

        }

        /// <summary>
        /// Este es el método para procesar los mensajes del servidor
        /// </summary>
        void sock_mensajeRecibido(object sender, MensajeRecibidoArgs e)
        {
            this.Invoke(mensajeDelegate, e.codigo, e.mensaje);
        }

        private void mensajeDelServidor(int codigo, string mensaje)
        {
            switch (codigo)
            {
                case COD_ENVIO_VERSION:
                    //codigo del servidor que dice que no hay nada porque va todo al arrastre
                    //Se cierra el MiniCliente
                    if (!recibiendoZIP && mensaje=="0") {
						DialogResult = System.Windows.Forms.DialogResult.Cancel;
						Close();
                    }
                    else 
                    {
						ficheroFTP = (recibiendoZIP ? nombreZip : nombreExe);
						if (!esMismaVersion(mensaje, ficheroFTP))
						{
							enviar(MENSAJE_LISTO_PARA_RECIBIR_ARCHIVO, ficheroFTP);
						}
						else
                        {
							if (recibiendoZIP)
							{
                                zipRecibido(false);
							}
                            else {
								
								lanzaCliente(false);
							}
                        }
                    }
                    break;

                case COD_ENVIO_ARCHIVO:
                    preparaRecepcionFichero(mensaje, false);
                    //ahora avisamos que comences el envío del archivo
                    enviar(MENSAJE_COMENZAR_ENVIO_ARCHIVO, ficheroFTP);
                    break;

                case COD_ENVIO_LISTA:
                    if (mensaje != "")
                    {
                        pedirZip(mensaje);
                    }
                    else
                    {
                        zipRecibido(false);
                    }
                    break;

                case COD_ERROR_TRANSFERENCIA:
                    mm("Transferencia abortada por el servidor");
                    mm("");
                    mm("* Pulse una tecla para continuar con la ejecución");
                    mm("* de la versión actualmente instalada");
                    esperandoParaSalir = true;
                    break;
            }
        }

        private void pedirZip(string msj)
        {
            //si piden el .zip indicamos que si lo tenemos
            string[] archivos = msj.ToLower().Split('|');
            foreach (string arc in archivos)
            {
                if (arc.Equals(nombreZip, StringComparison.CurrentCultureIgnoreCase))
                {
                    recibiendoZIP = true;
                    enviar(MENSAJE_PEDIR_LISTA_ARCHIVOS, nombreZip);
                }
            }
            //si el zip no está en la lista se pide el ejecutable
            if (!recibiendoZIP) zipRecibido(false);
        }

        private void preparaRecepcionFichero(string mensaje, Boolean p)
        {
            try
            {
                String[] partes = mensaje.Split('|');
                receptor = new ReceptorFichero(partes[0], partes[1]);
                mm("Preparo recepción de " + ficheroFTP);
                if (!recibiendoZIP)
                    receptor.abrir(nombreTemp);
                else
                    receptor.abrir(ficheroFTP);
                sock.modoBin = true;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }

        //envía un mensaje al servidor
        private void enviar(int codigo, string param)
        {
            sock.enviar(param, codigo);
        }

        //comprueba si la versión es distinta
        //devuelve true si son iguales
        //no hace falta convertir a los distintos tipos de date, utilizo Java long
        private Boolean esMismaVersion( string sVersionEnviada, string archivo )
        {
            long l = 0;
            if( !long.TryParse(sVersionEnviada, out versionEnviada) )
            {
                versionEnviada = 0;
            }
            fechaVersionEnviada = JavaTimeToDateTime(versionEnviada);
            try
            {
                l = DateTimeToJavaTime(File.GetLastWriteTime(archivo));
            }catch
            {
                l = 1;
            }
            return versionEnviada == l;
        }

        private long DateTimeToJavaTime( DateTime dt )
        {
            long l = dt.ToFileTimeUtc() / 10000;
            return l - epoch;
        }

        private  DateTime JavaTimeToDateTime(long jt)
        {
            return DateTime.FromFileTime((jt + epoch ) * 10000);
        }

        /// <summary>
        /// Se ha fallado en el servidor principal
        /// probamos a ver si hay un servidor secundario, de respaldo
        /// en la misma dirección ip, pero con otro puerto
        /// (conf.ipServidorSec, conf.ipPortSec)
        /// </summary>
        private bool conectarSecundario()
        {
            sock = new MessageSocket();
            sock.host = conf.ipServidorSec;
            sock.puerto = conf.ipPortSec;
            sock.modoBin = true;
            if(! sock.open())
            {
                
                return false;
            }

            mm("Conectado al servidor " + conf.ipServidorSec);

            //el servidor secundario no da servicios FTP
            //su misión es ser ejecutado y nada más
            sock.close();
            lanzaCliente(false);
            return true;
        }

        /// <summary>
        /// Llegados aquí el módulo esta cargado y nos limitamos a ponerlo en marcha
        /// externo = true si se ha recibido el módulo por FTP
        /// </summary>
		private void lanzaCliente(bool externo)
        {
            mm("Lanzando aplicación");

            //guardamos un fichero
            //con el memo que se ha mostrado al cliente
            volcarLogConsola();

            //pausa para dejar terminar las conexiones
            Thread.Sleep(1000);
            sock.close();

            StreamWriter s;
            //si ha habido transferencia de archivo, se hace un renombrado aquí
            if (externo)
            {
                try
                {
                    //crea el archivo .vbs que hace el renombrado
                    //y relanza de nuevo el cliente
                    s = new StreamWriter("ejecutor.vbs", false, System.Text.Encoding.Default);
                    s.WriteLine("WScript.sleep 1500");
                    s.WriteLine("Set fso = CreateObject(\"Scripting.FileSystemObject\")");
                    s.WriteLine("if fso.FileExists(\"" + nombreTemp +"\") then");
                    s.WriteLine("    if fso.FileExists(\"" + nombreExe + "\") then");
                    s.WriteLine("        fso.DeleteFile \"" + nombreExe + "\"");
                    s.WriteLine("    end if");
                    s.WriteLine("    fso.MoveFile \"" + nombreTemp + "\", \"" + nombreExe + "\"");
                    s.WriteLine("end if");
                    if (nombreExe.EndsWith(".exe"))
                    {
                        s.WriteLine("set shell = wscript.CreateObject(\"wscript.Shell\")");
                        s.WriteLine("shell.Exec \"" + nombreExe + " ejecutarSinDescargar actualizarMiniGestor " + (param ?? "").Replace("\"", "\"\"") + "\"");
                    }
                    s.WriteLine("fso.DeleteFile \"ejecutor.vbs\"");
                    s.Close();
                    ProgramaExterno.ejecucionSilenciosa("CSCRIPT.EXE", "//nologo ejecutor.vbs");
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show(e.Message);
                }
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }

        }

        /// <summary>
        /// Este método no está integrado estáticamente en la clase
        /// llamando a una instancia sino que es llamado por el módulo del cliente 
        /// si detecta que hay nueva release en el servidor
        /// </summary>
        /// <param name="estado">estado actual del cliente, que deberá reproducir al reiniciar
        /// </param>
        /// <param name="nombreCliente">el .exe a lanzar</param>
        /// <param name="param">parámetros a pasarle al lanzarlo</param>
        public static void reiniciaCliente( int estado, string nombreCliente, string param )
        {
            //lanza el cliente visible con el estado (estado) y
            //los parametros del ejecutable
            string cmdC = " /conservarEstado=" + estado + " ";
            try
            {
                StreamWriter s = new StreamWriter("Reiniciar.vbs", false, System.Text.Encoding.Default);
                s.WriteLine("WScript.sleep 3000");
                s.WriteLine("Set fso = CreateObject(\"Scripting.FileSystemObject\")");
                s.WriteLine("set shell = wscript.CreateObject(\"wscript.Shell\")");
                s.WriteLine("shell.Exec \"" + nombreCliente + cmdC + (param ?? "").Replace("\"", "\"\"") + "\"");
                s.WriteLine("fso.DeleteFile \"Reiniciar.vbs\"");
                s.Close();
                ProgramaExterno.ejecucionSilenciosa("CSCRIPT.EXE", "//nologo reiniciar.vbs");
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }

        }

        /// <summary>
        /// vuelca el contenido del memo de mensajes a logConsola.txt
        /// por si conviene examinarlos desde el admon
        /// </summary>
        private void volcarLogConsola()
        {
            using (StreamWriter s = new StreamWriter("logConsola.txt", false, System.Text.Encoding.Default))
            {
                s.Write(memo.Text);
            }
        }

        private void Cargador_Shown(object sender, EventArgs e)
        {
            conectar();
        }

        private void memo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (esperandoParaSalir)
            {
				DialogResult = System.Windows.Forms.DialogResult.Cancel;
				Close();
            }

        }

        private delegate void BuferDelServidor( byte[] bufer );
        private delegate void MensajeDelServidor( int codigo, string msj );
    }

    public class ConfiguracionCargador
    {
        public string ipServidor;
        public string ipServidorSec;
        public int ipPortSec;

        public string nombreServidor = "";
        public bool usandoUDP = false;
        public int ipPort = 5000;

        public ConfiguracionCargador()
        {
        }
    }
}
