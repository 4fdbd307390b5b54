/*
 * Static date helpers: formatting with fixed patterns, parsing that returns fechaVacia instead of
 * throwing, and a random shift applied to a time.
 */
using System;

namespace telvatro.utiles
{
    class Fecha
    {


        /// <summary>
        /// Returned as the "no date" value by parseFecha and convertirHora.
        /// </summary>
        public static DateTime fechaVacia = new DateTime(1970, 1, 1, 1, 0, 0);

        public static DateTime ahora()
        {
            return DateTime.Now;
        }
        /// <summary>
        /// tiempo is in milliseconds.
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
            // Wrapped in single quotes so the result can be placed straight into a statement.
            return "'" + d.ToString("yyyyMMdd HH:mm:ss") + "'";
        }
        public static string formatoFechaSQLCorto(DateTime d)
        {
            return "'" + d.ToString("yyyyMMdd") + "'";
        }
        public static string javaTimeStamp(DateTime d)
        {
            return d.ToString("yyyy-MM-dd HH:mm:ss");
        }
        public static DateTime parseFecha(String fechaTxt)
        {
            try
            {
                // Parses with the current culture; any failure, including null, returns
                // fechaVacia.
                return DateTime.Parse(fechaTxt);
            }
            catch (Exception)
            {
                return Fecha.fechaVacia;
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
                return Fecha.fechaVacia;
            }
        }

        public static DateTime ajusteAleatorioHora(DateTime hora, int minutos)
        {
            Random r = new Random(Environment.TickCount);
            // Next(minutos*120) gives 0 to minutos*120-1 seconds, and subtracting minutos*60
            // centres the range. For minutos 5 that is 0..599 minus 300, so -300..299 seconds.
            // Zero minutes gives no shift, and negative minutes make Next throw
            // ArgumentOutOfRangeException.
            int i = r.Next(minutos * 120);

            i -= minutos * 60;
            return hora.AddSeconds(i);

        }

        internal static string formatoHoraDMA(DateTime fecha)
        {
            return fecha.ToString("dd/MM/yyyy");
        }

        internal static string BlancoSiCero(string strHora)
        {
            // "01:00" is what formatoHoraHM produces for fechaVacia, so that time is shown as
            // empty.
            if (strHora == "01:00") return "";
            return strHora;
        }
    }
}
