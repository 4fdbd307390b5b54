using System;
using System.Collections;
using System.Collections.Generic;

namespace minigestor.datos
{
	public class TablaColas:IEnumerable<RegistroCola>
	{
		//Datos de la tabla
		private List<RegistroCola> datos=new List<RegistroCola>();
		private bool _completa=false;
		public bool completa
		{
			get {return _completa;}
			set {_completa = value;}
		}

		#region creacion
		private static TablaColas _yo=null;
		public static TablaColas getTablaColas()
		{
			if (_yo == null)
			{
				_yo = new TablaColas(); 
			}
			return _yo;
		}
		#endregion
		
		/// <summary>
		/// Elimina todos los registros de la tabla
		/// </summary>
		public void vaciar()
		{
			this.datos.Clear();
		}
		/// <summary>
		/// Devuelve el numero de registros que tiene la tabla de colas
		/// </summary>
		/// <returns>Número de registros</returns>
		public int recordsCount()
		{
			return this.datos.Count;
		}

    /// <summary>
    /// Crea un nuevo registro a partir de los datos recibidos en el mensaje
    /// </summary>
    /// <param name="reg">Mensaje recibido del cliente</param>
    /// <returns>El registro a añadir</returns>
    public RegistroCola nuevoRegistro(string reg)
    {
      try
      {
        RegistroCola nuevo = new RegistroCola();
        nuevo.leerRegistroCompleto(reg);

        int pos;
        if ((pos=posCola(nuevo.cola))> -1)
        {
          this.datos[pos] = nuevo;
        }
        else
        {
          this.datos.Add(nuevo);
        }
        return nuevo;
      }
      catch { }
      return null;
    }

    /// <summary>
    /// Modifica un registro
    /// </summary>
    /// <param name="reg"></param>
		public void modificaRegistro(string reg)
		{
			try
			{
				RegistroCola nuevo=new RegistroCola();
				nuevo.leerRegistroCompleto(reg);

				for(int i=0;i<this.datos.Count;i++)
				{
					RegistroCola registro=this.datos[i];
					if (registro.id==nuevo.id)
					{
            this.datos[i]=nuevo;
						break;
					}
				}
			}
			catch {}
		}
    public RegistroCola buscar(string cola)
    {
      foreach (RegistroCola reg in datos)
      {
        if (reg.cola.Equals(cola, StringComparison.CurrentCultureIgnoreCase))
        {
          return reg;
        }
      }
      return null;
    }
    /// <summary>
    /// Obtiene la posición en la tabla del registro con la cola indicada. 
    /// </summary>
    /// <param name="cola">Nombre de la cola</param>
    /// <returns>La posición en la tabla del registro con la cola indicada</returns>
    private int posCola(string cola)
    {
      for (int i = 0; i < this.datos.Count; i++)
      {
        RegistroCola registro = this.datos[i];
        if (registro.cola.Equals(cola, StringComparison.CurrentCultureIgnoreCase))
        {
          return i;
        }
      }
      return -1;
    }
    #region IEnumerable<RegistroCola> Members

    public IEnumerator<RegistroCola> GetEnumerator()
    {
      return datos.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return datos.GetEnumerator();
    }

    #endregion
  }
}
