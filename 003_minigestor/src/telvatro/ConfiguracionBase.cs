/*
 * Reads a key=value text file into an ordered list of Dato entries and gives typed reads with
 * fallback defaults. Blank lines and lines starting with '#' are kept under the marker key "##",
 * so guardar writes the file back with them in their places. Keys are matched case-insensitively,
 * and a repeated key updates the earlier entry. cargar must run before guardar, because it records
 * the file name that guardar overwrites.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using telvatro.utiles;

namespace telvatro
{
  class ConfiguracionBase
  {
    protected List<Dato> data;
    private string nombreFichero;

    public ConfiguracionBase()
    {
      data = new List<Dato>();
    }

    public bool cargar(string fichero)
    {
      // The name is stored before reading, so even a failed load sets the file that guardar will
      // write.
      nombreFichero = fichero;

      try
      {
        // The same default encoding is used for reading and for writing in guardar, so saved text
        // reads back the same way.
        using (StreamReader sr = new StreamReader(fichero, System.Text.Encoding.Default))
        {
          string linea;
          while ((linea = sr.ReadLine()) != null)
          {
            add(linea);
          }
        }

        return true;
      }
      catch (Exception ex)
      {
        // Entries read before the error stay in data, and the caller only gets false.
        LogExcepcion.guardar("Error al cargar fichero de configuracion", ex);
        return false;
      }
    }

    private void add(string linea)
    {
      linea = linea.Trim();
      if (linea.Length == 0 || linea.StartsWith("#"))
      {
        Dato d = new Dato("##", linea);
        data.Add(d);
        return;
      }
      // The line is split at the first '=' only: "ruta=a=b" gives key "ruta" and value "a=b", and
      // a line with no '=' gets an empty value.
      string[] aDatos = linea.Split(new char[] { '=' }, 2);
      string cKey = aDatos[0].Trim();
      string cValor = "";
      if (aDatos.Length > 1)
      {
        cValor = aDatos[1].Trim();
      }
      ponValor(cKey, cValor); 
    }
    /// <summary>
    /// Guarda la clave y valor en la lista de datos
    /// </summary>
    /// <param name="clave">La clave de acceso</param>
    /// <param name="valor">El valor correspondiente</param>
    protected void ponValor(string clave, string valor)
    {
      // A key that appears again later in the file overwrites the value of the first entry and
      // keeps that entry's position.
      Dato d = buscar(clave);
      if (d == null)
      {
        d = new Dato(clave, valor);
        data.Add(d);
      }
      else
      {
        d.valor = valor;
      }
    }

    public Dato buscar(string clave)
    {
      for (int donde = 0; donde < data.Count; donde++)
      {
        Dato d = data[donde];
        // Returns the first match, compared ignoring case under the current culture, or null.
        if (d.clave.Equals(clave, StringComparison.CurrentCultureIgnoreCase))
        {
          return d;
        }
      }
      return null;
    }

    /// <summary>
    /// Guarda en el fichero de configuracion.
    /// El metodo debe ser sobreescrito en las clases hijas para ordenar
    /// las variables a guardar
    /// </summary>
    /// <returns>True si guardado correcto, false si hay error</returns>
    public virtual bool guardar()
    {
      try
      {
        // With append set to false, the whole file is rewritten in list order; if cargar was never
        // called, the missing name makes this throw and false is returned.
        using (StreamWriter sw = new StreamWriter(nombreFichero, false, System.Text.Encoding.Default))
        {
          foreach (Dato d in data)
          {
            if (d.clave == "##")
            { // Es un comentario
              sw.WriteLine(d.valor);
            }
            else
            {
              sw.WriteLine(d.clave + "=" + d.valor);
            }
          }
        }
        return true;
      }
      catch (Exception ex)
      {
        LogExcepcion.guardar("Error al guardar fichero de configuracion", ex);
        return false;
      }
    }

    protected string valor(string clave, string porDefecto)
    {
      Dato d = buscar(clave);
      if (d == null)
      {
        return porDefecto;
      }
      else
      {
        return d.valor;
      }
    }
    protected int valor(string clave, int porDefecto)
    {
      Dato d = buscar(clave);
      if (d == null)
      {
        return porDefecto;
      }
      else
      {
        int ret;
        // A value that is present but cannot be parsed, such as "abc", also yields porDefecto.
        if (Int32.TryParse(d.valor, out ret))
        {
          return ret;
        }
        else
        {
          return porDefecto;
        }
      }
    }
    protected long valor(string clave, long porDefecto)
    {
      Dato d = buscar(clave);
      if (d == null)
      {
        return porDefecto;
      }
      else
      {
        long ret;
        if (long.TryParse(d.valor, out ret))
        {
          return ret;
        }
        else
        {
          return porDefecto;
        }
      }
    }
    protected float valor(string clave, float porDefecto)
    {
      Dato d = buscar(clave);
      if (d == null)
      {
        return porDefecto;
      }
      else
      {
        float ret;
        // float.TryParse uses the current culture, so the expected decimal separator depends on
        // it.
        if (float.TryParse(d.valor, out ret))
        {
          return ret;
        }
        {
          return porDefecto;
        }
      }
    }
    protected double valor(string clave, double porDefecto)
    {
      Dato d = buscar(clave);
      if (d == null)
      {
        return porDefecto;
      }
      else
      {
        double ret;
        if (Double.TryParse(d.valor, out ret))
        {
          return ret;
        }
        else
        {
          return porDefecto;
        }
      }
    }
    protected bool valor(string clave, bool porDefecto)
    {
      Dato d=buscar(clave);
      if (d == null)
      {
        return porDefecto;
      }
      else
      {
        // Only "si", in any case, gives true; any other stored value, including "true", gives
        // false rather than the default.
        if (d.valor.ToLower() == "si")
        {
          return true;
        }
        else 
        return false;
      }
    }

    protected Color valor(string clave, Color porDefecto)
    {
      Dato d=buscar(clave);
      if (d != null)
      {
        try
        {
          // Expects "R,G,B", such as "255, 128, 0"; fewer than three parts, non-numbers or values
          // outside 0-255 throw, and the catch falls back to porDefecto.
          string[] aCol = d.valor.Split(',');
          Color c = Color.FromArgb(int.Parse(aCol[0].Trim()), int.Parse(aCol[1].Trim()), int.Parse(aCol[2].Trim()));
          return c;
        }
        catch { }
      }
      return porDefecto;
    }


  }

  /// <summary>
  /// Comment lines are stored with clave "##" and the raw line in valor.
  /// </summary>
  public class Dato
  {
    public string clave;
    public string valor;
    public Dato(string clave, string valor)
    {
      this.clave = clave;
      this.valor = valor;
    }
  }

}
