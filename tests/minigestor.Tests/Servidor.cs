using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using minigestor;
using Xunit;

// Las pruebas comparten los singletons del modulo (tablas, configuracion, Global.gestor): en serie
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace minigestor.Tests
{
    /// <summary>
    /// Hace de servidor TELVATRO en el loopback: arranca el MiniGestor como lo hace operador,
    /// lee lo que manda y le escribe lo que mandaria el servidor. El hilo de la prueba es el de la
    /// interfaz: mientras espera, procesa sus mensajes.
    /// </summary>
    class Servidor : IDisposable
    {
        public MiniGestor gestor;
        private TcpListener escucha;
        private TcpClient cliente;
        private string pendiente = "";

        public Servidor()
        {
            escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            // el servidor principal esta en un puerto cerrado: el modulo acaba en el secundario
            TcpListener cerrado = new TcpListener(IPAddress.Loopback, 0);
            cerrado.Start();
            int puertoCerrado = ((IPEndPoint)cerrado.LocalEndpoint).Port;
            cerrado.Stop();
            gestor = crearGestor(puertoCerrado, ((IPEndPoint)escucha.LocalEndpoint).Port);
            gestor.lanzarCliente();
            cliente = escucha.AcceptTcpClient();
        }

        /// <summary>
        /// El MiniGestor lee ConfiguracionOperador.ini de la carpeta actual, como dentro de operador
        /// </summary>
        public static MiniGestor crearGestor(int puerto, int puertoSec)
        {
            string dir = Path.Combine(Path.GetTempPath(), "minigestor.Tests");
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            File.WriteAllLines("ConfiguracionOperador.ini", new[] { "numeroMesa=7", "IpServidor=127.0.0.1",
                "IpPort=" + puerto, "IpServidorSec=127.0.0.1", "IpPortSec=" + puertoSec });
            return new MiniGestor();
        }

        public static string candidato(int id, string nif, string estado, string ticket, string cola, string hora)
        {
            return id + "|" + nif + "|NOMBRE " + id + "|2026-12-18 " + hora + "|" + estado
                + "|2026-12-18 10:00:00|||2026-12-18 10:00:00|M|1|" + ticket + "|" + cola + "|||||G1|NIU|1|";
        }

        public static string cola(int id, string cola, string cerrada, string especial)
        {
            return id + "|" + cola + "|Cola " + cola + "|0|0|1|0|0|" + cerrada + "|0|0|null|0|0|0|" + especial + "|0";
        }

        /// <summary>
        /// Conexion aceptada y carga de candidatos y colas, como la hace el servidor
        /// </summary>
        public void cargar(params string[] candidatos)
        {
            Assert.Equal("401minGestor|2", leer());
            escribir(401, "1|x|10|5|M|x||");
            Assert.Equal("411xx", leer());
            Assert.False(gestor.principal.Enabled);
            escribir(402, candidatos.Length.ToString());
            foreach (string c in candidatos)
            {
                escribir(403, c);
            }
            escribir(404, cola(1, "A", "0", "0"));
            escribir(404, cola(2, "B", "1", "0"));
            escribir(404, cola(4, "C", "0", "0"));
            escribir(404, cola(3, "E1", "0", "1"));
            escribir(404, "FIN_REGISTROS");
            esperar(() => gestor.colas.completa && gestor.principal.Enabled);
        }

        public void escribir(int codigo, string texto)
        {
            byte[] b = Encoding.UTF8.GetBytes(codigo.ToString("000") + texto + "\r\n");
            cliente.GetStream().Write(b, 0, b.Length);
        }

        public string leer()
        {
            esperar(() =>
            {
                int n = cliente.Available;
                if (n > 0)
                {
                    byte[] b = new byte[n];
                    cliente.GetStream().Read(b, 0, n);
                    pendiente += Encoding.UTF8.GetString(b);
                }
                return pendiente.Contains("\n");
            });
            int i = pendiente.IndexOf('\n');
            string linea = pendiente.Substring(0, i).TrimEnd('\r');
            pendiente = pendiente.Substring(i + 1);
            return linea;
        }

        /// <summary>
        /// Procesa los mensajes de la interfaz hasta que se cumple la condicion
        /// </summary>
        public static void esperar(Func<bool> condicion)
        {
            DateTime fin = DateTime.Now.AddSeconds(10);
            while (!condicion())
            {
                Assert.True(DateTime.Now < fin, "tiempo agotado");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Lo que ha llegado del modulo y no se ha leido
        /// </summary>
        public int sinLeer()
        {
            Thread.Sleep(100);
            return cliente.Available + pendiente.Length;
        }

        /// <summary>
        /// Pulsa el boton del proximo MessageBox; devuelve su titulo cuando se ha cerrado
        /// </summary>

        public static Func<string> contestar(string boton)
        {
            string titulo = null;
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 20;
            t.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name != "MessageBoxForm") continue;
                    t.Stop();
                    titulo = f.Text;
                    foreach (Control c in f.Controls)
                    {
                        if (c.Text == boton) { ((Button)c).PerformClick(); return; }
                    }
                    f.Close(); // no tiene ese boton
                    return;
                }
            };
            t.Start();
            return () => titulo;
        }

        public static T control<T>(Form f, string nombre) where T : Control
        {
            return (T)f.Controls.Find(nombre, true)[0];
        }

        /// <summary>
        /// Pulsa y suelta una tecla: cada mensaje va al control que tiene el foco en ese momento
        /// </summary>
        public static void teclear(Form f, Keys tecla)
        {
            foreach (int msg in new[] { 0x100, 0x101 }) // WM_KEYDOWN, WM_KEYUP
            {
                Control c = f.ActiveControl;
                Message m = Message.Create(c.Handle, msg, (IntPtr)tecla, IntPtr.Zero);
                if (!c.PreProcessMessage(ref m))
                {
                    typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { m });
                }
            }
        }

        /// <summary>
        /// El servidor cierra la conexion
        /// </summary>
        public void cerrarConexion()
        {
            cliente.Close();
        }

        public void Dispose()
        {
            if (!gestor.principal.IsDisposed) gestor.cerrarCliente();
            cliente.Close();
            escucha.Stop();
        }
    }
}
