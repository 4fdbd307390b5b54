/*
 * Reads a key=value text file into an ordered list of Dato entries. Blank lines and '#' lines are
 * kept as "##" entries so that guardar can write the file back in the same order with its comments
 * intact. ponValor updates an existing key or appends a new one. The typed valor overloads look a
 * key up and return the default when it is missing or unparsable. cargar must run first, because
 * it records the file that guardar writes.
 */
using System;
using System.Collections.Generic;
using System.IO;

using telvatro.utiles;

namespace telvatro
{
/// <summary>
/// Configuración leída de un fichero de líneas clave=valor.
/// </summary>
	class ConfiguracionBase
	{
		/// <summary>
		/// Entries stay in file order; real keys are unique under case-insensitive comparison
		/// because ponValor updates a match instead of adding.
		/// </summary>
		protected List<Dato> data;
		private string nombreFichero;
		
		public ConfiguracionBase()
		{
			data = new List<Dato>();
		}

		#region Utilidades de la clase base

		public bool cargar(string fichero)
		{
			// The name is stored before reading, so guardar targets this file even if loading
			// failed.
			nombreFichero = fichero;
			try
			{
				// Encoding.Default is the system ANSI code page; guardar uses the same encoding,
				// so the round trip keeps the characters.
				using (StreamReader f = new StreamReader(fichero, System.Text.Encoding.Default))
				{
					string linea;
                    while ((linea = f.ReadLine()) != null)
                    {
                        add(linea);
                    }
				}
				return true;
			}
			catch (Exception e)
			{
				LogExcepcion.guardar("Error al cargar fichero de configuracion", e);
				// On failure, any lines read before the error remain in data.
				return false;
			}
		}

		private void add(string linea)
		{
            linea = linea.Trim();
			if (linea.Length == 0 || linea.StartsWith("#"))
			{
                // "##" marks a raw line to write back verbatim, so looking up "##" would return
                // the first such line.
                data.Add(new Dato("##", linea));
				return;
			}
			
			// Only the first '=' splits: "a=b=c" yields key "a" and value "b=c", and a line
			// with no '=' yields the key with an empty value.
			string[] partes = linea.Split(new char[] { '=' }, 2);
			string clave = partes[0].Trim();
			string valor = "";
			if (partes.Length > 1)
				valor = partes[1].Trim();
			// A repeated key overwrites in place: "x=1" followed by "X=2" leaves one entry, at the
			// first position, with value "2".
			ponValor(clave, valor);
		}

		protected void ponValor(string clave, string valor)
		{
			Dato dato = buscar(clave);
			if (dato == null)
			{
				dato = new Dato(clave, valor);
				data.Add(dato);
			}
			else
			{
				dato.valor = valor;
			}
		}

		public Dato buscar(string clave)
		{
			for (int i = 0; i < data.Count; i++)
			{
				Dato o = data[i];
				// Linear scan with culture-aware, case-insensitive matching; the first match wins.
				if (o.clave.Equals(clave, StringComparison.CurrentCultureIgnoreCase))
				{
					return o;
				}
			}
			return null;
		}

		public virtual bool guardar()
		{
			try
			{
				// The file is overwritten, not appended to; if cargar was never called the path is
				// null, the constructor throws, and false is returned.
				using (StreamWriter st = new StreamWriter(nombreFichero, false, System.Text.Encoding.Default))
				{
					foreach (Dato o in data)
					{
						if (o.clave == "##")
						{
							st.WriteLine(o.valor);
						}
						else
						{
							st.WriteLine(o.clave + "=" + o.valor);
						}
					}
				}
				return true;
			}
			catch (Exception e)
			{
				LogExcepcion.guardar("Error al guardar fichero de configuracion", e);
				return false;
			}
		}

		protected string valor(string clave, string porDefecto)
		{
			Dato dato = buscar(clave);
			if (dato == null)
			{
				return porDefecto;
			}
			return dato.valor;
		}

		protected int valor(string clave, int porDefecto)
		{
			Dato dato = buscar(clave);
			int r;
			if (dato == null)
			{
				return porDefecto;
			}
			// TryParse uses the current culture, so the decimal and grouping separators follow the
			// system settings.
			if (int.TryParse(dato.valor, out r))
				return r;
			return porDefecto;
		}

		protected long valor(string clave, long porDefecto)
		{
			Dato dato = buscar(clave);
			long r;
			if (dato == null)
			{
				return porDefecto;
			}
			if (long.TryParse(dato.valor, out r))
				return r;
			return porDefecto;
		}

		protected float valor(string clave, float porDefecto)
		{
			Dato dato = buscar(clave);
			float r;
			if (dato == null)
			{
				return porDefecto;
			}
			if (float.TryParse(dato.valor, out r))
				return r;
			return porDefecto;
		}

		protected double valor(string clave, double porDefecto)
		{
			Dato dato = buscar(clave);
			double r;
			if (dato == null)
			{
				return porDefecto;
			}
			if (double.TryParse(dato.valor, out r))
				return r;
			return porDefecto;
		}

		protected bool valor(string clave, bool porDefecto)
		{
			Dato dato = buscar(clave);
			if (dato == null)
				return porDefecto;
			// Only "si", in any case, gives true; any other present value, such as "1", gives
			// false instead of the default.
			if (dato.valor.ToLower() == "si")
				return true;
			else
				return false;
		}

		protected System.Drawing.Color valor(string clave, System.Drawing.Color porDefecto)
		{
			Dato dato = buscar(clave);
			if (dato != null)
			{
				try
				{
					// Expects "r,g,b", for example "255, 128, 0" for opaque orange; fewer parts,
					// non-numbers or components outside 0–255 throw and fall back to the default.
					string[] v = dato.valor.Split(',');
					return System.Drawing.Color.FromArgb(
						int.Parse(v[0].Trim()),
						int.Parse(v[1].Trim()),
						int.Parse(v[2].Trim())
						);
				}
				catch { }
			}
			return porDefecto;
		}
		#endregion
	}
/// <summary>
/// Guarda la información asociada a una clave
/// </summary>
	public class Dato
	{
		/// <summary>
		/// La clave de acceso a la información o líneas de comentario.
		/// </summary>
		public string clave;
		/// <summary>
		/// La información almacenada en formato de cadena de texto
		/// </summary>
		/// <value>contenido de la línea o del dato almacenado.</value>
		public string valor;

		/// <summary>
		/// Creamos un dato
		/// </summary>
		/// <param name="clave">Clave de acceso para obtener la información.</param>
		/// <param name="valor">Información que queremos asociar.</param>
		public Dato(string clave, string valor)
		{
			this.clave = clave;
			this.valor = valor;
		}
	}
}
