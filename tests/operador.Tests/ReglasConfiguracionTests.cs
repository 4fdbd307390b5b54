/*
 * Checks the configuration and command-line helpers. ConfiguracionPrueba exposes
 * ConfiguracionBase's protected typed readers, so tests can load a temp ini file, read values with
 * defaults, change them and save. ReglasDialogos.cerrarDurante runs an action while a Windows
 * Forms timer closes the message boxes it opens, so code that warns with a dialog can run
 * unattended and the count shows that a warning appeared. Parametros is checked on parsing, lookup
 * and rebuilding of arguments. The last test drives the table-number prompt through Mesa and reads
 * back ConfiguracionOperador.ini.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using telvatro;
using telvatro.utiles;
using Xunit;

namespace operador.Tests
{
    // Cierra los MessageBox que abre la acción (LogExcepcion.guardar avisa así) y dice cuántos cerró
    internal static class ReglasDialogos
    {
        /// <summary>
        /// Timer here is System.Windows.Forms.Timer, whose Tick runs on this thread's message loop.
        /// A modal box keeps that loop pumping, so boxes opened by accion are closed while accion
        /// is still waiting on them.
        /// </summary>
        public static int cerrarDurante(Action accion)
        {
            int cerrados = 0;
            Timer t = new Timer();
            t.Interval = 100;
            t.Tick += (s, e) =>
            {
                // The loop runs backwards because Close removes the form from
                // Application.OpenForms while the loop walks it.
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                {
                    Form f = Application.OpenForms[i];
                    // Forms owned by another thread are skipped, since they cannot be closed from
                    // this one.
                    if (!f.InvokeRequired && f.GetType().FullName.Contains("MessageBox"))
                    {
                        f.Close();
                        cerrados++;
                    }
                }
            };
            t.Start();
            try { accion(); }
            finally { t.Stop(); t.Dispose(); }
            return cerrados;
        }
    }

    // Los valores protegidos de ConfiguracionBase, como los lee Configuracion
    internal class ConfiguracionPrueba : ConfiguracionBase
    {
        /// <summary>
        /// Each overload forwards to the protected valor of the same type, so the type of the
        /// default picks the parser.
        /// </summary>
        public string leer(string k, string d) { return valor(k, d); }
        public int leer(string k, int d) { return valor(k, d); }
        public long leer(string k, long d) { return valor(k, d); }
        public float leer(string k, float d) { return valor(k, d); }
        public double leer(string k, double d) { return valor(k, d); }
        public bool leer(string k, bool d) { return valor(k, d); }
        public Color leer(string k, Color d) { return valor(k, d); }
        public void poner(string k, string v) { ponValor(k, v); }
    }

    public class ReglasConfiguracionTests
    {
        /// <summary>
        /// Writes the lines to a new temp file with Encoding.Default and returns its path; callers
        /// delete it.
        /// </summary>
        private static string escribir(params string[] lineas)
        {
            string fichero = Path.GetTempFileName();
            File.WriteAllLines(fichero, lineas, Encoding.Default);
            return fichero;
        }

        [Fact]
        public void GuardarConservaComentariosYOrden()
        {
            // The input covers a comment, spaces around key and value, a blank line, two keys
            // differing only in case ("x" and "X") and a line with no '='.
            string fichero = escribir("# Configuración del puesto", "  numeroMesa = 7 ", "",
                "IpServidor=127.0.0.1", "x=1", "X=2", "sinIgual");
            try
            {
                ConfiguracionPrueba c = new ConfiguracionPrueba();
                Assert.True(c.cargar(fichero));
                // Keys match ignoring case, and both key and value are trimmed: "  numeroMesa = 7
                // " gives "7". A line without '=' has the value "".
                Assert.Equal("7", c.buscar("NUMEROMESA").valor);
                Assert.Equal("", c.buscar("sinIgual").valor);
                // Expected output: "ipservidor" updates the existing line and keeps its
                // "IpServidor" spelling. "X=2" overwrites "x" in the first one's place, and its
                // own line goes. The comment and the blank line stay, sinIgual is written back
                // with '=', the new key is appended at the end, and spaces are dropped.
                c.poner("ipservidor", "localhost");
                c.poner("nueva", "si");
                Assert.True(c.guardar());
                Assert.Equal(new[] { "# Configuración del puesto", "numeroMesa=7", "", "IpServidor=localhost",
                    "x=2", "sinIgual=", "nueva=si" }, File.ReadAllLines(fichero, Encoding.Default));
            }
            finally { File.Delete(fichero); }
        }

        [Fact]
        public void ValoresConTipoYSusDefectos()
        {
            // "real=" + 1.5f and "doble=" + 2.25 are formatted with the current culture, so
            // parsing is expected to accept that culture's decimal separator.
            string fichero = escribir("entero=42", "malo=abc", "largo=9000000000", "real=" + 1.5f,
                "doble=" + 2.25, "activo=SI", "uno=1", "color=255, 128, 0", "colorCorto=255,128");
            try
            {
                ConfiguracionPrueba c = new ConfiguracionPrueba();
                c.cargar(fichero);
                Assert.Equal(42, c.leer("Entero", 5));
                // An unparsable or missing value gives the default: "abc" gives 5 as an int and 75
                // as a float.
                Assert.Equal(5, c.leer("malo", 5));
                Assert.Equal(5, c.leer("falta", 5));
                // 9000000000 exceeds int's range, so it is read through the long overload.
                Assert.Equal(9000000000L, c.leer("largo", 1L));
                Assert.Equal(1.5f, c.leer("real", 75f));
                Assert.Equal(75f, c.leer("malo", 75f));
                Assert.Equal(2.25, c.leer("doble", 1.0));
                Assert.Null(c.leer("falta", (string)null));
                // "SI" counts as true, so the comparison ignores case.
                Assert.True(c.leer("activo", false));
                // solo "si" es verdadero: otro valor presente da falso, no el defecto
                Assert.False(c.leer("uno", true));
                Assert.True(c.leer("falta", true));
                // "255, 128, 0" has three parts and parses despite the spaces; "255,128" has two
                // and falls back to Color.Red.
                Assert.Equal(Color.FromArgb(255, 128, 0), c.leer("color", Color.Red));
                Assert.Equal(Color.Red, c.leer("colorCorto", Color.Red));
            }
            finally { File.Delete(fichero); }
        }

        [Fact]
        public void FicheroAusenteAvisaYGuardarLoCrea()
        {
            // A fresh GUID name makes sure no file exists at that path.
            string fichero = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            ConfiguracionPrueba c = new ConfiguracionPrueba();
            bool cargado = true;
            // A missing file makes cargar return false and show at least one message box, which
            // cerrarDurante closes and counts.
            Assert.True(ReglasDialogos.cerrarDurante(() => cargado = c.cargar(fichero)) > 0);
            Assert.False(cargado);
            try
            {
                c.poner("numeroMesa", "3");
                // The path is kept after the failed load, so guardar creates the file holding only
                // the value set.
                Assert.True(c.guardar());
                Assert.Equal(new[] { "numeroMesa=3" }, File.ReadAllLines(fichero));
            }
            finally { File.Delete(fichero); }

            // sin cargar no hay fichero donde guardar
            bool guardado = true;
            // Any dialog that guardar opens is closed too; only the false result is checked.
            ReglasDialogos.cerrarDurante(() => guardado = new ConfiguracionPrueba().guardar());
            Assert.False(guardado);
        }

        [Fact]
        public void ParametrosDeLaLineaDeOrdenes()
        {
            // Four argument forms: "/U= Pepe" has a '/' prefix and its value is trimmed to "Pepe";
            // "\\conservarEstado=3" has a '\' prefix; "ejecutarSinDescargar" has no prefix and no
            // value; "/usuario" has no '=', so its value is null. Lookups ignore case.
            Parametros p = new Parametros(new[] { "/U= Pepe", "\\conservarEstado=3", "ejecutarSinDescargar", "/usuario" });
            Assert.True(p.contiene("u"));
            Assert.Equal("Pepe", p.valor("U"));
            Assert.Equal("3", p.valor("conservarestado"));
            Assert.True(p.contiene("EjecutarSinDescargar"));
            Assert.Null(p.valor("usuario"));
            // contieneNoNulo is false for a key that is present with a null value.
            Assert.True(p.contieneNoNulo("u"));
            Assert.False(p.contieneNoNulo("usuario"));
            Assert.False(p.contiene("passwordIntranet"));

            // al reiniciar se quita conservarEstado, y ToString2 deja fuera ejecutarSinDescargar
            p.elimina("conservarEstado");
            Assert.False(p.contiene("conservarEstado"));
            // Each argument is rebuilt as first given, "/U= Pepe" with its space, and is followed
            // by one space. ejecutarSinDescargar comes first here, although it was third in the
            // input.
            Assert.Equal("ejecutarSinDescargar /U= Pepe /usuario ", p.ToString());
            Assert.Equal("/U= Pepe /usuario ", p.ToString2());
        }

        [Fact]
        public void MesaCeroSeVuelveAPedirYElIniConservaLosValoresConIgual()
        {
            // "ScriptFinalCita=final.vbs /modo=corto" holds a second '=', so the value must be
            // split at the first one to survive the save checked on the ini below.
            using (Mesa m = new Mesa("numeroMesa=0\nScriptFinalCita=final.vbs /modo=corto\nNavegarIntranet=no"))
            {
                //se acepta el 0 que propone el dialogo: la mesa no vale y se pide otra vez
                m.Responde(m.Dialogo(), "OK");
                Form f = m.Dialogo();
                // Text is set through Invoke because the dialog belongs to the UI thread. "05"
                // comes back as mesa 5, both at the head of the first message and in the ini.
                f.Invoke(new Action(() => Mesa.Controles(f).OfType<TextBox>().First().Text = "05"));
                m.Responde(f, "OK");
                Assert.StartsWith("5|OPE|0|", m.Aceptar());
                string[] ini = File.ReadAllLines("ConfiguracionOperador.ini");
                Assert.Contains("numeroMesa=5", ini);
                Assert.Contains("ScriptFinalCita=final.vbs /modo=corto", ini);
            }
        }
    }
}
