using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>
/// The phone gamepads' listener: keeps each client that connects, accepted in the background. It
/// listens once; a later Run is a no-op until Stop.
/// </summary>
public class TcpHelper
{
	public List<TcpClient> clientPool = new List<TcpClient>();
	TcpListener listener;

	public void Run(int port, string ip)
	{
		if (listener != null)
			return;
		listener = new TcpListener(IPAddress.Parse(ip), port);
		listener.Start();
		TcpListener l = listener;
		Task.Run(() => Accept(l));
	}

	// Stops listening and closes the clients, so that a later Run listens again.
	public void Stop()
	{
		listener?.Stop();
		listener = null;
		lock (clientPool)
		{
			clientPool.ForEach(c => c.Close());
			clientPool.Clear();
		}
	}

	async Task Accept(TcpListener l)
	{
		while (true)
		{
			TcpClient client = await l.AcceptTcpClientAsync();
			lock (clientPool)
				clientPool.Add(client);
		}
	}
}
