using System;
using System.IO;
using System.ServiceModel;
using IdenFiscal;
using Xunit;

namespace IdenFiscal.Tests
{
    // valIden tal como lo llaman sus clientes: el endpoint sale del .config de estas pruebas
    // y apunta al stand-in del servicio en el loopback.
    public class ValFiscalTests
    {
        private const string Direccion = "http://127.0.0.1:8734/ServicioRuc";

        private static ServiceHost abrirServicio()
        {
            string fichero = Path.GetTempFileName();
            File.WriteAllLines(fichero, new[] { "# registrados", "1790011674001" });
            return global::ServicioRuc.Program.abrir(Direccion, fichero);
        }

        [Fact]
        public void ContestaElServicio()
        {
            ServiceHost host = abrirServicio();
            try
            {
                Assert.True(ValFiscal.valIden("1790011674001"));
                Assert.False(ValFiscal.valIden("1790011674999"));
            }
            finally { host.Close(); }
        }

        [Fact]
        public void CortoONuloEsFalsoSinLlamar()
        {
            // sin servicio abierto: la longitud decide antes de llamar
            Assert.False(ValFiscal.valIden("179001167400"));
            Assert.False(ValFiscal.valIden(null));
        }

        [Fact]
        public void ServicioInalcanzableEsFalso()
        {
            Assert.False(ValFiscal.valIden("1790011674001"));
        }
    }
}
