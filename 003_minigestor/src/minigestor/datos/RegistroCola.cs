/*
 * Holds one queue's settings parsed from a '|'-separated text record. Each field is taken from a
 * fixed position, and any parse failure is rethrown as a single exception that carries the
 * original message.
 */
using System;
using gestor.utiles;

namespace minigestor.datos
{
    public class RegistroCola
    {
        public int id;
        public string cola;
        public string descripcion;
        public int bonificacion;
        public int numero;
        public bool activa;
        public bool citaPrevia;
        public bool cerrada;
        public string salaEspera;
        public bool nifObligatorio;
        public bool colaespecial;
        /// <summary>
        /// Always returns false, whatever the queue settings are.
        /// </summary>
        public bool necesitaApellido()
        {
            return false;
        }

        public void leerRegistroCompleto(string s)
        {
            // A record with too few pieces throws IndexOutOfRangeException, and a non-numeric
            // first piece throws FormatException. Both reach the catch below.
            string[] trozos = s.Split('|');
            try
            {
                this.id = int.Parse(trozos[0]);
                this.cola = trozos[1];
                this.descripcion = trozos[2];
                this.bonificacion = Global.nz(trozos[3]);           // Numero
                this.numero = Global.nz(trozos[4]);                 // Numero
                // Flags are true only for the exact text "1"; any other text, including "true",
                // gives false.
                this.activa = trozos[5] == "1" ? true : false;
                this.citaPrevia = trozos[7] == "1" ? true : false;
                this.cerrada = trozos[8] == "1" ? true : false;
                if (trozos[13] == "null")
                {
                    this.salaEspera = " ";
                }
                else
                {
                    this.salaEspera = trozos[13];
                }
                this.nifObligatorio = trozos[14] == "1" ? true : false;
                // A queue that takes prior appointments always requires a NIF, whatever its own
                // flag says.
                if (citaPrevia)
                {
                    nifObligatorio = true;
                }
                this.colaespecial = trozos[15] == "1" ? true : false;
            }
            catch(Exception ex)
            {
                throw new Exception("Error en registro seriado: " + ex.Message);
            }
        }
    }
}
