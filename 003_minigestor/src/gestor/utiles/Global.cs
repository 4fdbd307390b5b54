/*
 * Shared static helpers. nz and nzt turn null or malformed text into 0 or Fecha.fechaVacia.
 * nifValido hands its input to one shared ValidaNif. compruebaHoraCalculada sorts a time into a
 * class, and calcularHora picks the new time for that class using the margins of the MiniGestor
 * stored in gestor, which must be set first.
 */
using System;
using System.Drawing;

using minigestor;
using telvatro.utiles;

namespace gestor.utiles
{
    public class Global
    {
        static ValidaNif valNif = new ValidaNif();
        public static MiniGestor gestor = null;
        public static Color colorApp = Color.FromArgb(230, 230, 230);

        /// <summary>
        /// Null, non-numeric or out-of-range text gives 0; "12" gives 12 and "x" gives 0.
        /// </summary>
        public static int nz(string s)
        {
            if (s == null)
            {
                return 0;
            }
            try
            {
                return int.Parse(s);
            }
            catch
            {
                return 0;
            }
        }
        public static DateTime nzt(string s)
        {
            if (s == null)
            {
                return Fecha.fechaVacia; 
            }
            try
            {
                return DateTime.Parse(s);
            }
            catch
            {
                return Fecha.fechaVacia;
            }
        }

        public static bool nifValido(string nif)
        {
            return valNif.checkNif(nif);
        }

        /// <summary>
        /// Returns 0 when cita is after ahora, 1 when cita is within 300000 before ahora, 2 when it
        /// is within margenRetraso, and otherwise 3. For example, cita 1,000,000 with ahora
        /// 1,200,000 gives 1, because 1,300,000 exceeds ahora.
        /// </summary>
        internal static int compruebaHoraCalculada(long ahora, long cita)
        {
            if (cita > ahora)
            {
                return 0;
            }
            if (cita + 300000 > ahora)
            {
                return 1;
            }
            cita = cita + gestor.margenRetraso;
            if (cita > ahora)
            {
                return 2;
            }
            return 3;
        }

        internal static DateTime calcularHora(int r, DateTime horaCita, long ahoraMismo)
        {
            switch (r)
            {
                case 0:
                    return horaCita;
                case 1:
                    return new DateTime(ahoraMismo);
                case 2:
                    return new DateTime(ahoraMismo + gestor.margenPenalizacion);
                default: // no debería ocurrir nunca
                    return Fecha.fechaVacia;
            }
        }
    }
}
