using UnityEngine;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using UnityEngine.UI;
using DG.Tweening;

namespace client.tools
{
	public class ClientTools
	{
		
		//we save the instance of client tools as a singleton
		private static ClientTools _instances;

		public ClientTools()
		{
		}

		public static ClientTools Instances
		{
			get{
				// The instance is created lazily, on first access.
				if(_instances == null)
				{
					_instances = new ClientTools();
				}
				return _instances;
			}
		}

		public static string GetMacAddress()
		{
			// Returned unchanged when the machine reports no network adapters.
			string macAddr = string.Empty;
			System.Net.NetworkInformation.NetworkInterface[] nics = 
				System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces ();
			foreach(System.Net.NetworkInformation.NetworkInterface adapter in nics)
			{
				// Each pass overwrites the result, so the address returned is the one from the
				// last adapter enumerated.
				macAddr = adapter.GetPhysicalAddress ().ToString();
			}
			return macAddr;
		}
	}
}
