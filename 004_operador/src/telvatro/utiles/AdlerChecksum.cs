using System;

namespace telvatro.utiles
{
    /// <summary>
    /// Calcula el Adler-32 de todos los bytes que se le van pasando con update
    /// (ReceptorFichero compara con él lo recibido y la cifra que envía el servidor)
    /// </summary>
    class AdlerChecksum
    {
        private const long BASE = 65521;
        private long a = 1;
        private long b = 0;

        public void update(byte[] bufer)
        {
            foreach (byte c in bufer)
            {
                a = (a + c) % BASE;
                b = (b + a) % BASE;
            }
        }

        public long ChecksumValue
        {
            get { return (b << 16) | a; }
        }
    }
}
