/*
 * Un trabajo de la mesa por prueba, con Principal conectado a un servidor de prueba (Mesa).
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using operador;
using Xunit;

namespace operador.Tests
{
    public class TrabajosTests
    {
        /// <summary>
        /// Looks up a control on the form's own thread through Invoke and returns the first of type
        /// T, or the first with the given Name. First throws if none matches, which fails the test.
        /// </summary>
        static T Control<T>(Form f, string nombre = null) where T : Control
        {
            return (T)f.Invoke(new Func<T>(() => Mesa.Controles(f).OfType<T>().First(c => nombre == null || c.Name == nombre)));
        }

        /// <summary>
        /// Runs a on the form's thread and waits for it, so control changes happen on the thread
        /// WinForms requires.
        /// </summary>
        static void EnDialogo(Form f, Action a)
        {
            f.Invoke(a);
        }

        [Fact]
        public void Arranque_pide_y_guarda_el_numero_de_mesa_y_se_conecta_con_el()
        {
            // With no numeroMesa in the ini, the app asks for it. "03" is typed, comes back as 3
            // at the head of the first message, and is stored as "numeroMesa=3".
            using (Mesa m = new Mesa("NavegarIntranet=no"))
            {
                Form pregunta = m.Dialogo();
                EnDialogo(pregunta, () => Control<TextBox>(pregunta).Text = "03");
                m.Responde(pregunta, "OK");
                Assert.StartsWith("3|OPE|0|", m.Aceptar());
                Assert.Contains("numeroMesa=3", File.ReadAllText("ConfiguracionOperador.ini"));
            }
        }

        [Fact]
        public void Conexion_operador_desconocido_y_luego_aceptada_con_colas_y_categorias()
        {
            using (Mesa m = new Mesa())
            {
                // The server answers the first connection with OPERADOR_NO_IDENTIFICADO. After the
                // warning is dismissed, btConectar must send CONEXION again, starting with
                // "3|OPE|0|" as the first one did.
                m.Aceptar();
                m.Envia(MSG_RECIBIDO.OPERADOR_NO_IDENTIFICADO, "");
                m.Responde(m.Dialogo(), "OK");
                m.Pulsa("btConectar");
                Assert.StartsWith("3|OPE|0|", m.Recibe(COD_ENVIADO.CONEXION));
                // Two queues are registered, and B's fourth value shows up as its salaEspera.
                m.Aceptada("normal", "", Mesa.Cola("A", "1", "0", ""), Mesa.Cola("B", "0", "1", "Sala 2"));
                Assert.Equal("Sala 2", ColeccionColas.unica().get("B").salaEspera);
                Assert.Equal("2", m.p.catEstadisticas.listaFavoritas());
            }
        }

        [Fact]
        public void Servidor_que_cierra_la_conexion_y_la_mesa_reconecta()
        {
            using (Mesa m = new Mesa())
            {
                m.Conectar();
                // After the server drops the connection, the table connects again on its own, so
                // Aceptar gets a new first message starting "3|OPE|".
                m.CerrarConexion();
                Assert.StartsWith("3|OPE|", m.Aceptar());
            }
        }

        [Fact]
        public void Visitante_iniciar_finalizar_con_productos_y_categoria_y_descanso()
        {
            using (Mesa m = new Mesa())
            {
                m.Conectar("normal", "", Mesa.Cola("A", "0", "0", ""));
                m.Visitante();
                // The recovery file exists as soon as a visitor is assigned, before the
                // appointment is started.
                Assert.True(File.Exists(Mesa.Recuperacion));
                m.Pulsa("btIniciar");
                Assert.StartsWith("3|OPE|55|", m.Recibe(COD_ENVIADO.INICIO));
                string carpeta = (string)m.Campo("appPath");
                // Starting writes the visitor's data to DatosCita.txt in appPath, including
                // "Nif=12345678Z".
                Assert.Contains("Nif=12345678Z", File.ReadAllText(Path.Combine(carpeta, "DatosCita.txt")));
                // A product record file. At finish, its name without extension and its lines
                // joined by '#' are sent: "linea1\nlinea2\n" gives "r1|linea1#linea2", with no
                // empty entry for the final newline.
                File.WriteAllText(Path.Combine(carpeta, "Productos", "r1.ope"), "linea1\nlinea2\n");

                m.Pulsa("btFinalizar");
                Assert.Equal("3|OPE|12345678Z|r1|linea1#linea2", m.Recibe(COD_ENVIADO.ENVIO_REG_PRODUCTOS));
                Form categoria = m.Dialogo(f => f is FormOperacionRealizada);
                ListBox lista = Control<ListBox>(categoria);
                EnDialogo(categoria, () => lista.SelectedIndex = 1);
                Assert.Equal("Renta", m.EnUI(() => lista.SelectedItem.ToString()));
                CheckBox favorita = Control<CheckBox>(categoria);
                // Setting Checked from code does not raise Click, so the private chkFavorita_Click
                // handler is called through reflection to send the favourites.
                EnDialogo(categoria, () => { favorita.Checked = true; categoria.GetType().GetMethod("chkFavorita_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(categoria, new object[] { favorita, EventArgs.Empty }); });
                Assert.Equal("3|OPE|1,2", m.Recibe(COD_ENVIADO.ENVIO_FAVORITAS_ESTADISTICAS));
                m.Responde(categoria, "Aceptar");
                // The category choice is sent with 55, the same appointment number that INICIO
                // carried.
                Assert.Equal("3|OPE|55|1", m.Recibe(COD_ENVIADO.ENVIO_MODIFICACION_CAT_REGISTRO));
                // 55 and the ending "|1|A-7|A" match fields six, three, five and four of the
                // record "12345678Z|PEREZ LUIS|1|A|A-7|55|_" that the resume tests write as the
                // recovery file.
                Assert.EndsWith("|1|A-7|A", m.Recibe(COD_ENVIADO.TRABAJO_A_LIBRE));
                // Espera polls until the state is LIBRE and the recovery file has also been
                // removed.
                m.Espera(() => m.p.estadoActual == ESTADO_OPERADOR.LIBRE && !File.Exists(Mesa.Recuperacion));

                m.Pulsa("btDescanso");
                // From LIBRE, btDescanso sends LIBRE_A_DESCANSO. The timer handler is then called
                // directly, so CONFIRMAR_DESCANSO goes out without waiting for the timer.
                Assert.StartsWith("3|OPE| |", m.Recibe(COD_ENVIADO.LIBRE_A_DESCANSO));
                m.Llama("timerConfirmarDescanso_Tick", null, EventArgs.Empty);
                Assert.Equal("3|OPE", m.Recibe(COD_ENVIADO.CONFIRMAR_DESCANSO));
            }
        }

        [Fact]
        public void Citas_vinculadas_con_siguiente()
        {
            using (Mesa m = new Mesa())
            {
                m.Conectar();
                m.Visitante();
                // The sixth field of this linked record, 56, is the number INICIO carries once the
                // operator moves on to it.
                m.Envia(MSG_RECIBIDO.NUEVO_CONTRIBUYENTEVINCULADO, "11111111H|GARCIA ANA|1|A|A-8|56|_");
                // Each linked appointment adds a line to the recovery file, so one visitor plus
                // one linked appointment gives two lines.
                m.Espera(() => File.ReadAllLines(Mesa.Recuperacion).Length == 2);
                m.Pulsa("btIniciar");
                Assert.StartsWith("3|OPE|55|", m.Recibe(COD_ENVIADO.INICIO));
                DataGridView grid = (DataGridView)m.Campo("grid");
                // Column 2 of row 0 shows SIGUIENTE. A click there sends TRABAJO_A_TRABAJO for 55,
                // followed by INICIO for 56.
                Assert.Equal("SIGUIENTE", m.EnUI(() => grid.Rows[0].Cells[2].Value));
                m.Llama("grid_CellClick", grid, new DataGridViewCellEventArgs(2, 0));
                Assert.StartsWith("3|OPE|55|", m.Recibe(COD_ENVIADO.TRABAJO_A_TRABAJO));
                Assert.StartsWith("3|OPE|56|", m.Recibe(COD_ENVIADO.INICIO));
                m.Pulsa("btFinalizar");
                // Finishing the last linked appointment sends TRABAJO_A_TRABAJO and then LIBRE,
                // both for 56.
                Assert.StartsWith("3|OPE|56|", m.Recibe(COD_ENVIADO.TRABAJO_A_TRABAJO));
                Assert.StartsWith("3|OPE|56|", m.Recibe(COD_ENVIADO.LIBRE));
                m.Espera(() => m.p.estadoActual == ESTADO_OPERADOR.LIBRE);
            }
        }

        [Fact]
        public void Citas_vinculadas_pendientes_con_siguiente_y_no_disponible()
        {
            using (Mesa m = new Mesa())
            {
                m.Conectar();
                m.Visitante();
                m.Envia(MSG_RECIBIDO.NUEVO_CONTRIBUYENTEVINCULADO, "11111111H|GARCIA ANA|3|A|A-8|56|_");
                m.Envia(MSG_RECIBIDO.NUEVO_CONTRIBUYENTEVINCULADO, "22222222J|GARCIA EVA|3|A|A-9|57|_");
                // Two linked records plus the visitor give three lines.
                m.Espera(() => File.ReadAllLines(Mesa.Recuperacion).Length == 3);
                m.Pulsa("btIniciar");
                m.Recibe(COD_ENVIADO.INICIO);
                DataGridView grid = (DataGridView)m.Campo("grid");
                m.Llama("grid_CellClick", grid, new DataGridViewCellEventArgs(2, 0));
                Assert.StartsWith("3|OPE|56|", m.Recibe(COD_ENVIADO.INICIO));
                // After moving to 56, only the remaining linked appointment stays in the grid.
                Assert.Equal(1, m.EnUI(() => grid.Rows.Count));

                //SI: sigue atendiendo las pendientes; NO: las deja y pasa a no disponible
                m.Pulsa("btDescanso");
                m.Responde(m.Dialogo(), "Yes");
                Assert.Equal(ESTADO_OPERADOR.TRABAJANDO, m.EnUI(() => m.p.estadoActual));
                // After Yes, the pending appointment is still in the list.
                Assert.True((bool)m.Llama("quedanEnLista"));
                m.Pulsa("btDescanso");
                m.Responde(m.Dialogo(), "No");
                Assert.StartsWith("3|OPE|56|", m.Recibe(COD_ENVIADO.TRABAJO_A_TRABAJO));
                m.Recibe(COD_ENVIADO.LIBRE_A_DESCANSO);
                // After No, the list is emptied and the state becomes DESCANSANDO.
                m.Espera(() => m.p.estadoActual == ESTADO_OPERADOR.DESCANSANDO && !m.p.quedanEnLista());
            }
        }

        [Fact]
        public void Inicio_sin_poder_escribir_los_datos_y_cancelar_el_reenvio_a_la_segunda_cita()
        {
            using (Mesa m = new Mesa())
            {
                m.Conectar();
                m.Visitante();
                m.Envia(MSG_RECIBIDO.MENSAJE_RECIBIDO_MASCITAS, "77|B");
                // MENSAJE_RECIBIDO_MASCITAS "77|B" stores its first field, 77, in idReenvio.
                m.Espera(() => (string)m.Campo("idReenvio") == "77");
                //una carpeta con el nombre del fichero: acceso denegado al escribirlo
                string datos = Path.Combine((string)m.Campo("appPath"), "DatosCita.txt");
                // CreateDirectory fails if a file with that name exists, so the file is deleted
                // first.
                File.Delete(datos);
                Directory.CreateDirectory(datos);
                try
                {
                    m.Pulsa("btIniciar");
                    // The write error is acknowledged with OK, and the appointment still starts
                    // and sends INICIO.
                    m.Responde(m.Dialogo(), "OK");
                    Assert.StartsWith("3|OPE|55|", m.Recibe(COD_ENVIADO.INICIO));
                }
                finally
                {
                    // The directory is removed even on failure, so the file can be written there
                    // again.
                    Directory.Delete(datos);
                }
                // A further dialog follows the start and is dismissed.
                m.Responde(m.Dialogo(), "OK");

                //Cancelar no finaliza la cita y la pregunta vuelve al pulsar de nuevo
                m.Pulsa("btFinalizar");
                m.Responde(m.Dialogo(), "Cancel");
                Assert.Equal(ESTADO_OPERADOR.TRABAJANDO, m.EnUI(() => m.p.estadoActual));
                m.Pulsa("btFinalizar");
                m.Responde(m.Dialogo(), "No");
                // No ends the appointment and sends TRABAJO_A_LIBRE.
                Assert.EndsWith("|1|A-7|A", m.Recibe(COD_ENVIADO.TRABAJO_A_LIBRE));
            }
        }

        [Fact]
        public void Reenvio_a_otra_cola_y_mesa_con_hueco_y_sala_de_espera()
        {
            using (Mesa m = new Mesa())
            {
                m.Conectar("normal", "", Mesa.Cola("A", "1", "0", ""), Mesa.Cola("B", "1", "1", "Sala 2"));
                m.Visitante();
                m.Pulsa("btIniciar");
                m.Recibe(COD_ENVIADO.INICIO);
                m.Pulsa("btReenvio");
                Assert.Equal("3|OPE", m.Recibe(COD_ENVIADO.SOLICITAR_ESTADO_COLAS));
                // The queue list "A,B" fills the combo in that order, so index 1 picks B, which
                // SOLICITO_LISTA_OPERADORES then carries.
                m.Envia(MSG_RECIBIDO.ESTADO_COLAS, "A,B");
                Form reenvio = m.Dialogo(f => f is FormReenvio);
                EnDialogo(reenvio, () => Control<ComboBox>(reenvio).SelectedIndex = 1);
                m.Responde(reenvio, "btOperador");
                Assert.Equal("3|OPE|B", m.Recibe(COD_ENVIADO.SOLICITO_LISTA_OPERADORES));
                // Operators are separated by '#' and each has fields separated by '|'. Selecting
                // the first one picks 4, which closes the REENVIO_COLA message.
                m.Envia(MSG_RECIBIDO.LISTA_OPERADORES, "4|LUIS#5|EVA");
                Form operadores = m.Dialogo(f => f is DlgOperadores);
                EnDialogo(operadores, () => Control<ListView>(operadores).Items[0].Selected = true);
                m.Responde(operadores, "Aceptar");
                m.Responde(reenvio, "Reenviar");
                Assert.Equal("3|OPE|B", m.Recibe(COD_ENVIADO.SOLICITO_HUECO));
                m.Responde(m.Dialogo(), "OK");
                // The whole text of HUECO_CONCEDIDO, "B|10:30", is kept in huecoPedido.
                m.Envia(MSG_RECIBIDO.HUECO_CONCEDIDO, "B|10:30");
                m.Espera(() => (string)m.Campo("huecoPedido") == "B|10:30");
                m.Pulsa("btFinalizar");
                m.Recibe(COD_ENVIADO.TRABAJO_A_LIBRE);
                // The redirection is sent only after TRABAJO_A_LIBRE, as queue B, appointment 55
                // and operator 4.
                Assert.Equal("3|OPE|B|55|4", m.Recibe(COD_ENVIADO.REENVIO_COLA));
            }
        }

        [Fact]
        public void Mensajes_al_gestor_y_del_administrador_con_confirmacion()
        {
            using (Mesa m = new Mesa())
            {
                m.Conectar();
                m.Pulsa("btMensaje");
                Form f = m.Dialogo(x => x is FormMensaje);
                EnDialogo(f, () => { Control<TextBox>(f).Text = "hola\r\nadios"; Control<RadioButton>(f, "rbGestor").Checked = true; });
                m.Responde(f, "Enviar");
                // The line break in "hola\r\nadios" is sent as '#'.
                Assert.Equal("3|OPE|hola#adios", m.Recibe(COD_ENVIADO.MENSAJE_AL_GESTOR));
                m.Envia(MSG_RECIBIDO.MENSAJE_DEL_ADMINISTRADOR, "9|Reunion#a las 10");
                m.Responde(m.Dialogo(), "OK");
                // The administrator's message is acknowledged with its first field, 9.
                Assert.Equal("3|OPE|9", m.Recibe(COD_ENVIADO.MENSAJE_RECIBIDO));
                m.Envia(MSG_RECIBIDO.MENSAJE_RECIBIDO, "");
                m.Responde(m.Dialogo(), "OK");
            }
        }

        [Fact]
        public void Estado_de_colas_muestra_presentes_y_cierra_el_boton()
        {
            using (Mesa m = new Mesa())
            {
                m.Conectar();
                m.Pulsa("btEstadoColas");
                Assert.Equal("3|OPE", m.Recibe(COD_ENVIADO.ENVIAR_RESUMEN_COLAS));
                m.Envia(MSG_RECIBIDO.PENDIENTES, "A: 2#B: 0");
                Form f = m.Dialogo(x => x is DlgEstadoColas);
                // "A: 2#B: 0" is split on '#' into two list items.
                Assert.Equal(2, m.EnUI(() => Control<ListBox>(f).Items.Count));
                m.Responde(f, "Cerrar");
                m.Envia(MSG_RECIBIDO.PENDIENTES, "CerrarBoton");
                // The text "CerrarBoton" in PENDIENTES disables btEstadoColas instead of listing
                // anything.
                m.Espera(() => !((Button)m.Campo("btEstadoColas")).Enabled);
            }
        }

        [Fact]
        public void Cola_cero_identifica_y_pide_el_autoenvio()
        {
            using (Mesa m = new Mesa())
            {
                // Conectar's second argument, "Z", is the queue that ends
                // SOLICITO_AUTOENVIO_COLACERO.
                m.Conectar("colacero", "Z", Mesa.Cola("A", "1", "0", ""), Mesa.Cola("Z", "0", "0", "", "1"));
                m.Pulsa("btLibre");
                m.Recibe(COD_ENVIADO.CAMBIO_ESTADO);
                m.Espera(() => m.p.estadoActual == ESTADO_OPERADOR.LIBRE);
                m.Pulsa("btAutoEnviar");
                m.Recibe(COD_ENVIADO.LIBRE_A_DESCANSO);
                Form f = m.Dialogo(x => x is DlgIdentificacion);
                EnDialogo(f, () => { Control<TextBox>(f, "edNif").Text = "#X1234567"; Control<TextBox>(f, "edNombre").Text = "PEPE"; });
                m.Responde(f, "ACEPTAR");
                // After ACEPTAR, CAMBIO_ESTADO "3|OPE|0" comes before the request, which carries
                // the NIF and name typed in and then queue Z.
                Assert.Equal("3|OPE|0", m.Recibe(COD_ENVIADO.CAMBIO_ESTADO));
                Assert.Equal("3|OPE|#X1234567|PEPE|Z", m.Recibe(COD_ENVIADO.SOLICITO_AUTOENVIO_COLACERO));
            }
        }

        [Fact]
        public void Nota_de_la_cita_y_aviso_de_cita_larga()
        {
            using (Mesa m = new Mesa())
            {
                m.Conectar();
                m.Visitante();
                m.Pulsa("btIniciar");
                m.Recibe(COD_ENVIADO.INICIO);
                m.Pulsa("btGrabarNota");
                Form nota = m.Dialogo(x => x is FomNota1);
                EnDialogo(nota, () => Control<RichTextBox>(nota).Text = "Trae la declaracion");
                m.Responde(nota, "Grabar");
                // Grabar stores the note as Nota.rtf in the Notas folder under appPath.
                Assert.True(File.Exists(Path.Combine((string)m.Campo("appPath"), "Notas", "Nota.rtf")));

                // The private timer handler is called directly so the long-appointment warning
                // appears at once, which is why the message says 0 minutes.
                m.Llama("timerCitaLarga_Tick", null, EventArgs.Empty);
                Form aviso = m.Dialogo(x => x is FormAvisoCitaLarga);
                // The private cerrar(true) is called by reflection to close the warning; the
                // message to the administrator follows this call.
                EnDialogo(aviso, () => aviso.GetType().GetMethod("cerrar", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(aviso, new object[] { true }));
                Assert.StartsWith("3|OPE|-- Cita Demasiado Larga --# La mesa 3 lleva 0 minutos", m.Recibe(COD_ENVIADO.MENSAJE_AL_ADMINISTRADOR));

                m.Pulsa("btFinalizar");
                string enviada = m.Recibe(COD_ENVIADO.ENVIO_NOTA);
                // Finishing sends the note's RTF text after the appointment number.
                Assert.StartsWith("3|OPE|55|{\\rtf", enviada);
                Assert.Contains("Trae la declaracion", enviada);
            }
        }

        [Fact]
        public void Cita_sin_finalizar_se_ofrece_al_arrancar_y_ordenes_del_servidor()
        {
            // Written before Mesa starts, so startup finds an unfinished appointment and asks
            // whether to resume it; Yes sends INICIO for 55.
            File.WriteAllText(Mesa.Recuperacion, "12345678Z|PEREZ LUIS|1|A|A-7|55|_\n");
            using (Mesa m = new Mesa("numeroMesa=3\nNavegarIntranet=si", true))
            {
                m.Conectar();
                m.Responde(m.Dialogo(), "Yes");
                Assert.StartsWith("3|OPE|55|", m.Recibe(COD_ENVIADO.INICIO));
                m.Espera(() => m.p.estadoActual == ESTADO_OPERADOR.TRABAJANDO);

                //el guion lo ejecuta el stand-in de CSCRIPT.EXE, en el PATH como en el README
                string scripts = Path.Combine((string)m.Campo("appPath"), "Scripts");
                string origen = Path.Combine(scripts, "origen.txt"), destino = Path.Combine(scripts, "destino.txt");
                // destino is deleted first, so a file left from an earlier run cannot satisfy the
                // wait.
                File.Delete(destino);
                File.WriteAllText(origen, "x");
                File.WriteAllText(Path.Combine(scripts, "prueba.vbs"), "Set fso = CreateObject(\"Scripting.FileSystemObject\")\r\n" +
                    "if fso.FileExists(\"" + origen + "\") then\r\nfso.MoveFile \"" + origen + "\", \"" + destino + "\"\r\nend if\r\n");
                string path = Environment.GetEnvironmentVariable("PATH");
                // Built from the test's BaseDirectory by swapping the tests/operador.Tests part
                // for stubs/CSCRIPT. It is put first in PATH, so the CSCRIPT.EXE found there runs
                // the script.
                string cscript = AppDomain.CurrentDomain.BaseDirectory.Replace(Path.Combine("tests", "operador.Tests"), Path.Combine("stubs", "CSCRIPT"));
                Environment.SetEnvironmentVariable("PATH", cscript + Path.PathSeparator + path);
                try
                {
                    m.Envia(MSG_RECIBIDO.EJECUTA_SCRIPT, "prueba.vbs|uno|dos");
                    // Waits until the script has moved origen to destino.
                    m.Espera(() => File.Exists(destino) && !File.Exists(origen));
                }
                finally
                {
                    // PATH is shared by the whole process, so it is restored even if the wait
                    // fails.
                    Environment.SetEnvironmentVariable("PATH", path);
                }

                m.Envia(MSG_RECIBIDO.CIERRE_URGENTE, "silencioso");
                Assert.True(m.Cerrada());
                // Closing must also end the hiloStayAlive thread within 5 s.
                Assert.True(((System.Threading.Thread)m.Campo("hiloStayAlive")).Join(5000), "sigue el hilo ALIVE");
            }
        }

        [Fact]
        public void Cita_recuperada_y_finalizada_no_se_reanuda_al_reconectar()
        {
            File.WriteAllText(Mesa.Recuperacion, "12345678Z|PEREZ LUIS|1|A|A-7|55|_\n");
            using (Mesa m = new Mesa("numeroMesa=3\nNavegarIntranet=si", true))
            {
                m.Conectar();
                m.Responde(m.Dialogo(), "Yes");
                m.Recibe(COD_ENVIADO.INICIO);
                m.Pulsa("btDescanso");
                // Taking a break while working sends TRABAJO_A_DESCANSO.
                m.Recibe(COD_ENVIADO.TRABAJO_A_DESCANSO);
                m.Espera(() => m.p.estadoActual == ESTADO_OPERADOR.DESCANSANDO);

                //el servidor se reinicia: la mesa informa de NO DISPONIBLE y el servidor lo confirma
                m.CerrarConexion();
                Assert.StartsWith("3|OPE|5|", m.Aceptar());
                // completa is cleared on the UI thread, so the wait below passes only once this
                // reconnection's category list has ended with FIN_REGISTROS, after the messages
                // sent before it have been handled.
                m.EnUI(() => m.p.catEstadisticas.completa = false);
                m.Envia(MSG_RECIBIDO.CONEXION_ACEPTADA, "Ana Ruiz|normal|5|1|Oficina|2||1");
                m.Envia(MSG_RECIBIDO.REGISTRO_COLAS, Mesa.Cola("A", "1", "0", ""));
                m.Envia(MSG_RECIBIDO.REGISTRO_COLAS, "FIN_REGISTROS");
                m.Envia(MSG_RECIBIDO.CATEGORIA_ESTADISTICA, "FIN_REGISTROS");
                m.Espera(() => m.p.catEstadisticas.completa);
                // The recovered appointment, already left, is not resumed, so the state stays
                // DESCANSANDO.
                Assert.Equal(ESTADO_OPERADOR.DESCANSANDO, m.EnUI(() => m.p.estadoActual));
            }
        }

        [Fact]
        public void Sin_gestor_arranca_el_minigestor_y_lo_oculta()
        {
            using (Mesa m = new Mesa())
            {
                m.Conectar("singestor");
                // With "singestor", a second connection is opened, and its first text starts with
                // "401".
                Assert.StartsWith("401", m.OtraConexion());
                m.Recibe(COD_ENVIADO.CAMBIO_ESTADO);
                Form gestor = m.Dialogo(f => f.GetType().Name == "FormCandidatos");
                // btMiniGestor hides the form while it is visible and shows it again on the next
                // press.
                m.Pulsa("btMiniGestor");
                m.Espera(() => !gestor.Visible);
                m.Pulsa("btMiniGestor");
                m.Espera(() => gestor.Visible);
                // cerrarMiniGestor runs on the UI thread; the trailing return 0 gives the lambda
                // the value-returning form that EnUI is called with.
                m.EnUI(() => { m.p.cerrarMiniGestor(); return 0; });
            }
        }

        [Fact]
        public void Cerrar_la_ventana_confirma_y_pasa_a_no_disponible()
        {
            using (Mesa m = new Mesa())
            {
                m.Conectar();
                m.Pulsa("btLibre");
                m.Recibe(COD_ENVIADO.CAMBIO_ESTADO);
                // BeginInvoke queues Close without waiting, because closing shows a Yes/No
                // confirmation that the test must answer from this thread; Invoke would block on
                // it.
                m.p.BeginInvoke(new Action(m.p.Close));
                m.Responde(m.Dialogo(), "Yes");
                // Confirming sends LIBRE_A_DESCANSO before the window closes.
                m.Recibe(COD_ENVIADO.LIBRE_A_DESCANSO);
                Assert.True(m.Cerrada());
            }
        }
    }
}
