/*
 * Drives the MiniGestor module through a Servidor harness. Each test opens one, loads zero or more
 * candidate records, works the main window's controls and dialogs, and checks both the state in
 * s.gestor and the '|'-separated lines the gestor sends back, read with s.leer. Server-side
 * messages are pushed with s.escribir and a numeric code, and asynchronous effects are awaited
 * with Servidor.esperar before asserting. Where s.sinLeer is checked to be 0 at the end, no
 * further line was sent.
 */
using System.Windows.Forms;
using minigestor.datos;
using Xunit;

namespace minigestor.Tests
{
    // Un trabajo por prueba, con el MiniGestor arrancado como lo arranca operador
    public class TrabajosTests
    {
        [Fact]
        public void ArrancaConectaYCargaCandidatosYColas()
        {
            using (Servidor s = new Servidor())
            {
                // Two candidates in queue A: id 1 with a blank state and no ticket, and id 2 in
                // state "P" with ticket "A-7".
                s.cargar(Servidor.candidato(1, "111111111", " ", "", "A", "10:00:00"),
                    Servidor.candidato(2, "222222222", "P", "A-7", "A", "10:05:00"));
                DataGridView grid = Servidor.control<DataGridView>(s.gestor.principal, "gridCandidatos");
                Assert.Equal(2, grid.Rows.Count);
                // The ticket "A-7" is expected as "A-007" in falsoTicket, with its number padded
                // to three digits.
                Assert.Equal("A-007", s.gestor.candidatos.buscarId(2).falsoTicket);
                Assert.Equal("1", s.gestor.numeroGestor);
                // The margins are in milliseconds: 600000 is ten minutes and 300000 is five.
                Assert.Equal(600000, s.gestor.margenRetraso);
                Assert.Equal(300000, s.gestor.margenPenalizacion);
                // Looking up "e1" finds queue "E1", so buscar is expected to ignore case.
                Assert.Equal("E1", s.gestor.colas.buscar("e1").cola);
            }
        }

        [Fact]
        public void NuevoTiqueYAutoEnvioAEstaMesa()
        {
            using (Servidor s = new Servidor())
            {
                s.cargar();
                Servidor.control<Button>(s.gestor.principal, "btNuevoTique").PerformClick();
                // The new-ticket form opens as a form owned by the main window, so the first owned
                // form is the one under test.
                FormNuevoCandidato f = (FormNuevoCandidato)s.gestor.principal.OwnedForms[0];
                Control colas = Servidor.control<Control>(f, "panelColas");
                Control especiales = Servidor.control<Control>(f, "panelColasEspeciales");
                Assert.Equal("A-Cola A", colas.Controls[0].Text);
                Assert.False(colas.Controls[1].Enabled);
                Assert.Equal("E1-Cola E1", especiales.Controls[0].Text);
                f.clonarTiquet("#12345678", "GARCIA LUIS");
                ((RadioButton)colas.Controls[0]).Checked = true;
                // The answer is queued before the click because the confirmation box opens inside
                // the click handler; the returned function later gives back the title that was
                // seen.
                System.Func<string> titulo = Servidor.contestar("Yes");
                Servidor.control<Button>(f, "btSolicitarTique").PerformClick();
                Assert.Equal("NUEVO TIQUE", titulo());
                // The request is code 4121 followed by NIF and name, and fields 4 and 5 carry the
                // chosen queue "A" and "S".
                string[] enviado = s.leer().Split('|');
                Assert.Equal(new[] { "4121", "#12345678", "GARCIA LUIS" }, new[] { enviado[0], enviado[1], enviado[2] });
                Assert.Equal(new[] { "A", "S" }, new[] { enviado[4], enviado[5] });
                Assert.False(f.Visible);

                // Code 405 with gestor "1" matches numeroGestor, so this gestor replies "4049|7"
                // and stores ticket "A-8" on candidate 9.
                s.escribir(405, "1|" + Servidor.candidato(9, "#12345678", " ", "A-8", "A", "11:00:00"));
                Assert.Equal("4049|7", s.leer());
                Assert.Equal("A-8", s.gestor.candidatos.buscarId(9).numeroTicket);
                // el tique de otro gestor solo se anade
                s.escribir(405, "2|" + Servidor.candidato(10, "333333333", " ", "A-9", "A", "11:00:00"));
                // Once candidate 10 has arrived, sinLeer being 0 shows that a ticket for gestor
                // "2" drew no reply.
                Servidor.esperar(() => s.gestor.candidatos.buscarId(10) != null);
                Assert.Equal(0, s.sinLeer());
            }
        }

