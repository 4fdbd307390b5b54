/*
 * Checks the rules the mini-manager's data relies on: parsing pipe-separated candidate and queue
 * records, ticket padding, insert-or-update by id, delay classification, identifier checks and
 * groups of linked appointments. Records are built as strings with Servidor.candidato and
 * Servidor.cola. Some tests set static state such as Global.gestor, so tests run one at a time.
 * The last test opens a real loopback connection through Servidor and reads the messages the
 * module sends back.
 */
using System;
using gestor.utiles;
using minigestor.datos;
using telvatro.utiles;
using Xunit;

namespace minigestor.Tests
{
    // Las reglas en que descansan los trabajos
    public class ReglasTests
    {
        private static RegistroCandidatos registro(string s)
        {
            // The row comes from a fresh table but is never added to it, so parsing works on a
            // detached row.
            RegistroCandidatos r = new CandidatosDataTable().NewCandidatosRow();
            r.leerRegistroCompleto(s);
            return r;
        }

        [Fact]
        public void RegistroDeCandidatoYSusErrores()
        {
            // The fields give a 09:30 appointment, state P and ticket B-12 in queue B. The blank
            // attended field becomes the empty date, and G1, NIU and 1 come from candidato's fixed
            // trailing fields.
            RegistroCandidatos r = registro(Servidor.candidato(5, "111111111", "P", "B-12", "B", "09:30:00"));
            Assert.Equal(new DateTime(2026, 12, 18, 9, 30, 0), r.horaCita);
            Assert.Equal(Fecha.fechaVacia, r.horaAtendido);
            Assert.Equal(new[] { "G1", "NIU", "1", "B-012" }, new[] { r.codigoGestor, r.NIU, r.mesa, r.falsoTicket });
            // de vuelta al servidor: codigoGestor, mesa, NIU y sin hora estimada
            Assert.EndsWith("|G1|1|NIU", r.ToString());

            // Three fields fail at once, and the message quotes the count.
            Assert.Contains("pocos campos (3)", Assert.Throws<Exception>(() => registro("1|2|3")).Message);
            // A record of nineteen fields, mostly empty, passes the count check but fails when its
            // values are read, as does a full record with a non-numeric id.
            Assert.Contains("seriado", Assert.Throws<Exception>(() => registro("1" + new string('|', 18))).Message);
            Assert.Contains("seriado", Assert.Throws<Exception>(() => registro("x" + Servidor.candidato(5, "1", "P", "", "A", "09:30:00"))).Message);
        }

        [Fact]
        public void FalsoTicketRellenaConCeros()
        {
            RegistroCandidatos r = new CandidatosDataTable().NewCandidatosRow();
            // The number after the dash is padded to three digits, so A-7 becomes A-007. Text with
            // no dash is kept, and a blank ticket becomes empty.
            string[] tiques = { "A-7", "A-12", "A-123", "AB-1", "77", " " };
            string[] falsos = { "A-007", "A-012", "A-123", "AB-001", "77", "" };
            for (int i = 0; i < tiques.Length; i++)
            {
                r.numeroTicket = tiques[i];
                Assert.Equal(falsos[i], r.falsoTicket);
            }
        }

        [Fact]
        public void TablaCandidatosInsertaOActualizaPorId()
        {
            TablaCandidatos t = new TablaCandidatos();
            // A second record with id 4 returns the same row object with its fields updated; id 2
            // adds a second row.
            RegistroCandidatos r = t.nuevoRegistro(Servidor.candidato(4, "111111111", " ", "", "A", "10:00:00"));
            Assert.Same(r, t.nuevoRegistro(Servidor.candidato(4, "111111111", "P", "A-1", "A", "10:00:00")));
            t.nuevoRegistro(Servidor.candidato(2, "222222222", " ", "", "A", "10:00:00"));
            Assert.Equal(2, t.tabla.Rows.Count);
            Assert.Equal(new[] { "P", "A-1" }, new[] { t.buscarId(4).estado, t.buscarId(4).numeroTicket });
            Assert.Null(t.buscarId(3));
            // A short record throws and leaves the stored row for id 4 as it was.
            Assert.Throws<Exception>(() => t.nuevoRegistro("4|corto"));
            Assert.Equal("P", t.buscarId(4).estado);
        }

