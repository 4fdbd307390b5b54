/*
 * Tests the queue, customer and statistics-category rules of operador without a connection. Queue
 * records go straight into ColeccionColas.add, and ProcesoCliente.crearCliente gets a Principal
 * built without its constructor. Categories are fed to TablaCategoriasEstadisticas. crearCliente
 * finds a queue added to a collection created in the same test, which relies on queue data shared
 * between instances. The Configuracion singleton's visible and invisible lists are swapped and
 * then restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Xunit;

namespace operador.Tests
{
    public class ReglasColasTests
    {
        // Registro de cola de 17 campos, como lo envía el servidor en REGISTRO_COLAS
        private static string registro(string cola, string activa = "1", string codigo = "5",
            string cerrada = "0", string tiempo = "300")
        {
            // The 17 fields are padded with spaces in the description, code and waiting room, so
            // the assertions also check trimming. Field 7 is fixed at "1", and field 14 at "1".
            return string.Join("|", "7", cola, " Cola " + cola + " ", "x", "x", activa, " " + codigo + " ", "1",
                cerrada, "x", tiempo, "x", "x", " SALA 2 ", "1", "0", "1");
        }

        [Fact]
        public void RegistroDeColaYRelectura()
        {
            ColeccionColas colas = new ColeccionColas();
            colas.add(registro("A", tiempo: "12a"));
            colas.add(registro("B"));
            ColeccionColas.Registro a = colas.get("A");
            Assert.Equal("Cola A", a.descripcion);
            Assert.True(a.activa && a.citaPrevia && !a.cerrada && a.nifObligatorio && !a.especial && a.huecosOpe);
            // "12a" is not a number, so tiempoMedio reads as 0.
            Assert.Equal(0, a.tiempoMedio);
            Assert.Equal("SALA 2", a.salaEspera);
            Assert.Equal("5", a.codigoEstadistico);

            // COMIENZO_ENVIO_COLAS: lo que el servidor no vuelve a enviar se borra
            colas.marcarTodasNoActualizadas();
            colas.add(registro("B", cerrada: "1", tiempo: "900"));
            colas.borrarNoActualizadas();
            Assert.Throws<KeyNotFoundException>(() => colas.get("A"));
            Assert.True(colas.get("B").cerrada);
            Assert.Equal(900, colas.get("B").tiempoMedio);
            // Even after the deletion, get("") still returns a record instead of throwing.
            Assert.NotNull(colas.get(""));
        }

        [Fact]
        public void ColasDeReenvioFiltradasYOrdenadas()
        {
            ColeccionColas colas = new ColeccionColas();
            foreach (string c in new[] { "AB", "B", "A", "E" })
                colas.add(registro(c));
            colas.add(registro("C", activa: "0"));
            colas.add(registro("D", cerrada: "1"));
            Configuracion conf = Configuracion.instanciaUnica();
            List<string> visibles = conf.colasVisibles, invisibles = conf.colasInvisibles;
            try
            {
                conf.colasVisibles = new List<string>();
                conf.colasInvisibles = new List<string>();
                // la primera es la vacía (<Cancelar reenvío>), luego las de una letra, luego el resto
                ColaReenvio[] r = colas.toArray("E");
                Assert.Equal(new[] { "", "A", "B", "AB" }, r.Select(x => x.cola));
                Assert.Equal("A - Cola A", r[1].ToString());

                conf.colasInvisibles.Add("B");
                // With B made invisible and the current queue X, B is left out and E now appears.
                Assert.Equal(new[] { "", "A", "E", "AB" }, colas.toArray("X").Select(x => x.cola));

                conf.colasInvisibles.Clear();
                conf.colasVisibles.AddRange(new[] { "AB", "E" });
                // A non-empty visible list keeps only its listed queues, and E is still excluded
                // as the current queue.
                Assert.Equal(new[] { "", "AB" }, colas.toArray("E").Select(x => x.cola));
            }
            finally
            {
                // The original lists are put back so later tests see the configuration unchanged.
                conf.colasVisibles = visibles;
                conf.colasInvisibles = invisibles;
            }
        }

        [Fact]
        public void ColaCeroActivaConCodigoCero()
        {
            ColeccionColas colas = new ColeccionColas();
            colas.add(registro("Z", codigo: "0"));
            colas.add(registro("Y", activa: "0", codigo: "0"));
            colas.add(registro("A"));
            // buscarColaCero returns the record only for an active queue whose code is "0". Y is
            // inactive, A has code 5 and Q does not exist, so all three give null.
            Assert.Same(colas.get("Z"), colas.buscarColaCero("Z"));
            Assert.Null(colas.buscarColaCero("Y"));
            Assert.Null(colas.buscarColaCero("A"));
            Assert.Null(colas.buscarColaCero("Q"));
        }

        private static Principal central(int minutosCitaLarga)
        {
            // solo se lee minutosCitaLarga: sin ventana ni configuración
            Principal p = (Principal)FormatterServices.GetUninitializedObject(typeof(Principal));
            // The constructor never ran, so the finalizer is suppressed to keep it from running on
            // a half-built form.
            GC.SuppressFinalize(p);
            p.minutosCitaLarga = minutosCitaLarga;
            return p;
        }

        /// <summary>
        /// The expected times are in milliseconds: 1050000 is 17.5 minutes and 3600000 is one hour.
        /// A citas value of "0" still counts as one appointment.
        /// </summary>
        [Theory]
        [InlineData("300", 75, "0", 1, 1050000)]      // menos de 600 s cuenta como 600
        [InlineData("1200", 50, "2", 2, 1800000)]
        [InlineData("3000", 75, "1", 1, 3600000)]     // nunca más de una hora
        public void ClienteEnviadoYSuTiempoMinimo(string tiempoMedio, int minutos, string citas, int citasEsperadas, int ms)
        {
            ColeccionColas colas = new ColeccionColas();
            colas.add(registro("A", tiempo: tiempoMedio));
            string msg = "12345678Z|PEREZ LOPEZ|" + citas + "|A|A-7|99| G1 ";
            ProcesoCliente c = ProcesoCliente.crearCliente(central(minutos), msg);
            Assert.Equal(ms, c.tiempoMedioCita);
            Assert.Equal(citasEsperadas, c.citas);
            Assert.Same(colas.get("A"), c.colaActual);
            // The trailing " G1 " is trimmed to "G1".
            Assert.Equal(new[] { "12345678Z", "PEREZ LOPEZ", "A-7", "99", "G1" }, new[] { c.nif, c.apellido, c.ticket, c.Id, c.gestor });
            Assert.Equal("1|A-7|A", c.getMensajeFinalizacion());
        }

        [Fact]
        public void ClienteEnviadoIncompletoAvisaYNoCrea()
        {
            ColeccionColas colas = new ColeccionColas();
            colas.add(registro("A"));
            object c = "sin llamar";
            // The message has six fields instead of seven. c starts as a non-null marker, so
            // Assert.Null proves crearCliente ran and returned null, and cerrarDurante must report
            // more than zero.
            Assert.True(ReglasDialogos.cerrarDurante(() =>
                c = ProcesoCliente.crearCliente(central(75), "12345678Z|PEREZ|1|A|A-7|99")) > 0);
            Assert.Null(c);
        }

        [Fact]
        public void FavoritasDeLasCategorias()
        {
            TablaCategoriasEstadisticas t = new TablaCategoriasEstadisticas();
            foreach (string r in new[] { "1|10|Alta", "2|20|Baja", "3|30|Cambio" })
                t.nuevoRegistro(r);
            // A non-numeric first field gives no record.
            Assert.Null(t.nuevoRegistro("x|40|Mal"));
            // With no favourites, the list is "0".
            Assert.Equal("0", t.listaFavoritas());

            t.cargaFavoritas("30,10");
            // Favourites come back sorted, "30,10" loading as "10,30".
            Assert.Equal("10,30", t.listaFavoritas());
            t.marcarFavorito("10", false);
            t.marcarFavorito("20", true);
            Assert.Equal("20,30", t.listaFavoritas());

            // un registro repetido sustituye al anterior en su sitio
            t.nuevoRegistro("2|20|Baja nueva");
            // Re-adding id 2 leaves the count at 3 and only replaces the category text.
            Assert.Equal(3, t.recordsCount());
            Assert.Equal("Baja nueva", t.buscar("20").categoria);
            // Loading "0" clears every favourite.
            t.cargaFavoritas("0");
            Assert.Equal("0", t.listaFavoritas());
        }
    }
}
