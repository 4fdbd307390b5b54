/*
 * Appends timestamped entries to log files in the working directory.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace telvatro.utiles
{
  public class LogExcepcion
  {
    public static void guardar(string s, Exception ex)
    {
      try
      {
        // Each call opens the file in append mode and closes it again, so nothing stays open
        // between calls.
        StreamWriter sw = new StreamWriter(@"excepciones.log", true, Encoding.Default);
        DateTime ahora = DateTime.Now;
        sw.WriteLine("*****  " + Fecha.formatoFechaCorta(ahora) + " " + Fecha.formatoHoraHMS(ahora) + " *****");
        sw.WriteLine(s);
        sw.WriteLine(ex.Message);
        sw.WriteLine(ex.StackTrace);
        sw.Close();
      }
      catch (Exception e)
      {
        MessageBox.Show("Excepcion al guardar log: " + e.Message);
      }
      // This box is shown whether or not the log write succeeded, so a failed write produces two
      // boxes.
      MessageBox.Show(s + "\n" + ex.Message);
    }
    public static void guardarConmutarNavegacion(string s)
    {
      // Navigation entries are written without any message box, and write failures are ignored
      // silently.
      try
      {
        StreamWriter sw = new StreamWriter(@"navegacion.log", true, Encoding.Default);
        DateTime ahora = DateTime.Now;
        sw.WriteLine("*****  " + Fecha.formatoFechaCorta(ahora) + " " + Fecha.formatoHoraHMS(ahora) + " *****");
        sw.WriteLine(s);
        sw.Close();
      }
      catch (Exception )
      {
      }
    }
  }
}
