using System;
using System.Net;
using System.Net.Sockets;
using System.Text;




namespace telvatro.sockets 
{
	/// <summary>
	/// Clase para buscar los ordenadores que contesten a un mensaje por UDP
	/// </summary>
	/// <remarks>
	/// Busca los pcs que contesten con un mensaje
	/// 
	/// Si el mensaje es: buscaServidor el server responderá :  ServidorTelvatro nombreServidor ip 
	/// </remarks>
	/// 
	public class SocketUDP
	{
		private string nombreServidor;
		private int puerto;
		private System.Net.Sockets.UdpClient udp;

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
				ASCIIEncoding ASCII = new ASCIIEncoding();
				string mensaje = "buscaServidor";
				byte[] enviados = ASCII.GetBytes(mensaje);

				udp.EnableBroadcast = true; //Necesario para el broadcast
                IPEndPoint broadcast = new IPEndPoint(IPAddress.Broadcast, puerto);
                
				//Envía el mensaje en broadcast
				udp.Send(enviados,enviados.Length, broadcast);


                //Espera por contestaciones
                udp.Client.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.ReceiveTimeout,timeOut); // time out


                //hasta la del servidor buscado; las demás se descartan
                while (true)
                {
                    var recibidos = udp.Receive(ref broadcast);
				
					string recibido = ASCII.GetString(recibidos);
					string [] parte =  recibido.Split(' ');
				
					if (parte.Length==3 &&	parte[0]=="ServidorTelvatro"&& nombreServidor == parte[1])					
					{					
						return parte[2]; //IP del que ha contestado
					}
                }
			}
			catch (System.Exception)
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
	public delegate void DatosRecibidosEventHandler(object sender, DatosRecibidosArgs e);
	public delegate void ErrorSocketEventHandler(object sender, MensajeRecibidoArgs e);
	public delegate void MensajeRecibidoEventHandler(object sender, MensajeRecibidoArgs e);
}
