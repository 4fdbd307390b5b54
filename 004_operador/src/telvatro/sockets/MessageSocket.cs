using System;
using System.Net.Sockets;
using System.IO;
using System.Text;
using telvatro.sockets;
using telvatro.utiles;

namespace telvatro.sockets
{
    public class MessageSocket
    {
        private static readonly object bloqueo = new Object();

        public Decoder decoder = Encoding.Default.GetDecoder();

        //Campos programa
        internal Socket socket;
        internal NetworkStream networkStream;
        internal StreamWriter streamWriter;
        private IAsyncResult m_result;
        public AsyncCallback m_pfnCallBack;
        private bool _abierto;
        private String _host;
        private int _puerto;
        private StringBuilder sb;  //Buffer de recepcion
        private bool _modoBin = false;  //Modo binario

        //Este es el evento compartido.
        public event MensajeRecibidoEventHandler mensajeRecibido;
        public event ErrorSocketEventHandler errorSocket;
        public event DatosRecibidosEventHandler datosRecibidos;

        //Propiedades		
        public bool modoBin
        {
            get { return _modoBin; }
            set { _modoBin = value; }
        }
        public String host
        {
            set
            {
                bool estabaAbierto = _abierto;

                if(estabaAbierto == true)
                {
					close();
				}
                _host = value;

                if(estabaAbierto == true)
                {
                    open();
                }
            }

            get { return _host;}
        }
        public int puerto
        {
            set
            {
                bool estabaAbierto = _abierto;

                if(estabaAbierto == true)
                {
					close();
				}
                _puerto = value;
                if(estabaAbierto == true)
                {
                    open();
                }
            }

            get{ return _puerto;}
        }

        public MessageSocket()
        {
            sb =new StringBuilder(64000);
        }
        public bool open()
        {
            try
            {
                // Crea el sockect del cliente.
                //Aqui usaremos un TCP.
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream,ProtocolType.Tcp);
                socket.Connect(_host, _puerto);


                networkStream = new NetworkStream(socket);
                streamWriter = new StreamWriter(networkStream);
                _abierto = true;
                esperarDatos();
                return true;
            }
            catch (SocketException ex)
            {
                if (socket != null) socket.Close();
                fireErrorSocket(ex.ErrorCode, ex.Message);
                return false;
            }
            catch(Exception)
            {
                return false;
            }
        }
        private void fireErrorSocket(int code, string p)
        {
            if(errorSocket != null)
            {
                errorSocket(this, new MensajeRecibidoArgs(p, code));
            }
        }

        public bool abierto
        {
            get{ return _abierto;}

        }
        public class SocketPacket
        {
            public System.Net.Sockets.Socket socket;
            public byte[] bufer = new byte[4096];
        }
        private void esperarDatos()
        {
            try
            {
				SocketPacket theSocPkt = new SocketPacket();
                theSocPkt.socket = socket;

                if (m_pfnCallBack == null)
                    m_pfnCallBack = new AsyncCallback(OnDataReceived);
                m_result = socket.BeginReceive(theSocPkt.bufer,
                    0, theSocPkt.bufer.Length,
                    SocketFlags.None,
                    m_pfnCallBack,
                    theSocPkt);
            }
            catch (SocketException se)
            {
                fireErrorSocket(se.ErrorCode, se.Message);
            }
            
        }


        // This the call back function which will be invoked when the socket 
        // detects any client writing of data on the stream 
        public void OnDataReceived(IAsyncResult asyn)
        {
            try
            {
                SocketPacket theSockId = asyn.AsyncState as SocketPacket;
                int iRx = theSockId.socket.EndReceive(asyn);
                if (iRx == 0)  //El servidor ha cerrado la conexión
                {
                    fireErrorSocket(0, "Conexión cerrada por el servidor");
                    return;
                }

                if(_modoBin)  //Pasado del entorno sin byte de comando
                {
                    byte[] chars = new byte[iRx];
                    Array.Copy(theSockId.bufer, chars, iRx);

                    transmiteBufer(chars);
                } else //Modo normal: consigue el string del buffer
                {
					//Ahora el decoder divide correctamente los caracteres, incluso si están a caballo entre dos paquetes
                    char[] chars = new char[iRx + 1];
                    int charLen = decoder.GetChars(theSockId.bufer, 0, iRx, chars, 0);

                    procesaBufer(chars, charLen);
                }
                esperarDatos();

            }
            catch (ObjectDisposedException)
            {
                ;
            }
            catch (SocketException se)
            {
                fireErrorSocket(se.ErrorCode, se.Message);
            }
        }

