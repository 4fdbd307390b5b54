/*
 * Checks MessageSocket's line protocol against a real TCP peer on the loopback. Each test builds a
 * Conexion, whose constructor starts a listener on a free port, opens the socket to it and accepts
 * the server side. Bytes written on the server socket are parsed by MessageSocket into messages,
 * which its mensajeRecibido event pushes into a blocking queue; tomar and recibido wait up to five
 * seconds for the next one. Outgoing text is read back through the accepted socket. The binary
 * test turns modoBin on and off around a file transfer driven from the datosRecibidos handler.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using telvatro;
using telvatro.sockets;
using Xunit;

namespace operador.Tests
{
    public class ReglasComunicacionTests
    {
        // Un MessageSocket conectado a un servidor de prueba en el loopback
        private class Conexion : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, which is read back from LocalEndpoint, so
            /// tests never clash on a fixed port.
            /// </summary>
            private TcpListener oyente = new TcpListener(IPAddress.Loopback, 0);
            public MessageSocket sock = new MessageSocket();
            public Socket servidor;
            /// <summary>
            /// Filled from the socket's event, which may run on another thread; BlockingCollection
            /// lets tomar wait for a message instead of polling.
            /// </summary>
            private BlockingCollection<MensajeRecibidoArgs> mensajes = new BlockingCollection<MensajeRecibidoArgs>();

            public Conexion()
            {
                oyente.Start();
                sock.host = "127.0.0.1";
                sock.puerto = ((IPEndPoint)oyente.LocalEndpoint).Port;
                // Subscribed before open, so a message that arrives right after connecting is not
                // missed.
                sock.mensajeRecibido += (s, e) => mensajes.Add(e);
                // open must succeed before AcceptSocket, which then takes the pending connection
                // from the listener.
                Assert.True(sock.open());
                servidor = oyente.AcceptSocket();
                // NoDelay sends each escribir as soon as it is made, which the split-line test
                // relies on. ReceiveTimeout makes a blocking server-side read, such as the
                // ReadLine calls in the first test, fail after 5 s instead of hanging.
                servidor.NoDelay = true;
                servidor.ReceiveTimeout = 5000;
            }

            public void escribir(byte[] b) { servidor.Send(b); }
            /// <summary>
            /// Encoded with Encoding.Default, the same encoding the tests use to build the bytes
            /// they expect.
            /// </summary>
            public void escribir(string s) { escribir(Encoding.Default.GetBytes(s)); }

            public MensajeRecibidoArgs tomar()
            {
                MensajeRecibidoArgs m;
                // TryTake returns false after 5000 ms with nothing queued, failing the test with
                // this message instead of hanging.
                Assert.True(mensajes.TryTake(out m, 5000), "no llegó el mensaje");
                return m;
            }

            /// <summary>
            /// Takes the next message in arrival order, so calls must follow the order in which the
            /// lines were written.
            /// </summary>
            public void recibido(int codigo, string mensaje)
            {
                MensajeRecibidoArgs m = tomar();
                Assert.Equal(codigo, m.codigo);
                Assert.Equal(mensaje, m.mensaje);
            }

            public void Dispose()
            {
                sock.close();
                servidor.Close();
                oyente.Stop();
            }
        }

        [Fact]
        public void CodigosDeLosMensajes()
        {
            using (Conexion c = new Conexion())
            {
                // Expected parse: "001hola" gives code 1 and "hola"; "020a|b" gives 20 and keeps
                // the '|' in the text; "xy" has no three-digit code and comes as 999 with the
                // whole line. The empty line yields no message, since the next one taken is "12z
                // mal". That line ends in a bare "\n" and has a non-digit third character, so it
                // also comes as 999 with the full line.
                c.escribir("001hola\r\n020a|b\r\nxy\r\n\r\n12z mal\n");
                c.recibido(1, "hola");
                c.recibido(20, "a|b");
                c.recibido(999, "xy");
                c.recibido(999, "12z mal");

                // With a code, enviar pads it to three digits before the text (5 gives "005");
                // without one the text is sent as is. ReadLine accepts "\r\n" or "\n", so the line
                // ending is not pinned here.
                c.sock.enviar("17|pepe|", 5);
                c.sock.enviar("sin codigo");
                StreamReader lector = new StreamReader(new NetworkStream(c.servidor));
                Assert.Equal("00517|pepe|", lector.ReadLine());
                Assert.Equal("sin codigo", lector.ReadLine());
            }
        }

        [Fact]
        public void LineaPartidaEntreLecturas()
        {
            byte[] todo = Encoding.Default.GetBytes("021hola\r\n022año\r\n");
            // cortes dentro de "hola", dentro de la ñ (dos bytes en UTF-8) y entre \r y \n
            int corte = Encoding.Default.GetByteCount("021hola\r\n022a") + 1;
            using (Conexion c = new Conexion())
            {
                // Four writes in the UTF-8 trace: bytes 0–4 "021ho"; bytes 5–13 "la\r\n022a" plus
                // the ñ's first byte; bytes 14–16 its second byte, "o" and "\r"; then the final
                // "\n" alone.
                c.escribir(todo.Take(5).ToArray());
                // The pause lets each piece arrive in its own read, so the socket has to keep the
                // partial line between reads.
                Thread.Sleep(200);
                c.escribir(todo.Skip(5).Take(corte - 5).ToArray());
                Thread.Sleep(200);
                c.escribir(todo.Skip(corte).Take(todo.Length - 1 - corte).ToArray());
                Thread.Sleep(200);
                c.escribir(todo.Skip(todo.Length - 1).ToArray());
                c.recibido(21, "hola");
                // Round-tripping "año" through the default encoding makes the expectation match
                // whatever that encoding does to the ñ.
                c.recibido(22, Encoding.Default.GetString(Encoding.Default.GetBytes("año")));
            }
        }

        [Fact]
        public void SinServidorAvisaElError()
        {
            // A listener is started only to get a free port, then stopped, so nothing is listening
            // there when open connects.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            MessageSocket s = new MessageSocket();
            s.host = "127.0.0.1";
            s.puerto = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            int codigo = 0;
            // errorSocket reports the failure's code. The test expects open to return false and
            // the code 10061 to have been raised by then.
            s.errorSocket += (o, e) => codigo = e.codigo;
            Assert.False(s.open());
            Assert.Equal(10061, codigo);
        }

        // Como el cargador: "bytes|adler32" en texto, el fichero en binario y de nuevo texto
        [Theory]
        [InlineData("4101369118", true)]
        [InlineData("4101369119", false)]
        public void FicheroEnBinarioYSuAdler32(string adler, bool correcto)
        {
            // 10240 bytes count 0..255 forty times, so the data holds '\n' and '\r' bytes that
            // must not be taken as line ends.
            byte[] datos = Enumerable.Range(0, 10240).Select(i => (byte)i).ToArray();
            string fichero = Path.GetTempFileName();
            ReceptorFichero receptor = null;
            Exception error = null;
            using (ManualResetEventSlim fin = new ManualResetEventSlim())
            using (Conexion c = new Conexion())
            {
                // Runs for each binary chunk. Once masBytes returns false, the handler turns
                // modoBin off so later bytes are parsed as lines again, and it signals fin. An
                // exception is stored in error so the test thread can assert on it.
                c.sock.datosRecibidos += (s, e) =>
                {
                    try
                    {
                        if (!receptor.masBytes(e.bufer))
                        {
                            c.sock.modoBin = false;
                            fin.Set();
                        }
                    }
                    catch (Exception ex) { error = ex; fin.Set(); }
                };
                // Header with code 882 and text "10240|<adler>". Splitting on '|' gives the size
                // and the expected checksum passed to ReceptorFichero.
                c.escribir("882" + datos.Length + "|" + adler + "\r\n");
                string[] partes = c.tomar().mensaje.Split('|');
                receptor = new ReceptorFichero(partes[0], partes[1]);
                Assert.True(receptor.abrir(fichero));
                // Set after the receiver is created and opened, and before any binary byte is
                // sent, so the whole file reaches datosRecibidos.
                c.sock.modoBin = true;
                c.escribir(datos);
                Assert.True(fin.Wait(5000));
                Assert.Null(error);
                // isCrcOK compares against the checksum from the header, so only the first case
                // passes. getCrc is the computed value and is the same in both cases.
                Assert.Equal(correcto, receptor.isCrcOK());
                Assert.Equal(4101369118L, receptor.getCrc());
                Assert.Equal(datos, File.ReadAllBytes(fichero));

                // los '\n' del binario no dieron mensajes, y el texto vuelve a leerse
                c.escribir("001fin\r\n");
                c.recibido(1, "fin");
                receptor.Dispose();
            }
            File.Delete(fichero);
        }
    }
}
