using System;
using System.IO;
using telvatro.utiles;

namespace telvatro
{
    /// <summary>
    /// Esta clase se encarga de reconstruir un archivo recibido en binario por un socket
    /// y comprobar su CRC
    /// Se inicializa con el número de bytes a recibir y el CRC que lleva el archivo
    /// y en nombre del archivo temporal donde se guarda mientras se recibe
    /// Una vez instanciado la siguiente secuencia aceptada es:
    /// a) abrir(nombre del archivo);
    /// b) hasta recibir todos los bytes esperados se haran llamadas consecutivas
    ///    a masBytes(bufer)
    /// c) el programa principal nos lo indicará, y hará una llamada a isCrcOk(), que indicará
    ///    si el crc es correcto.
    /// d) El usuario puede obtener el crc que se ha calculado llamando a getCrc()  
    /// </summary>
    class ReceptorFichero: IDisposable
    {
        private long numBytes;
        private long crc ;
        private telvatro.utiles.AdlerChecksum adler32;
        private FileStream fp ;
        private long escritos ;
        public String fichero;

        //el numero de bytes será el tamaño total que llega
        //por el socket 
        public ReceptorFichero( String numBytes, String crcEsperado )
        {
            this.numBytes = long.Parse(numBytes);
            crc = long.Parse(crcEsperado);
        }

        /// <summary>
        /// Inicia la recepción y escritura del archivo temporal.
        /// Crea objetos para leer y comprobar el crc
        /// </summary>
        /// <param name="fichero">Nombre destino (normalmente temporal)</param>
        public  bool abrir( String fichero )
        {
            this.fichero = fichero;
            adler32 = new AdlerChecksum();
            try {
                fp = new FileStream(fichero, FileMode.Create,FileAccess.Write);
                escritos = 0;
            }catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cada vez que se recibe un bufer desde el socket se llama a este método
        /// que grabará, al fichero temporal asociado y avisará si hemos llegado al fin
        /// de la recepción al anunciar como valor devuelto un false
        /// </summary> 
        /// <param name="bufer">bufer donde hay datos</param>
        public Boolean masBytes( byte[] bufer )
        {
        
                fp.Write(bufer,0,bufer.Length);
	            escritos+= bufer.Length;
                adler32.update(bufer);
            

            if (escritos < numBytes)
            {
                return true;
            }else {

                //cerramos el fichero para dejarlo en condiciones de probar la aplicación
                fp.Close();
                return false;
            }
        }

        /// <summary>
        /// Numero de bytes hasta ese momento recibidos
        /// </summary>
        public long getEscritos()
        {
            return escritos;
        }

        public long getCrc()
        {
            return adler32.ChecksumValue;
        }

        public long getCrcEsperado()
        {
            return crc;
        }
        
        public Boolean isCrcOK()
        {
            return getCrc() == crc;
        }

        public void Dispose()
        {
            if (fp != null)
                fp.Close();
        }
    }
}
