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
				// The first adapter that is not loopback or tunnel and reports a physical
				// address is the one returned.
				if(adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
				   adapter.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
					continue;
				string addr = adapter.GetPhysicalAddress ().ToString();
				if(string.IsNullOrEmpty(addr))
					continue;
				macAddr = addr;
				break;
			}
			return macAddr;
		}
	}
}
