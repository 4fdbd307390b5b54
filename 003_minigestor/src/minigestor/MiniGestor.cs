/*
 * Runs a client that connects to a central gestor, loads the candidate and queue tables from its
 * messages and keeps them current. The constructor registers itself in Global.gestor and loads the
 * configuration. lanzarCliente then builds the tables, opens the FormCandidatos window and
 * connects, in that order, because the message handlers use both the tables and the window.
 * Messages arrive as '|'-separated text: the handshake reply sets the gestor number, margins and
 * clock, then a counted stream of records fills candidatos, and later messages add candidates or
 * change their state. Local changes go back out through comunicaCambioEstado.
 */
using System;
using System.Windows.Forms;
using telvatro.utiles;

using gestor.utiles;
using minigestor.datos;

namespace minigestor
{
    public class MiniGestor
    {
        public string numeroGestor = null;
        public int margenRetraso = 0;
        public int margenPenalizacion = 0;
        public string turno = "";

        public TablaCandidatos candidatos = null;
        public TablaColas colas = null;
        public Comunicaciones comunicaciones;

        public FormCandidatos principal = null;
        /// <summary>
        /// Last state that cambioEstadoMesa reported for the mesa held in conf.mesa.
        /// </summary>
        public int miEstado;
        /// <summary>
        /// Counts the records of the current load against candidatosEsperados;
        /// iniciaCargaCandidatos resets both.
        /// </summary>
        private int candidatosRecibidos = 0;
        private int candidatosEsperados = 0;
        private Configuracion conf = null;

        public MiniGestor()
        {
            Global.gestor = this;
            conf = Configuracion.instanciaUnica;
            comunicaciones = new Comunicaciones(this);
            conf.cargar();
        }

        private void inicia()
        {
            try
            {
                preparaDatos();
                arrancaVentanaPrincipal();
                preparaComunicaciones();
            }
            catch (Exception e)
            { 
                MessageBox.Show("ERROR DESDE DENTRO:" + e.Message);
            }
        }

        private void preparaDatos()
        {
            colas = TablaColas.getTablaColas();
            candidatos = TablaCandidatos.getTablaCandidatos();
        }

        private void preparaComunicaciones()
        {
            // If conectar fails the application exits; otherwise the CONEXION message starts the
            // handshake that conexionAceptada answers.
            if (!comunicaciones.conectar())
            {
                Application.Exit();
            }
            else
            {
                comunicaciones.enviar(COD_ENVIADO.CONEXION,"minGestor", "2");
            }
        }

        internal void conexionAceptada(string msj)
        {
            try
            {
                // Fields read: 0 gestor number, 2 and 3 margins, 4 turno, 6 time, 7 date; fields 1
                // and 5 are never read. A missing field or a non-numeric margin throws and is
                // logged, which leaves the later fields unset.
                string[] datos = msj.Split('|');
                numeroGestor = datos[0];
                // 60000 converts minutes to milliseconds, so 5 becomes 300000.
                margenRetraso = int.Parse(datos[2]) * 60000; // el gestor manda el margen en minutos
                margenPenalizacion = int.Parse(datos[3]) * 60000; // el gestor manda el margen en minutos
                turno = datos[4];
                // Clock-setting failures are swallowed, so the handshake still freezes the UI and
                // requests the candidate table.
                try
                {
                    ejecutarCmd("time", datos[6]);
                }
                catch
                {
                }
                try
                {
                    ejecutarCmd("date", datos[7]);
                }
                catch
                {
                }

                // principal must already exist here, which inicia ensures by opening the window
                // before connecting.
                principal.congelarUI(true);

                comunicaciones.enviar(COD_ENVIADO.ENVIAR_TABLA_CANDIDATOS, "xx");
            }
            catch (Exception e)
            {
                LogExcepcion.guardar("Error en conexionAceptada", e);
            }
        }

        private void arrancaVentanaPrincipal()
        {
            principal = new FormCandidatos(this);
            principal.Show();
        }
        internal void iniciaCargaCandidatos(string msj)
        {
            try
            {
                // A non-numeric count throws before vaciar, so the table keeps its old rows and
                // the error is logged.
                int esperados = int.Parse(msj);
                candidatos.vaciar();
                candidatosRecibidos = 0;
                candidatosEsperados = esperados;
                // With zero records expected, no record will arrive to trigger the finish, so it
                // runs here.
                if (candidatosEsperados == 0)
                {
                    ajustesFinRegistrosCandidatos();
                }
            }
            catch (Exception e)
            {
                LogExcepcion.guardar("Error en iniciaCargaCandidatos", e);
            }
        }

