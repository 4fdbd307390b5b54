/*
 * Static date helpers: current time, fixed-format output for display, SQL literals and timestamps,
 * and lenient parsing. Parsing returns fechaVacia instead of throwing, so callers test for that
 * sentinel. In the custom formats '/' and ':' become the current culture's date and time
 * separators.
 */
using System;

namespace telvatro.utiles
{
    class Fecha
    {
        /// <summary>
        /// Sentinel for missing or unparsable dates. Formatted with formatoHoraHM it gives "01:00",
        /// which BlancoSiCero turns into an empty string.
        /// </summary>
        public static DateTime fechaVacia = new DateTime(1970, 1, 1, 1, 0, 0);

        public static DateTime ahora()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// tiempo is in milliseconds, so 90000 gives the time 90 seconds ago.
        /// </summary>
        public static DateTime ahoraRestada(long tiempo)
        {
            return DateTime.Now.AddMilliseconds(-tiempo);
        }

        public static string formatoHoraHM(DateTime d)
        {
            return d.ToString("HH:mm"); 
        }

        public static string formatoHoraHMS(DateTime d)
        {
            return d.ToString("HH:mm:ss");
        }

        public static string formatoFechaCorta(DateTime d)
        {
            return d.ToString("dd/MM/yyyy");
        }

        public static string formatoFechaSQL(DateTime d)
        {
            // The result is already wrapped in single quotes and goes straight into SQL text, for
            // example 'yyyyMMdd HH:mm:ss'.
            return "'"+d.ToString("yyyyMMdd HH:mm:ss") +"'";
        }

        public static string formatoFechaSQLCorto(DateTime d)
        {
            return "'" + d.ToString("yyyyMMdd") + "'";
        }

        public static string javaTimeStamp(DateTime d)
        {
            return d.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static DateTime parseFecha(string fechaTxt)
        {
            try
            {
                // DateTime.Parse follows the current culture, so "03/04/2024" can be read as
                // either day first or month first.
                return DateTime.Parse(fechaTxt);
            }
            catch (Exception)
            {
                return fechaVacia;
            } 
        }

        public static DateTime convertirHora(string hora)
        {
            try
            {
                return DateTime.Parse(hora);
            }
            catch (Exception)
            {
                return fechaVacia;
            }
        }


        public static DateTime ajusteAleatorioHora(DateTime hora, int minutos)
        {
            // Returns hora moved by a random offset in [-minutos*60, minutos*60) seconds. For
            // minutos 5, Next(600) gives 0..599, and subtracting 300 gives -300..299. Seeding from
            // TickCount means two calls within the same tick return the same offset.
            Random ran = new Random(Environment.TickCount);
            int segs = ran.Next(minutos * 120);
            segs -= (minutos * 60);
            return hora.AddSeconds(segs);
        }

        internal static string formatoHoraDMA(DateTime fecha)
        {
            return fecha.ToString("dd/MM/yyyy");
        }

        internal static string BlancoSiCero(string strHora)
        {
            if (strHora == "01:00") return ""; else return strHora;
        }
    }
}
