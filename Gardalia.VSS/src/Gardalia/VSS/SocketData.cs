using System;
using System.CodeDom.Compiler;
using System.ServiceProcess;
using System.Threading;
using System.Xml.Serialization;
using System.Net.Sockets;

namespace Gardalia.VSS
{
	internal unsafe class SocketData
	{
		public Socket Connection;

		public byte[] RequestData;
		public int RequestOffset;

		public byte[] ResponseData;
		public int ResponseOffset;

		public sha256_context* ctx;

		public Timer timer;

		public SocketData(Socket conn)
		{
			Connection = conn;
			RequestData = new byte[8192];
			RequestOffset = 0;
			// Fires first after 60 seconds and then every 60 seconds; nothing shown resets it on
			// traffic, so the connection is closed a minute after creation.
			timer = new Timer(new TimerCallback(TimerCallback), null, 60000, 60000);
		}

		private void ReleaseResources()
		{
			if(Connection != null) {
				Connection.Close();
				if(Connection != null)
					Connection.Dispose();
				Connection = null;
			}
			if(RequestData != null)
				RequestData = null;
			if(ResponseData != null)
				ResponseData = null;
			if (ctx != null)
				Module1.delete((void*)ctx);
			if (timer != null)
				timer.Dispose();
		}

		public void Terminate()
		{
			ManualResetEvent mre = new ManualResetEvent(false);
			if (timer != null)
			{
				// Stops further firings before disposal so no new idle close is queued.
				timer.Change(Timeout.Infinite, Timeout.Infinite);
				// Dispose with a wait handle returns at once; the handle is signaled once queued
				// callbacks finish, and is waited on so that it can be closed.
				timer.Dispose(mre);
				mre.WaitOne();
				timer = null;
			}
			mre.Close();
			if (Connection != null)
			{
				Connection.Close();
				Connection = null;
			}
		}

		private void TimerCallback(Object state)
		{
			// Runs on a thread-pool thread and may race with Terminate, which sets Connection to
			// null, so the field is read once.
			Connection?.Close();
		}

		protected virtual void Dispose(bool disposing)
		{
			// Explicit disposal and the finalizer both release the resources.
			ReleaseResources();
		}
	}
}