        private void transmiteBufer(byte[] chars)
        {
            if(datosRecibidos != null)
            {
                datosRecibidos(this, new DatosRecibidosArgs(chars));
            }
        }

        /// <summary>
        /// Mete el texto recibido en el buffer y busca si hay mensajes mandándolos a procesar
        /// </summary>
        /// <param name="bufer">texto</param>
        /// <param name="leidos">número de caracteres útiles</param>
        private void procesaBufer(char[] bufer, int leidos)
        {
			int p0 =sb.Length; //Posición del buffer donde comienza el nuevo mensaje recibido
            //Mete todo en el buffer general
            sb.Append(new string(bufer, 0, leidos));

            //Busca mensajes dentro del buffer
            int ant = 0; //Posición anterior del mensaje dentro de bufer
            
            int elfin;   //posición del fin del mensaje

            for (int k = 0; k < leidos; k++)
            {
                if (bufer [k]== '\n') //Los mensajes los separa el salto de línea
				{
					elfin = p0 +k;  //Busca anterior cr : partiendo de bufer, por lo que debe restarse la diferencia
                    if (elfin > ant && sb[elfin - 1] == '\r')
                    {
                        --elfin;
                    }

                    if (elfin - ant > 0)
                    {
                        nuevoMensaje(sb.ToString(ant, elfin - ant));
                    }
					ant = p0 + k + 1;
				}
			}
			//Borra el buffer hasta el primer mensaje completo
			if(ant > 0)
            {
				sb.Remove(0, ant);
			}
        }

        //Detecta el código de qué tipo de mensaje es antes de pasarlo al usuario
        private void nuevoMensaje(string s)
        {
            int codigo;
            string msj;

            if(s.Length < 3 || !int.TryParse(s.Substring(0,3), out codigo))  //comprueba codigo
            {
                codigo = 999;  //Error en el texto
            }

            if (codigo == 999)  //Si no hay código
            {
                msj = s;
            } else
            {
                msj = s.Substring(3);
            }

            if(mensajeRecibido != null)  //Si hay un evento definido
            {
                mensajeRecibido(this, new MensajeRecibidoArgs(msj, codigo));
            }

        }

        public bool close()
        {
            try
            {
                if (!_abierto)
                {
                    return true; //Ya está cerrado
                }
                _abierto = false;
				socket.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //Envía en formato Telvatro : CCCMMMMM donde C es el código de mensaje y cada M un caracter del mensaje
        public void enviar(string mensaje, int codigo)
        {
            string sendable = string.Format("{0:000}{1}", codigo, mensaje);
            enviar(sendable);
        }

        public void enviar(string mensaje)
        {
            //Instala un bloqueo para evitar que un hilo sobreescriba un mensaje de otro
            lock (bloqueo)
            {
                try
                {
                    if(socket != null && socket.Connected)
                    {
                        streamWriter.WriteLine(mensaje);
                        streamWriter.Flush();
                    }
                }
                catch (Exception ex)
                {
                    LogExcepcion.guardar("Error en enviar", ex);
                }
            }
        }
    }

	public class MensajeRecibidoArgs: EventArgs
	{
		public string mensaje;
		public int codigo;
		
		public MensajeRecibidoArgs(string s, int c)
		{
			mensaje =s;
			codigo =c;
		}
	}

    public class DatosRecibidosArgs: EventArgs
    {
        public byte[] bufer;

        public DatosRecibidosArgs(byte[] buf)
        {
            bufer = buf;
        }
    }
}
