// Stands in for the legacy synchronous Apache Thrift C# runtime (lib/csharp); written from its callers and the Thrift wire format.
using System;
using System.Threading;
using Thrift.Protocol;
using Thrift.Transport;

namespace Thrift.Server
{
    public abstract class TServer
    {
        protected TProcessor processor;
        protected TServerTransport serverTransport;
        protected volatile bool stop;

        protected TServer(TProcessor processor, TServerTransport serverTransport)
        {
            this.processor = processor;
            this.serverTransport = serverTransport;
        }

        public abstract void Serve();

        public virtual void Stop()
        {
            stop = true;
            serverTransport.Close();
        }

        // Listens, then hands each accepted client to handle until Stop closes the listener.
        protected void AcceptLoop(Action<TTransport> handle)
        {
            serverTransport.Listen();
            while (!stop)
            {
                TTransport client;
                try
                {
                    client = serverTransport.Accept();
                }
                catch (Exception)
                {
                    if (stop)
                    {
                        break;
                    }
                    continue;
                }
                handle(client);
            }
        }

        // Processes one client's messages until it disconnects or the transport fails.
        protected void Serve(TTransport client)
        {
            try
            {
                // The library's server takes transport and protocol factories (binary protocol by
                // default) and wraps each client through them; this stub has no factories and
                // always speaks the binary protocol over the transport that Accept returned.
                TProtocol prot = new TBinaryProtocol(client);
                while (!stop && processor.Process(prot, prot))
                {
                }
            }
            catch (TTransportException)
            {
            }
            catch (Exception x)
            {
                Console.Error.WriteLine("Thrift server: " + x.Message);
            }
            client.Close();
        }
    }

    public class TSimpleServer : TServer
    {
        public TSimpleServer(TProcessor processor, TServerTransport serverTransport) : base(processor, serverTransport)
        {
        }

        public override void Serve()
        {
            AcceptLoop(Serve);
        }
    }

    public class TThreadPoolServer : TServer
    {
        public TThreadPoolServer(TProcessor processor, TServerTransport serverTransport) : base(processor, serverTransport)
        {
        }

        public override void Serve()
        {
            AcceptLoop(client => ThreadPool.QueueUserWorkItem(state => Serve(client)));
        }
    }
}