        [Fact]
        public void LaLetraEligeLaColaYElTiqueEnviadoLaQuita()
        {
            using (Servidor s = new Servidor())
            {
                s.cargar();
                Button nuevo = Servidor.control<Button>(s.gestor.principal, "btNuevoTique");
                nuevo.PerformClick();
                FormNuevoCandidato f = (FormNuevoCandidato)s.gestor.principal.OwnedForms[0];
                f.clonarTiquet("#12345678", "GARCIA LUIS");
                // del nombre a las colas con Enter; la letra C elige la cola C
                Servidor.control<TextBox>(f, "edNombre").Focus();
                // Enter moves from the name field to the queue buttons, and C checks the third
                // radio button, the one for queue C.
                Servidor.teclear(f, Keys.Return);
                Servidor.teclear(f, Keys.C);
                Assert.True(((RadioButton)Servidor.control<Control>(f, "panelColas").Controls[2]).Checked);
                System.Func<string> titulo = Servidor.contestar("Yes");
                Servidor.control<Button>(f, "btSolicitarTique").PerformClick();
                Assert.Equal("NUEVO TIQUE", titulo());
                Assert.Equal("C", s.leer().Split('|')[4]);
                // el formulario vuelve sin cola elegida
                nuevo.PerformClick();
                f.clonarTiquet("#12345678", "GARCIA LUIS");
                // The reopened form has no queue chosen, so the request is answered with "OK", the
                // box's title is empty and nothing is sent.
                titulo = Servidor.contestar("OK");
                Servidor.control<Button>(f, "btSolicitarTique").PerformClick();
                Assert.Equal("", titulo());
                Assert.Equal(0, s.sinLeer());
            }
        }

