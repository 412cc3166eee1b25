using System;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FlyingWormConsole3
{
	/// <summary>
	/// Console pro remote server. Enables runtime connection and interpretation of the log.
	/// Add this component to your listening server object.
	/// </summary>
	// Warning! This file is part of the Console Pro package, direct changes to it will be lost when updates are applied! Instead copy to the project folder and rename it.
	public class ConsoleProRemoteServer : MonoBehaviour
	{
		/// <summary>
		/// The port is kept even though Awake only logs.
		/// </summary>
		public int port = 51000;

		/// <summary>
		/// Use NATPunchThrough to connect to unity player outside of LAN. Don't touch if you don't know what it is.
		/// </summary>
		public bool	useNATPunch = false;

		/// <summary>
		/// This build only logs a message and never opens a socket, so port and useNATPunch have no
		/// effect.
		/// </summary>
		public void	Awake()
		{
			Debug.Log("Console Pro Remote Server is disabled in release mode, please use a Development build or define DEBUG to use it");

		}

    }
}
