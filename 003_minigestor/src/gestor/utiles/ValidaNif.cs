namespace gestor.utiles
{
    class ValidaNif
    {

        public bool checkNif(string nifEntra)
        {
            try
            {
                bool resultado;

                if (nifEntra == null || nifEntra.Length == 0)
                {
                    return false;
                }
                if (nifEntra[0] == '#')
                {
                    return true;
                }
                resultado = IdenFiscal.ValFiscal.valIden(nifEntra);
                return resultado;
            }
            catch
            {
                return false;
            }
        }
    }
}
