/*
 * Reads raw text from a device's network stream, guarded by a mutex so that only one thread reads
 * at a time. ReadMessage polls until data arrives or the timeout passes, then drains everything
 * currently available and returns it as Latin-1 text, one character per byte. The shorter
 * overloads supply the default timeout or discard the source name.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Text;

namespace garbenia.device.sdk
{
	public class TcpMessageReader : IMessageReader
	{
		/// <summary>
		/// Milliseconds waited by the overloads that take no timeout.
		/// </summary>
		private const int DEFAULT_TIMEOUT = 5000;
		private readonly String sourceName;
		private readonly Mutex streamLock = new Mutex();
		private readonly NetworkStream deviceStream;
		public TcpMessageReader(NetworkStream stream)
		{
			this.deviceStream = stream;
			this.sourceName   = "N/A";
		} //TcpMessageReader

		public TcpMessageReader(NetworkStream stream, String source)
		{
			this.deviceStream = stream;
			this.sourceName   = source;
		} //TcpMessageReader

		public String ReadMessage(out String source,
								  int timeout)
		{
			this.streamLock.WaitOne();

			source = this.sourceName;
			String ret = null;
			try
			{
				int time = 0;
				while (!this.deviceStream.DataAvailable)
				{
				    // A negative timeout skips the countdown, so the loop waits until data
				    // arrives. Otherwise it sleeps in 10 ms steps: a timeout of 25 checks after
				    // 10, 20 and 30 ms and stops there, and a timeout of 0 still sleeps once.
				    if (timeout >= 0)
				    {
					    Thread.Sleep(10);
					    time += 10;
					    if (time >= timeout)
					    {
						    break;
					    } //if
				    } //if
				} //while

				if (this.deviceStream.DataAvailable)
				{
					byte[] buffer = new byte[256];
					// Null is returned when nothing arrived in time; switching to an empty string
					// marks that data was seen.
					ret = String.Empty;
					//read in the bytes until the device has sent no more
					do
					{
						int count = this.deviceStream.Read(buffer,
														   0,
														   buffer.Length);
						//convert the bytes read to a string
						ret += System.Text.Encoding.Latin1.GetString(buffer, 0, count);
					} while (this.deviceStream.DataAvailable);
				} //if
			} //try
			finally
			{
				this.streamLock.ReleaseMutex();
			} //finally

			return ret;
		} //ReadMessage

		public String ReadMessage(out String source)
		{
			return this.ReadMessage(out source,
									TcpMessageReader.DEFAULT_TIMEOUT);
		} //ReadMessage

		public String ReadMessage()
		{
			String source;
			return this.ReadMessage(out source,
									TcpMessageReader.DEFAULT_TIMEOUT);
		} //ReadMessage

		public String ReadMessage(int timeout)
		{
			String source;
			return this.ReadMessage(out source,
									timeout);
		} //ReadMessage()
	} //class TcpMessageReader
} //namespace garbenia.device.sdk