        [Fact]
        public void DobleClicRellenaElTiqueConElCandidato()
        {
            using (Servidor s = new Servidor())
            {
                s.cargar(Servidor.candidato(1, "111111111", " ", "", "A", "10:00:00"));
                DataGridView grid = Servidor.control<DataGridView>(s.gestor.principal, "gridCandidatos");
                // OnCellDoubleClick is protected, so it is reached through reflection to simulate
                // a double click on row 0, column 0.
                typeof(DataGridView).GetMethod("OnCellDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, 0) });
                Form f = s.gestor.principal.OwnedForms[0];
                Assert.Equal("111111111", Servidor.control<TextBox>(f, "edNif").Text);
                Assert.Equal("NOMBRE 1", Servidor.control<TextBox>(f, "edNombre").Text);
            }
        }

        [Fact]
        public void CambiosDelServidor()
        {
            using (Servidor s = new Servidor())
            {
                s.cargar(Servidor.candidato(1, "111111111", " ", "", "A", "10:00:00"));
                // Three different messages follow: 406 replaces candidate 1 with state "P", 407
                // "7|2" sets miEstado to 2, and 410 sets turno. The test waits only for the last
                // one, so the earlier assertions rely on the messages being handled in order.
                s.escribir(406, Servidor.candidato(1, "111111111", "P", "A-3", "A", "10:00:00"));
                s.escribir(407, "7|2");
                s.escribir(410, "T");
                Servidor.esperar(() => s.gestor.turno == "T");
                Assert.Equal("P", s.gestor.candidatos.buscarId(1).estado);
                Assert.Equal(2, s.gestor.miEstado);
                // estado 3 de otra mesa: cambia el candidato, no el estado de esta
                s.escribir(407, "8|3|" + Servidor.candidato(1, "111111111", "A", "A-3", "A", "10:00:00"));
                Servidor.esperar(() => s.gestor.candidatos.buscarId(1).estado == "A");
                Assert.Equal(2, s.gestor.miEstado);
                // The 407 update replaces candidate 1 in place, so the table still has a single
                // row.
                Assert.Equal(1, s.gestor.candidatos.tabla.Rows.Count);
            }
        }

        [Fact]
        public void VinculaLasCitasSeleccionadasALaPresente()
        {
            using (Servidor s = new Servidor())
            {
                // Candidates 1 and 2 share a NIF in queue A, and only 2 is present (state "P",
                // ticket "A-7"). Candidate 3 is in queue B.
                s.cargar(Servidor.candidato(1, "111111111", " ", "", "A", "10:00:00"),
                    Servidor.candidato(2, "111111111", "P", "A-7", "A", "10:05:00"),
                    Servidor.candidato(3, "333333333", " ", "", "B", "10:10:00"));
                DataGridView grid = Servidor.control<DataGridView>(s.gestor.principal, "gridCandidatos");
                Button vincular = Servidor.control<Button>(s.gestor.principal, "btVincular");
                grid.Rows[0].Selected = true;
                grid.Rows[1].Selected = true;
                vincular.PerformClick();
                // Linking sends two 4131 lines, the selected appointment first and the present one
                // second. Both carry "A-7" in field 17.
                string[] otra = s.leer().Split('|');
                string[] origen = s.leer().Split('|');
                Assert.Equal(new[] { "4131", "1", "X", "2", " ", "A-7" }, new[] { otra[0], otra[1], otra[5], otra[11], otra[12], otra[17] });
                Assert.Equal(new[] { "4131", "2", "P", "2", "A-7", "A-7" }, new[] { origen[0], origen[1], origen[5], origen[11], origen[12], origen[17] });
                RegistroCandidatos r1 = s.gestor.candidatos.buscarId(1);
                // After linking, candidate 1 is in state "X" and keeps a blank ticket, while
                // holding "A-7" as its linked appointment.
                Assert.Equal(new[] { "X", "A-7", " " }, new[] { r1.estado, r1.citaVinculada, r1.numeroTicket });

                // otra cola: se avisa y no cambia nada
                grid.Rows[2].Selected = true;
                System.Func<string> titulo = Servidor.contestar("OK");
                vincular.PerformClick();
                Assert.Equal("", titulo());
                // ninguna presente: se avisa y no cambia nada
                grid.ClearSelection();
                grid.Rows[2].Selected = true;
                titulo = Servidor.contestar("OK");
                vincular.PerformClick();
                Assert.Equal("", titulo());
                // The refused attempts leave candidate 3's citaMultiple at 1.
                Assert.Equal(1, s.gestor.candidatos.buscarId(3).citaMultiple);
                Assert.Equal(0, s.sinLeer());
            }
        }

        [Fact]
        public void OperadorOcultaYCierraElModulo()
        {
            // There is no using block here because the test closes the module itself with
            // cerrarClient and checks the result before disposing the harness.
            Servidor s = new Servidor();
            s.cargar();
            s.gestor.cambiarVisibilidad(false);
            Assert.False(s.gestor.principal.Visible);
            s.gestor.cambiarVisibilidad(true);
            Assert.True(s.gestor.principal.Visible);
            s.gestor.cerrarCliente();
            Assert.True(s.gestor.principal.IsDisposed);
            // cerrarCliente is expected both to dispose the main window and to leave
            // comunicaciones closed.
            Assert.False(s.gestor.comunicaciones.abierto);
            s.Dispose();
        }

        [Fact]
        public void SeCierraCuandoElServidorCierraLaConexion()
        {
            Servidor s = new Servidor();
            s.cargar();
            // When the server side drops the connection, the gestor disposes its main window on
            // its own, and the test waits for that.
            s.cerrarConexion();
            Servidor.esperar(() => s.gestor.principal.IsDisposed);
            s.Dispose();
        }
    }
}