        [Fact]
        public void RegistroDeColaYSusErrores()
        {
            TablaColas t = new TablaColas();
            // Queue errors give null instead of an exception, whether the record has too few
            // fields or a non-numeric id, and nothing is stored.
            Assert.Null(t.nuevoRegistro("1|A|Cola A|0|0|1"));
            Assert.Null(t.nuevoRegistro("x" + Servidor.cola(1, "A", "0", "0")));
            Assert.Equal(0, t.recordsCount());

            // The fourth and fifth fields give bonificacion 2 and numero 5.
            RegistroCola c = t.nuevoRegistro("1|A|Cola A|2|5|1|0|1|true|0|0|null|0|0|0|0|0");
            Assert.True(c.activa && c.citaPrevia && c.nifObligatorio);
            Assert.False(c.cerrada || c.colaespecial);
            Assert.Equal(new[] { 2, 5 }, new[] { c.bonificacion, c.numero });
            // misma cola, sin distinguir mayusculas: sustituye
            t.nuevoRegistro(Servidor.cola(9, "a", "1", "1"));
            Assert.Equal(1, t.recordsCount());
            // The queue letter is the key: id 9 with letter a replaces queue A and brings in its
            // flags, including the closed and special flags set to 1.
            Assert.True(t.buscar("A").cerrada && t.buscar("A").colaespecial);
            Assert.False(t.buscar("A").nifObligatorio);
            // la sala de espera es el campo 13: "null" si la cola no tiene
            Assert.Equal(" ", t.nuevoRegistro("7|G|Cola G|0|0|1|0|0|0|0|300|1|0|null|0|0|0").salaEspera);
        }

        [Fact]
        public void HoraCalculadaSegunRetrasoYPenalizacion()
        {
            // crearGestor writes the ini file and changes the current directory; no connection is
            // opened because lanzarCliente is not called.
            Global.gestor = Servidor.crearGestor(1, 1);
            Global.gestor.margenRetraso = 600000;
            Global.gestor.margenPenalizacion = 120000;
            long ahora = 10000000;
            // Values are DateTime ticks. With a delay margin of 600000, a time after now gives 0,
            // lateness below 300000 gives 1, from 300000 to 599999 gives 2, and 600000 or more
            // gives 3.
            Assert.Equal(0, Global.compruebaHoraCalculada(ahora, ahora + 1));
            Assert.Equal(1, Global.compruebaHoraCalculada(ahora, ahora - 299999));
            Assert.Equal(2, Global.compruebaHoraCalculada(ahora, ahora - 300000));
            Assert.Equal(2, Global.compruebaHoraCalculada(ahora, ahora - 599999));
            Assert.Equal(3, Global.compruebaHoraCalculada(ahora, ahora - 600000));

            DateTime cita = new DateTime(2026, 12, 18, 10, 0, 0);
            // Case 0 keeps the appointment time, 1 gives now, 2 gives now plus the 120000 penalty,
            // and 3 gives the empty date.
            Assert.Equal(cita, Global.calcularHora(0, cita, ahora));
            Assert.Equal(new DateTime(ahora), Global.calcularHora(1, cita, ahora));
            Assert.Equal(new DateTime(ahora + 120000), Global.calcularHora(2, cita, ahora));
            Assert.Equal(Fecha.fechaVacia, Global.calcularHora(3, cita, ahora));
        }

        [Fact]
        public void NifValido()
        {
            // The marker for having no identifier is accepted without any lookup, while empty and
            // null are rejected.
            Assert.True(Global.nifValido("#SIN IDEN"));
            Assert.False(Global.nifValido(""));
            Assert.False(Global.nifValido(null));
            // sin servicio de identificadores configurado no se da por bueno
            Assert.False(Global.nifValido("1790011674001"));
        }

