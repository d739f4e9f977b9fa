using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>
/// The phone gamepads' listener: keeps each client that connects, accepted in the background, until
/// its connection ends. It listens once; a later Run is a no-op until Stop.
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
			_ = Watch(client);
		}
	}

	// A client leaves the pool, closed, when its connection ends.
	async Task Watch(TcpClient client)
	{
		byte[] buffer = new byte[256];
		try
		{
			while (await client.GetStream().ReadAsync(buffer, 0, buffer.Length) > 0) { }
		}
		catch (Exception) { }
		lock (clientPool)
			clientPool.Remove(client);
		client.Close();
	}
}
