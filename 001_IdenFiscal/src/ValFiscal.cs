/*
 * Validates an identifier first by length, then by a remote WCF query whose answer is returned as
 * is; any exception makes the result false.
 */
using System;
using IdenFiscal.ServicioRuc;  // Importa el Service Reference

namespace IdenFiscal
{
    public class ValFiscal
    {
        public static bool valIden(string fiscal)
        {
            ServicioRuc.ServiceConsultaRUCClient oLlamaServicio = null;
            try
            {
                // Verifica la longitud mínima antes de consumir el servicio
                if (fiscal.Length < 13) return false;

                oLlamaServicio = new ServicioRuc.ServiceConsultaRUCClient();
                // Service faults, timeouts and connection errors end up in the catch below.
                bool respuesta = oLlamaServicio.ConsultaRUC(fiscal);
                oLlamaServicio.Close();
                return respuesta;
            }
            catch (Exception)
            {
                // Null input also ends here, because reading Length on null throws.
                if (oLlamaServicio != null) oLlamaServicio.Abort();
                return false;
            }
        }
    }
}
