/*
 * Acts as a MonoBehaviour whose Start and Update hooks are empty, so it does no work.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;

public class ThreeHandController : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
