/*
 * Sends a message string to a device stream as Latin-1 bytes, under a mutex so that writes from
 * several threads go out one whole message at a time.
 */
using System.IO;
using System.Text;
using System.Threading;

namespace garbenia.device.sdk
{
	public class TcpMessageWriter : IMessageWriter
	{
		private readonly Mutex streamLock = new Mutex();
		private readonly Stream deviceStream;

		public TcpMessageWriter(Stream stream)
		{
			this.deviceStream = stream;
		} //TcpMessageWriter

		public void WriteMessage(string message)
		{
			this.streamLock.WaitOne();
			try
			{
				// Latin-1 maps each character to one byte; characters outside that range become
				// the encoding's replacement character.
				byte[] writeBytes = System.Text.Encoding.Latin1.GetBytes(message);
				this.deviceStream.Write(writeBytes,
										0,
										writeBytes.Length);
			}
			finally
			{
				this.streamLock.ReleaseMutex();
			} //finally
		} //WriteMessage
	} //class TcpMessageWriter
} //namespace garbenia.device.sdk