        [Fact]
        public void VinculadosColaYCorreccion()
        {
            CandidatosDataTable tabla = new CandidatosDataTable();
            // An empty group accepts any queue.
            TablaCandidatosVinculados v = new TablaCandidatosVinculados(null);
            Assert.True(v.colaAceptable("B"));
            string[] horas = { "10:10:00", "10:00:00", "10:05:00" };
            for (int i = 0; i < 3; i++)
            {
                RegistroCandidatos r = tabla.NewCandidatosRow();
                // There are three queue A candidates at 10:10, 10:00 and 10:05; only the third is
                // present, with ticket A-4.
                r.leerRegistroCompleto(Servidor.candidato(i + 1, "1", i == 2 ? "P" : " ", i == 2 ? "A-4" : "", "A", horas[i]));
                tabla.Rows.Add(r);
                v.add(r);
            }
            // Adding a row that is already in the group does not duplicate it.
            v.add(tabla[0]);
            Assert.Equal(3, v.Count);
            // Once the group has rows, only their queue is accepted.
            Assert.True(v.colaAceptable("A"));
            Assert.False(v.colaAceptable("B"));
            // hayPresentes returns the present row, id 3.
            RegistroCandidatos origen = v.hayPresentes();
            origen.horaPresente = new DateTime(2026, 12, 18, 10, 7, 0);
            // The group is sorted by appointment time, every row gets the group size 3, the linked
            // ticket and the present time, and the rows other than the source become X with a
            // blank ticket.
            v.corregirDatosVinculados("A-4", origen);
            // ordenados por hora de cita
            Assert.Equal(new[] { 2, 3, 1 }, new[] { v.tabla[0].Id, v.tabla[1].Id, v.tabla[2].Id });
            foreach (RegistroCandidatos r in v.tabla)
            {
                Assert.Equal(3, r.citaMultiple);
                Assert.Equal("A-4", r.citaVinculada);
                Assert.Equal(origen.horaPresente, r.horaPresente);
                Assert.Equal(r == origen ? "P" : "X", r.estado);
                Assert.Equal(r == origen ? "A-4" : " ", r.numeroTicket);
            }
        }

        [Fact]
        public void RecargarVinculadosSinLasBorradas()
        {
            // las vinculadas son copias; la fuente ha perdido la 2
            TablaCandidatos fuente = new TablaCandidatos(), copia = new TablaCandidatos();
            // The group holds rows from a separate table; reloading swaps each one for the row
            // with the same id in fuente and drops ids it no longer has.
            TablaCandidatosVinculados v = new TablaCandidatosVinculados(null);
            for (int id = 1; id <= 3; id++)
            {
                fuente.nuevoRegistro(Servidor.candidato(id, "1", " ", "", "A", "10:0" + id + ":00"));
                v.add(copia.nuevoRegistro(Servidor.candidato(id, "1", " ", "", "A", "10:0" + id + ":00")));
            }
            fuente.borrarId(2);
            v.recargarDatosVinculados(fuente);
            Assert.Equal(2, v.Count);
            Assert.Same(fuente.buscarId(1), v.tabla[0]);
            Assert.Same(fuente.buscarId(3), v.tabla[1]);
        }

        [Fact]
        public void BorrarFilaDevuelveLasSacadasAlServidor()
        {
            // The constructor connects the module to the loopback listener; cargar then runs the
            // login and loading exchange.
            using (Servidor s = new Servidor())
            {
                s.cargar(Servidor.candidato(1, "1", "X", " ", "A", "10:00:00"),
                    Servidor.candidato(2, "1", "P", "A-4", "A", "10:05:00"),
                    Servidor.candidato(3, "1", "X", " ", "A", "10:10:00"));
                TablaCandidatosVinculados v = new TablaCandidatosVinculados(null);
                for (int id = 1; id <= 3; id++)
                {
                    v.add(s.gestor.candidatos.buscarId(id));
                }
                // The argument is a position, so these two calls leave only the first row, id 1.
                // The X row taken out, id 3, goes back to a blank state with citaMultiple 1.
                v.borrarFila(2);
                v.borrarFila(1);
                Assert.Equal(1, v.Count);
                RegistroCandidatos sacada = s.gestor.candidatos.buscarId(3);
                Assert.Equal(new[] { " ", "1" }, new[] { sacada.estado, sacada.citaMultiple.ToString() });
                Assert.Equal("X", s.gestor.candidatos.buscarId(1).estado);
                // Sending produces one 4131 message for id 1 and one for id 3, in that order, and
                // nothing else arrives.
                v.enviarCambiosAlServidor();
                Assert.StartsWith("4131|1|", s.leer());
                Assert.StartsWith("4131|3|", s.leer());
                Assert.Equal(0, s.sinLeer());
            }
        }
    }
}
