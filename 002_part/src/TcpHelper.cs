using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>
/// The phone gamepads' listener: keeps each client that connects, accepted in the background. It
/// listens once; a later Run is a no-op.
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
		Task.Run(Accept);
	}

	async Task Accept()
	{
		while (true)
		{
			TcpClient client = await listener.AcceptTcpClientAsync();
			lock (clientPool)
				clientPool.Add(client);
		}
	}
}
