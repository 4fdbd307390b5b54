/*
 * La actualizacion por el Cargador (lanzaCliente) contra un servidor en el loopback que hace la parte
 * del servidor TELVATRO en la transferencia: la lista de archivos, la version, el tamano con su
 * Adler-32 y los bytes. Un CSCRIPT.EXE de prueba en el PATH solo anota que se pidio el guion, asi que
 * ningun programa se reinicia de verdad.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using telvatro;
using Xunit;

namespace operador.Tests
{
    public class ActualizacionCargadorTests : IDisposable
    {
        //la nueva version del programa y su Adler-32 (0x11E60398)
        private static readonly byte[] nuevo = Encoding.ASCII.GetBytes("Wikipedia");
        private const long Adler = 300286872;
        //su fecha, en milisegundos de Java
        private const long Version = 1700000000000;

        private readonly string carpeta = Path.Combine(Path.GetTempPath(), "cargador" + Guid.NewGuid().ToString("N"));
        private readonly string carpetaAnterior = Environment.CurrentDirectory;
        private readonly string pathAnterior = Environment.GetEnvironmentVariable("PATH");
        private readonly List<string> recibidos = new List<string>();

        public ActualizacionCargadorTests()
        {
            Directory.CreateDirectory(carpeta);
            Environment.CurrentDirectory = carpeta;
            File.WriteAllText("operador.exe", "viejo");
            File.WriteAllText("CSCRIPT.EXE", "#!/bin/sh\necho \"$@\" > cscript.txt\n");
            Process.Start("chmod", "+x CSCRIPT.EXE").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", carpeta + Path.PathSeparator + pathAnterior);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = carpetaAnterior;
            Environment.SetEnvironmentVariable("PATH", pathAnterior);
            Directory.Delete(carpeta, true);
        }

        //el servidor: contesta a cada peticion del cargador; los bytes van en dos partes
        //(lista: la de los archivos del modulo; adlerZip: el que anuncia para el zip)
        private TcpListener servidor(long adler, string lista, long adlerZip)
        {
            var escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            new Thread(() =>
            {
                try
                {
                    using (TcpClient cliente = escucha.AcceptTcpClient())
                    {
                        NetworkStream red = cliente.GetStream();
                        var lector = new StreamReader(red);
                        var escritor = new StreamWriter(red) { NewLine = "\r\n", AutoFlush = true };
                        string linea;
                        while ((linea = lector.ReadLine()) != null)
                        {
                            recibidos.Add(linea);
                            switch (linea.Substring(0, 3))
                            {
                                case "889":
                                    escritor.WriteLine(linea.EndsWith(".zip") ? "880" + Version : "883" + lista);
                                    break;
                                case "883": escritor.WriteLine("880" + Version); break;
                                case "884":
                                    escritor.WriteLine("882" + nuevo.Length + "|" + (linea.EndsWith(".zip") ? adlerZip : adler));
                                    break;
                                case "885":
                                    red.Write(nuevo, 0, 4);
                                    Thread.Sleep(200);
                                    red.Write(nuevo, 4, nuevo.Length - 4);
                                    break;
                            }
                        }
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return escucha;
        }

        //lanza el cargador como Principal.ejecutarCargador; cierra su ventana cuando pide una tecla
        private DialogResult actualizar(long adler, string lista = "", long adlerZip = Adler)
        {
            TcpListener escucha = servidor(adler, lista, adlerZip);
            var conf = new ConfiguracionCargador { ipServidor = "127.0.0.1", ipPort = ((IPEndPoint)escucha.LocalEndpoint).Port };
            using (var cargador = new Cargador(conf, "operador"))
            using (var reloj = new System.Windows.Forms.Timer { Interval = 20000 })
            {
                var memo = (TextBox)cargador.Controls["memo"];
                memo.TextChanged += (s, e) =>
                {
                    if (memo.Text.Contains("Cierre esta ventana"))
                        cargador.BeginInvoke(new Action(() => typeof(Control)
                            .GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(memo, new object[] { new KeyPressEventArgs(' ') })));
                };
                reloj.Tick += (s, e) => cargador.Close();
                reloj.Start();
                try { return cargador.lanzar("/u=pepe "); }
                finally { escucha.Stop(); }
            }
        }

        [Fact]
        public void ChecksumBuenoDejaElProgramaListoYPideElGuion()
        {
            Assert.Equal(DialogResult.OK, actualizar(Adler));
            Assert.Equal(new[] { "889operador", "883operador.exe", "884operador.exe", "885operador.exe" }, recibidos);
            Assert.Equal(nuevo, File.ReadAllBytes("temporal.tmp"));
            Assert.Equal(Version, (long)(File.GetLastWriteTimeUtc("temporal.tmp") - new DateTime(1970, 1, 1)).TotalMilliseconds);
            Assert.Equal("viejo", File.ReadAllText("operador.exe"));
            string guion = File.ReadAllText("ejecutor.vbs");
            Assert.Contains("fso.MoveFile \"temporal.tmp\", \"operador.exe\"", guion);
            Assert.Contains("shell.Exec \"operador.exe ejecutarSinDescargar actualizarMiniGestor /u=pepe \"", guion);
            for (int i = 0; i < 50 && !(File.Exists("cscript.txt") && new FileInfo("cscript.txt").Length > 0); i++)
                Thread.Sleep(100);
            Assert.Equal("//nologo ejecutor.vbs", File.ReadAllText("cscript.txt").Trim());

            //el guion pone la descarga en su sitio: la siguiente vez no hay nada que descargar
            File.Delete("operador.exe");
            File.Move("temporal.tmp", "operador.exe");
            recibidos.Clear();
            Assert.Equal(DialogResult.Cancel, actualizar(Adler));
            Assert.Equal(new[] { "889operador", "883operador.exe" }, recibidos);
        }

        [Fact]
        public void ChecksumMaloSeDetieneYConservaElPrograma()
        {
            Assert.Equal(DialogResult.Cancel, actualizar(Adler + 1));
            string log = File.ReadAllText("logConsola.txt");
            Assert.Contains("CRC  MAL !!", log);
            Assert.Contains("IMPOSIBLE CONTINUAR", log);
            Assert.Equal("viejo", File.ReadAllText("operador.exe"));
            Assert.False(File.Exists("temporal.tmp"));
            Assert.False(File.Exists("ejecutor.vbs"));
            Assert.False(File.Exists("cscript.txt"));
        }

        [Fact]
        public void SinElZipEnLaListaOConElZipMaloSeSigueConElPrograma()
        {
            //la lista no trae el zip del modulo
            Assert.Equal(DialogResult.OK, actualizar(Adler, "otro.zip"));
            Assert.Equal(new[] { "889operador", "883operador.exe", "884operador.exe", "885operador.exe" }, recibidos);

            //el zip llega con el checksum mal: no se procesa y se pide el programa
            recibidos.Clear();
            Assert.Equal(DialogResult.OK, actualizar(Adler, "operador.zip", Adler + 1));
            Assert.Equal(new[] { "889operador", "889operador.zip", "884operador.zip", "885operador.zip",
                "883operador.exe", "884operador.exe", "885operador.exe" }, recibidos);
            Assert.Contains("CRC  MAL !!", File.ReadAllText("logConsola.txt"));
            Assert.Equal(nuevo, File.ReadAllBytes("temporal.tmp"));
        }
    }
}