        public void nuevoRegistroCandidatos(string reg)
        {
            candidatosRecibidos++;
            candidatos.nuevoRegistro(reg);
            // Because the test is >=, every record past the expected count calls the finish again.
            // With 3 expected, the third record sets cargada and notifies the window.
            if (candidatosRecibidos >= candidatosEsperados)
            {
                ajustesFinRegistrosCandidatos();
            }
        }

        private void ajustesFinRegistrosCandidatos()
        {
            candidatos.cargada = true;
            if (principal != null)
            {
                principal.terminadaCargaCandidatos();
            }
        }

        internal void nuevoRegistroColas(string sreg)
        {
            try
            {
                // FIN_REGISTROS ends the queue stream, which has no count up front.
                if (sreg != "FIN_REGISTROS")
                {
                    colas.nuevoRegistro(sreg);
                }
                else
                {
                    colas.completa = true;
                }
            }
            catch (Exception e)
            {
                LogExcepcion.guardar("Error en NuevoRegistroColas!", e);
            }
        }

        internal void nuevoCandidato(string msj)
        {
            // Splitting into at most two parts keeps the record's own '|' separators; part 0 is
            // compared with numeroGestor. A message without '|' throws here uncaught.
            string[] separado = msj.Split(new char[] { '|' }, 2);
            RegistroCandidatos r = candidatos.nuevoRegistro(separado[1]);
            if (r == null)
            {
                MessageBox.Show("Error al recibir mensaje con tique: \n"+msj);
                return;
            }
            // Only candidates tagged with this client's gestor number are forwarded to its mesa.
            if (separado[0] == numeroGestor)
            {
                autoEnvio(r);
            }
        }

        private void autoEnvio(RegistroCandidatos r)
        {
            // Mesa "0" is rejected and nothing is sent.
            if (conf.mesa == "0")
            {
                MessageBox.Show("Numero de mesa erroneo");
                return;
            }
            comunicaciones.enviar(COD_ENVIADO.ENVIO_MANUAL_A_MESA, r.Id.ToString(), conf.mesa);
        }

        internal void cambiaEstadoCandidato(string msj)
        {
            candidatos.nuevoRegistro(msj);
        }

        internal void cambioEstadoMesa(string msj)
        {
            // Layout is mesa|estado|record, split into at most three parts so the record keeps its
            // separators. A non-numeric estado is logged and nothing changes.
            string[]parametros = msj.Split(new char[] { '|' }, 3);
            int estado;
            try
            {
                estado = int.Parse(parametros[1]);
                if (parametros[0] == conf.mesa)
                {
                    miEstado = estado;
                }
                // Estado 3 with an attached record also rewrites that candidate through
                // nuevoRegistro.
                if (estado == 3 && parametros.Length>2)
                {
                    cambiaEstadoCandidato(parametros[2]);
                }
            }
            catch (Exception e)
            {
                LogExcepcion.guardar("Error en cambioEstadoMesa", e);
            }
        }

        private void ejecutarCmd(string comando, string valor)
        {
            // Returns without running anything unless valor holds only digits, ':', '/', '.', '-',
            // ',' or spaces; a null valor is treated as empty and passes.
            foreach (char ch in valor ?? "")
            {
                if ((ch < '0' || ch > '9') && ":/.-, ".IndexOf(ch) < 0)
                {
                    return;
                }
            }

            System.Diagnostics.Process p = new System.Diagnostics.Process();

            p.StartInfo.CreateNoWindow = true;

            p.StartInfo.UseShellExecute = false;
            p.StartInfo.FileName = "CMD";
            // Runs, for example, "CMD /C time 10:30:00" with no window; the process is disposed
            // without waiting for it to end.
            p.StartInfo.Arguments = "/C " + comando + " " + valor;
            p.Start();
            p.Dispose();

        }

        public void comunicaCambioEstado(RegistroCandidatos reg)
        {
            // Sends numeroGestor together with the record in its ToString layout.
            comunicaciones.enviar(COD_ENVIADO.ENVIO_MODIFICACION_CANDIDATO,numeroGestor,reg.ToString());
        }

        public void lanzarCliente()
        {
            inicia();
        }

        public void cerrarCliente()
        {
            // Disconnects before closing the window.
            comunicaciones.desconectar();
            principal.cerrar();
        }

        public void cambiarVisibilidad(bool v)
        {
            principal.Visible = v;
        }
    }
}
