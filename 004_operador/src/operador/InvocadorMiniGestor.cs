/*
 * Loads the management module assembly from disk, creates one instance of its type through
 * reflection, and then calls methods on that instance by name, with no compile-time reference. The
 * constructor must succeed before lanzar, cerrar or cambiarVisibilidad are used, because all three
 * invoke on the stored instance. Only the visibility change swallows failures.
 */
using System;
using System.Windows.Forms;
using telvatro.utiles;
using System.Reflection;

namespace operador
{
/************************************************** 
 **													
 ** Invoca y ejecuta el MiniGestor
 ** sin dependencia en tiempo de compilación
 **													
 ***************************************************/
	class InvocadorMiniGestor {
		
		private Assembly dll;
		private Type tipoMiniGestor;
		private Object objetoMiniGestor = null;

		public InvocadorMiniGestor()
		{
			// A relative path given to Assembly.LoadFrom is resolved against the process's current
			// directory.
			dll = Assembly.LoadFrom("minigestor.dll");
			tipoMiniGestor = dll.GetType("minigestor.MiniGestor");
			objetoMiniGestor = Activator.CreateInstance(tipoMiniGestor);
		}

		public void lanzar()
		{

			Object[] args = new Object[] {};
			tipoMiniGestor.InvokeMember(
				"lanzarCliente",
				BindingFlags.InvokeMethod,
				null,objetoMiniGestor,args);
		}

		public void cerrar()
		{
			Object[] args = new Object[] {};
			tipoMiniGestor.InvokeMember(
				"cerrarCliente",
				BindingFlags.InvokeMethod,
				null,objetoMiniGestor,args);
		}

		public void cambiarVisibilidad(bool v)
		{
			try
			{
				// The bool is boxed into the argument array, so the invoked method must take
				// exactly one bool parameter.
				Object[] args = new Object[] { v};
				tipoMiniGestor.InvokeMember(
					"cambiarVisibilidad",
					BindingFlags.InvokeMethod,
					null,objetoMiniGestor,args);
			}
			catch { }
		}
	}
}
