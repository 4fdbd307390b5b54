/*
 * Validates a fiscal identifier string. Null or empty input fails, and a leading '#' passes
 * unchecked. Anything else goes to IdenFiscal.ValFiscal.valIden, and any exception counts as
 * invalid.
 */
namespace telvatro.utiles
{
    class ValidaNif
    {
        /// <summary>
        /// Comprobación del NIF validado por Hacienda
        /// </summary>
        public static bool checkNif(string nifEntra)
        {
            try
            {
                if (nifEntra == null || nifEntra.Length == 0)
                {
                    return false;
                }
                if (nifEntra[0] == '#')
                {
                    return true;
                }
                return IdenFiscal.ValFiscal.valIden(nifEntra);
            }
            catch
            {
                return false;
            }
        }
    }
}
