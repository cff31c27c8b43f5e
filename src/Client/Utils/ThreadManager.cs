using UnityEngine;
using System.Threading;


namespace Client.Utils{
	/// <summary>
	/// 多线程管理
	/// </summary>
	public class ThreadManager:Client.Utils.Singleton<ThreadManager>
	{
		/// <summary>
		/// 启动一个线程
		/// </summary>
		/// <returns>
		/// The Thread.
		/// </returns>
		public Thread StartThread(ThreadStart start)
		{
			Thread thread = new Thread (start);
			thread.Start ();
			return thread;
		}

		/// <summary>
		/// 关闭一个线程
		/// </summary>
		public void StopThread(Thread thread)
		{
			if (thread != null) 
			{
				// Abort raises ThreadAbortException in the target thread. A null handle is
				// ignored.
				thread.Abort();
			}
		}
	}
}
