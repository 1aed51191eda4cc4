using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Syncr
{
    /// <summary>
    /// The local channel to the companion programs: every line broadcast reaches every connected
    /// client.
    /// </summary>
    public class SilentRunner
    {
        public const int Port = 47800;

        readonly Action onLoad;
        TcpListener listener;
        readonly List<StreamWriter> clients = new List<StreamWriter>();

        public SilentRunner(Action onLoad)
        {
            this.onLoad = onLoad;
        }

        public void Init()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            listener.BeginAcceptTcpClient(Accept, null);
            onLoad();
        }

        void Accept(IAsyncResult result)
        {
            try
            {
                var client = listener.EndAcceptTcpClient(result);
                lock (clients)
                    clients.Add(new StreamWriter(client.GetStream()) { AutoFlush = true });
                listener.BeginAcceptTcpClient(Accept, null);
            }
            catch (ObjectDisposedException)
            {
                // The listener was closed.
            }
        }

        public void BroadcastMessage(string text)
        {
            lock (clients)
                foreach (var client in clients)
                    client.WriteLine(text);
        }

        public void Close()
        {
            lock (clients)
                foreach (var client in clients)
                    client.Close();
            listener.Stop();
        }

        /// <summary>
        /// Starts name.exe from the player's folder, without a window.
        /// </summary>
        public static void StartProcess(string name)
        {
            Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".exe"))
            {
                UseShellExecute = false,
                CreateNoWindow = true
            });
        }
    }
}
