/*
 * STAND-IN: sustituye al servidor TELVATRO, el programa que reparte los visitantes de la oficina
 * entre las mesas y las gobierna, y que no se puede tener aqui. Es un sustituto sencillo que deja
 * funcionar a los clientes de mesa: atiende por TCP, en la direccion y el puerto de sus ajustes, a
 * las mesas (operador), a los minigestores y al cargador de modulos con el protocolo de lineas
 * "CCCtexto" de MessageSocket, y contesta "buscaServidor" por UDP en el puerto de su ajuste (sin
 * difundir nada). Guarda el estado en memoria; sus datos salen de los ficheros de texto de su
 * carpeta de datos: operadores.txt, colas.txt (registros de cola), categorias.txt, citas.txt (las
 * citas del dia), huecos.txt (huecos libres de las colas de cita previa) y descargas/ (lo que el
 * cargador puede descargar). Las lineas de la entrada estandar son las ordenes del administrador;
 * sin consola (o cerrada la entrada) sigue atendiendo.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ServidorTelvatro
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            IPAddress direccion = IPAddress.Parse(ajuste("direccion", "127.0.0.1"));
            int puerto = int.Parse(ajuste("puerto", "7500"));
            int puertoUDP = int.Parse(ajuste("puertoUDP", "7500"));
            string carpeta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ajuste("carpetaDatos", "datos"));

            Datos datos = new Datos(carpeta);
            Servidor servidor = new Servidor(datos, ajuste("oficina", ""), ajuste("margenRetraso", "10"), ajuste("margenPenalizacion", "5"));
            servidor.escuchar(direccion, puerto);
            contestarUDP(direccion, puertoUDP, ajuste("nombreServidor", "TELVATRO"));
            Console.WriteLine("Servidor TELVATRO (stand-in) en " + direccion + ":" + puerto + " (UDP " + puertoUDP + "), datos en " + carpeta);

            string linea;
            while ((linea = Console.ReadLine()) != null)
            {
                if (linea.Trim() != "")
                {
                    servidor.orden(linea);
                }
            }
            Thread.Sleep(Timeout.Infinite);
        }

        private static string ajuste(string clave, string defecto)
        {
            return ConfigurationManager.AppSettings[clave] ?? defecto;
        }

        /// <summary>
        /// Contesta "ServidorTelvatro nombre ip" a quien manda "buscaServidor" al puerto UDP
        /// </summary>
        private static void contestarUDP(IPAddress direccion, int puerto, string nombre)
        {
            UdpClient udp = new UdpClient(new IPEndPoint(direccion, puerto));
            Thread hilo = new Thread(() =>
            {
                while (true)
                {
                    IPEndPoint remoto = new IPEndPoint(IPAddress.Any, 0);
                    byte[] recibidos = udp.Receive(ref remoto);
                    if (Encoding.ASCII.GetString(recibidos) == "buscaServidor")
                    {
                        byte[] respuesta = Encoding.ASCII.GetBytes("ServidorTelvatro " + nombre + " " + direccion);
                        udp.Send(respuesta, respuesta.Length, remoto);
                    }
                }
            });
            hilo.IsBackground = true;
            hilo.Start();
        }
    }
}
