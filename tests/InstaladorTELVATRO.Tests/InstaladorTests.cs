/*
 * Checks the installer's forms and embedded resources on a machine where no database instance
 * answers. Each form is built, shown when a button must respond, driven by clicking named buttons
 * through pulsar, and then judged by its public result field or label. The resource test checks
 * the markers the installer replaces or depends on. The last test creates temporary source and
 * destination folders holding empty data and log files, and checks that a move which cannot detach
 * the database leaves both folders as they were.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using InstaladorTELVATRO;
using InstaladorTELVATRO.Properties;
using Xunit;

namespace InstaladorTELVATRO.Tests
{
    // Aqui no hay SQL Server: localhost\Telvatro no contesta, como en una maquina sin la instancia.
    public class InstaladorTests
    {
        private const string Nombre = "TelvatroPrueba";

        /// <summary>
        /// Looks the button up by name among the form's direct controls only; a missing or nested
        /// button gives null and the call throws NullReferenceException.
        /// </summary>
        private static void pulsar(Form f, string boton)
        {
            ((Button)f.Controls[boton]).PerformClick();
        }

        [Fact]
        public void Form1SeConstruyeConLasImagenesDeSusBotones()
        {
            // Las sondas de Windows corren en Shown: se construye sin mostrarlo.
            using (Form1 f = new Form1())
            {
                // Only checks that each button has some image assigned, not which one.
                foreach (string boton in new[] { "bEstado", "bmanual", "bBDTelvatro", "bRed" })
                    Assert.NotNull(((Button)f.Controls[boton]).Image);
            }
        }

        [Fact]
        public void LosRecursosTienenLoQueLeeElInstalador()
        {
            // creartablasTelvatro pone el nombre en lugar de XXXXXX; borrarTelvatro espera
            // <nombre>.mdf y <nombre>_log.LDF, los que SQL Server da a una base sin ficheros indicados.
            Assert.Contains("CREATE DATABASE [XXXXXX]", Resources.telvatroUA10);
            Assert.Contains("USE [XXXXXX]", Resources.telvatroUA10);
            // The setup answer file must name the instance, use SQL authentication and set the
            // browser service to start automatically.
            string ini = Resources.ConfiguracionSQL08;
            Assert.Contains("INSTANCENAME=\"TELVATRO\"", ini);
            Assert.Contains("SECURITYMODE=\"SQL\"", ini);
            // la primera clave que prueba comprobarUsuarioGeneral
            Assert.Contains("SAPWD=\"SA_PASSWORD_PLACEHOLDER_1\"", ini);
            Assert.Contains("BROWSERSVCSTARTUPTYPE=\"Automatic\"", ini);
            Assert.Contains("'ServidorTelvatro'", Resources.PrivilegiosServicioSQL);
            // The manual is stored as bytes; its first four bytes, read as ASCII, must be the PDF
            // header.
            Assert.Equal("%PDF", Encoding.ASCII.GetString(Resources.InstalarManual, 0, 4));
        }

        [Fact]
        public void FPedirPasDevuelveLaClaveSoloAlAceptar()
        {
            FPedirPas p = new FPedirPas();
            // Button.PerformClick does nothing unless the button can be selected, which needs a
            // visible form, so each form is shown before clicking.
            p.Show();
            TextBox caja = (TextBox)p.Controls["tPass"];
            Assert.Equal('*', caja.PasswordChar);
            caja.Text = "clave123";
            pulsar(p, "bAceptar");
            Assert.Equal("clave123", p.nuevaPass1);

            // A new form is used for Cancel so that the value from Accept cannot carry over.
            p = new FPedirPas();
            p.Show();
            p.Controls["tPass"].Text = "clave123";
            pulsar(p, "bCancelar");
            // Cancel leaves nuevaPass1 empty even though text was typed.
            Assert.Equal("", p.nuevaPass1);
        }

        [Fact]
        public void FTablasSinInstanciaNoOfreceNingunaYDevuelveElNombreEscrito()
        {
            FTablas t = new FTablas("clave123");
            // With no instance reachable the list of databases is empty, even before the form is
            // shown.
            Assert.Empty(((ComboBox)t.Controls["cBases"]).Items);
            t.Show();
            t.Controls["cBases"].Text = Nombre;
            pulsar(t, "bAceptar");
            // Accept returns whatever was typed in the combo, even a name that is not in its list.
            Assert.Equal(Nombre, t.nuevabd);

            t = new FTablas("clave123");
            t.Show();
            t.Controls["cBases"].Text = Nombre;
            pulsar(t, "bCancelar");
            Assert.Equal("", t.nuevabd);
        }

        [Fact]
        public void FormRedNoMueveLosFicherosSiNoPuedeSepararLaBase()
        {
            // The source path ends with a separator because the file names below are built by
            // concatenation, and the label must show exactly this string.
            string origen = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            string destino = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(origen);
            Directory.CreateDirectory(destino);
            File.WriteAllText(origen + Nombre + ".mdf", "");
            File.WriteAllText(origen + Nombre + "_log.LDF", "");
            using (FormRed r = new FormRed(origen, "clave123"))
            {
                Assert.Equal(origen, r.Controls["lOrigen"].Text);
                Assert.Empty(((ComboBox)r.Controls["cBases"]).Items);
                r.Show();
                r.Controls["cBases"].Text = Nombre;
                r.Controls["tDestino"].Text = destino;
                pulsar(r, "bMover");
                // Any non-empty message counts as the reported failure; its wording is not
                // checked.
                Assert.NotEqual("", r.Controls["lMensa"].Text);
            }
            // Both files are still in the source folder and the destination stays empty, so
            // nothing is moved when the detach fails.
            Assert.True(File.Exists(origen + Nombre + ".mdf"));
            Assert.True(File.Exists(origen + Nombre + "_log.LDF"));
            Assert.Empty(Directory.GetFiles(destino));
            Directory.Delete(origen, true);
            Directory.Delete(destino, true);
        }
    }
}
