/*
 * STAND-IN: sustituye al servicio WCF de consulta de identificadores fiscales (ConsultaRUC) de la
 * administracion tributaria, que no se puede tener aqui. Atiende el contrato
 * IdenFiscal.ServicioRuc.IServiceConsultaRUC con un ServiceHost sobre BasicHttpBinding en la
 * direccion de su ajuste "direccion", y responde true cuando el identificador figura en el fichero
 * de texto de su ajuste "identificadores" (uno por linea; '#' empieza un comentario), false si no.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.Threading;
using IdenFiscal.ServicioRuc;

namespace ServicioRuc
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ServicioConsultaRUC : IServiceConsultaRUC
    {
        private readonly HashSet<string> registrados = new HashSet<string>();

        public ServicioConsultaRUC(string fichero)
        {
            foreach (string linea in File.ReadAllLines(fichero))
            {
                string iden = linea.Trim();
                if (iden.Length > 0 && !iden.StartsWith("#")) registrados.Add(iden);
            }
        }

        public bool ConsultaRUC(string ruc)
        {
            return ruc != null && registrados.Contains(ruc.Trim());
        }
    }

    public static class Program
    {
        public static ServiceHost abrir(string direccion, string fichero)
        {
            ServiceHost host = new ServiceHost(new ServicioConsultaRUC(fichero), new Uri(direccion));
            // solo en la direccion del ajuste (HostNameComparisonMode.Exact), no en todas las de la maquina
            host.AddServiceEndpoint(typeof(IServiceConsultaRUC), new BasicHttpBinding { HostNameComparisonMode = HostNameComparisonMode.Exact }, "");
            host.Open();
            return host;
        }

        static void Main()
        {
            string direccion = ConfigurationManager.AppSettings["direccion"];
            string fichero = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["identificadores"]);
            ServiceHost host = abrir(direccion, fichero);
            Console.WriteLine("ServicioRuc (stand-in) atendiendo en " + direccion);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
