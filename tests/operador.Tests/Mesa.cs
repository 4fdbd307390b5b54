/*
 * Banco de pruebas de los trabajos de operador: arranca Principal en su propio hilo de ventanas,
 * con un ConfiguracionOperador.ini que apunta a un TcpListener de esta maquina, y hace de servidor
 * TELVATRO sobre esa conexion (lee lo que manda la mesa y contesta con lineas "CCCtexto").
 * Las pruebas comparten estado estatico (Configuracion, Principal.yo, ColeccionColas): no corren en
 * paralelo en este ensamblado.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using operador;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace operador.Tests
{
    sealed class Mesa : IDisposable
    {
        const BindingFlags Todo = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        public const string Recuperacion = "recuperacionCitaActual.txt";
        public Principal p;
        readonly TcpListener escucha;
        TcpClient cliente, otro;
        StreamReader lector;
        StreamWriter escritor;
        readonly Thread hilo;

        public Mesa(string ini = "numeroMesa=3\nNavegarIntranet=no", bool recuperar = false)
        {
            escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            typeof(Configuracion).GetField("_yo", Todo).SetValue(null, null);
            File.WriteAllText("ConfiguracionOperador.ini", ini + "\nIpServidor=127.0.0.1\nIpPort=" +
                ((IPEndPoint)escucha.LocalEndpoint).Port + "\npedirUsuario=no\n");
            if (!recuperar) File.Delete(Recuperacion);
            hilo = new Thread(() =>
            {
                p = new Principal(new[] { "/ejecutarSinDescargar", "/u=ope" });
                Application.Run(p);
            });
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.IsBackground = true;
            hilo.Start();
        }

        /// <summary>Espera la conexion de la mesa (tras la ventana, o tras responder a un dialogo previo)</summary>
        public string Aceptar()
        {
            Task<TcpClient> t = escucha.AcceptTcpClientAsync();
            Assert.True(t.Wait(15000), "la mesa no se conecta");
            cliente = t.Result;
            cliente.ReceiveTimeout = 10000;
            lector = new StreamReader(cliente.GetStream(), Encoding.UTF8);
            escritor = new StreamWriter(cliente.GetStream(), new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
            return Recibe(COD_ENVIADO.CONEXION);
        }

        /// <summary>Otra conexion al mismo servidor (el minigestor); devuelve su primera linea</summary>
        public string OtraConexion()
        {
            Task<TcpClient> t = escucha.AcceptTcpClientAsync();
            Assert.True(t.Wait(15000), "no llega la otra conexion");
            otro = t.Result;
            otro.ReceiveTimeout = 10000;
            return new StreamReader(otro.GetStream()).ReadLine();
        }

        /// <summary>Conexion completa: CONEXION_ACEPTADA, las colas y las categorias</summary>
        public void Conectar(string modo = "normal", string colaCero = "", params string[] colas)
        {
            Assert.StartsWith("3|OPE|0|", Aceptar());
            Aceptada(modo, colaCero, colas);
        }

        public void Aceptada(string modo = "normal", string colaCero = "", params string[] colas)
        {
            Envia(MSG_RECIBIDO.CONEXION_ACEPTADA, "Ana Ruiz|" + modo + "|1|1|Oficina|2|" + colaCero + "|1");
            foreach (string c in colas.Length > 0 ? colas : new[] { Cola("A", "1", "0", "") })
                Envia(MSG_RECIBIDO.REGISTRO_COLAS, c);
            Envia(MSG_RECIBIDO.REGISTRO_COLAS, "FIN_REGISTROS");
            Envia(MSG_RECIBIDO.CATEGORIA_ESTADISTICA, "1|1|Renta");
            Envia(MSG_RECIBIDO.CATEGORIA_ESTADISTICA, "2|2|Censos");
            Envia(MSG_RECIBIDO.CATEGORIA_ESTADISTICA, "FIN_REGISTROS");
            Espera(() => p.catEstadisticas.completa);
        }

        /// <summary>Registro de cola de 17 campos</summary>
        public static string Cola(string cola, string codigoEstadistico, string citaPrevia, string sala, string nif = "0")
        {
            return "1|" + cola + "|Cola " + cola + "|x|x|1|" + codigoEstadistico + "|" + citaPrevia + "|0|x|600|x|x|" + sala + "|" + nif + "|0|0";
        }

        /// <summary>Desde CONECTADO: Libre, y el servidor manda un visitante que la mesa espera</summary>
        public void Visitante(string cola = "A", string id = "55")
        {
            Pulsa("btLibre");
            Assert.Equal("3|OPE|0", Recibe(COD_ENVIADO.CAMBIO_ESTADO));
            Envia(MSG_RECIBIDO.CLIENTE_ENVIADO, "12345678Z|PEREZ LUIS|1|" + cola + "|" + cola + "-7|" + id + "|_");
            Assert.StartsWith("3|OPE|" + id + "|", Recibe(COD_ENVIADO.LIBRE_A_INICIO));
            Espera(() => p.estadoActual == ESTADO_OPERADOR.ESPERANDO);
        }

        public void Envia(MSG_RECIBIDO codigo, string texto)
        {
            escritor.WriteLine(((int)codigo).ToString("000") + texto);
        }

        /// <summary>Lee hasta el mensaje con ese codigo (salta ESTOY_VIVO y los demas) y devuelve su texto</summary>
        public string Recibe(COD_ENVIADO codigo)
        {
            string linea;
            while ((linea = lector.ReadLine()) != null)
            {
                if (linea.StartsWith(((int)codigo).ToString("000")))
                    return linea.Substring(3);
            }
            throw new Exception("conexion cerrada esperando " + codigo);
        }

        /// <summary>El servidor cierra la conexion de la mesa</summary>
        public void CerrarConexion()
        {
            cliente.Close();
        }

        /// <summary>true si la mesa cierra la conexion</summary>
        public bool Cerrada()
        {
            try { while (lector.ReadLine() != null) { } return true; }
            catch (IOException) { return false; }
        }

        /// <summary>Ejecuta en el hilo de ventanas (antes de existir Principal, en el dialogo abierto)</summary>
        public T EnUI<T>(Func<T> f)
        {
            Control c = p ?? Application.OpenForms.Cast<Form>().FirstOrDefault();
            return c == null ? f() : (T)c.Invoke(f);
        }

        public void Espera(Func<bool> condicion)
        {
            for (int i = 0; i < 200 && !EnUI(condicion); i++) Thread.Sleep(50);
            Assert.True(EnUI(condicion));
        }

        public object Campo(string nombre, object de = null)
        {
            de = de ?? p;
            return de.GetType().GetField(nombre, Todo).GetValue(de);
        }

        public object Llama(string metodo, params object[] args)
        {
            return EnUI(() => p.GetType().GetMethod(metodo, Todo).Invoke(p, args));
        }

        /// <summary>Pulsa un boton de la ventana principal, sin esperar (puede abrir un dialogo)</summary>
        public void Pulsa(string boton)
        {
            Button b = (Button)Campo(boton);
            Espera(() => b.Enabled);
            p.BeginInvoke(new Action(b.PerformClick));
        }

        /// <summary>Espera una ventana abierta distinta de la principal</summary>
        public Form Dialogo(Func<Form, bool> cual = null)
        {
            for (int i = 0; i < 200; i++)
            {
                Form f = EnUI(() => Application.OpenForms.Cast<Form>().LastOrDefault(x => x != p && x.Visible && (cual == null || cual(x))));
                if (f != null) return f;
                Thread.Sleep(50);
            }
            throw new Exception("no aparece el dialogo");
        }

        /// <summary>Pulsa en un dialogo el boton con ese texto (o nombre)</summary>
        public void Responde(Form f, string texto)
        {
            Button b = (Button)f.Invoke(new Func<Button>(() => Controles(f).OfType<Button>().FirstOrDefault(x => x.Text.Trim() == texto || x.Name == texto)));
            Assert.True(b != null, f.GetType().Name + ": " + string.Join(",", Controles(f).Select(x => x.Text)));
            f.BeginInvoke(new Action(b.PerformClick));
            for (int i = 0; i < 100 && !f.IsDisposed && f.Visible; i++) Thread.Sleep(50);
        }

        public static System.Collections.Generic.IEnumerable<Control> Controles(Control c)
        {
            foreach (Control h in c.Controls)
            {
                yield return h;
                foreach (Control n in Controles(h)) yield return n;
            }
        }

        public void Dispose()
        {
            try
            {
                EnUI(() =>
                {
                    Llama("pararStayAlive");
                    ((IDisposable)Campo("timerConexion"))?.Dispose();
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x != p).ToList()) f.Dispose();
                    p.GetType().GetField("ordenDeCierre", Todo).SetValue(p, true);
                    p.comm.desconectar();
                    p.Close();
                    return 0;
                });
            }
            catch (Exception) { }
            hilo.Join(5000);
            cliente?.Close();
            otro?.Close();
            escucha.Stop();
        }
    }
}
