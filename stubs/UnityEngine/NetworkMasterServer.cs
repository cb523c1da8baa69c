// Plain stand-in for the Unity engine (which is not rebuilt here): the master server, kept as a host list in a file on this machine.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum MasterServerEvent
	{
		RegistrationFailedGameName = 0, RegistrationFailedGameType = 1, RegistrationFailedNoServer = 2,
		RegistrationSucceeded = 3, HostListReceived = 4
	}

	public class HostData
	{
		public bool useNat;
		public string gameType;
		public string gameName;
		public int connectedPlayers;
		public int playerLimit;
		public string[] ip;
		public int port;
		public bool passwordProtected;
		public string comment;
		public string guid;
		internal string password;
		internal int pid;
	}

	// Hosts are lines of escaped fields in the file named by STANDIN_MASTER_SERVER (else <DataFolder>/masterserver.txt),
	// shared by every run on this machine; a host whose process is gone is dropped.
	public static class MasterServer
	{
		public static bool dedicatedServer;
		static string[] registered;
		static HostData[] list = new HostData[0];
		static readonly int self = Environment.ProcessId;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("STANDIN_MASTER_SERVER") ?? Path.Combine(Engine.DataFolder, "masterserver.txt"); }
		}

		static bool Alive(int pid)
		{
			if (pid == self) return true;
			try { return !Process.GetProcessById(pid).HasExited; } catch (Exception) { return false; }
		}

		// Reads the live hosts; with a change, drops this run's entry and adds `mine` (if any), then writes the file back.
		internal static List<HostData> ReadHosts(bool change, HostData mine = null)
		{
			string path = FilePath;
			List<HostData> hosts = new List<HostData>();
			bool dropped = false;
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					string[] f = line.Split('\t');
					if (f.Length < 12) continue;
					for (int i = 0; i < f.Length; i++) f[i] = Uri.UnescapeDataString(f[i]);
					HostData h = new HostData();
					h.pid = int.Parse(f[0]); h.guid = f[1]; h.gameType = f[2]; h.gameName = f[3]; h.comment = f[4];
					h.connectedPlayers = int.Parse(f[5]); h.playerLimit = int.Parse(f[6]); h.password = f[7];
					h.ip = f[8].Split(','); h.port = int.Parse(f[9]); h.useNat = f[10] == "1"; h.passwordProtected = f[11] == "1";
					if (!Alive(h.pid) || (change && h.pid == self)) dropped = true;
					else hosts.Add(h);
				}
			if (mine != null) hosts.Add(mine);
			if (dropped || mine != null)
			{
				List<string> lines = new List<string>();
				foreach (HostData h in hosts)
				{
					string[] f = { h.pid.ToString(), h.guid, h.gameType, h.gameName, h.comment, h.connectedPlayers.ToString(),
						h.playerLimit.ToString(), h.password, string.Join(",", h.ip), h.port.ToString(), h.useNat ? "1" : "0",
						h.passwordProtected ? "1" : "0" };
					for (int i = 0; i < f.Length; i++) f[i] = Uri.EscapeDataString(f[i] ?? "");
					lines.Add(string.Join("\t", f));
				}
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
				// Written beside and moved over, so that a reader never sees it half-written.
				File.WriteAllLines(path + "." + self, lines);
				File.Move(path + "." + self, path, true);
			}
			return hosts;
		}

		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			if (!Network.isServer)
			{
				Engine.BroadcastAll("OnMasterServerEvent", MasterServerEvent.RegistrationFailedNoServer);
				return;
			}
			registered = new string[] { gameTypeName, gameName, comment };
			if (Rewrite()) Engine.BroadcastAll("OnMasterServerEvent", MasterServerEvent.RegistrationSucceeded);
		}

		// Writes this run's host entry again (after a registration or a password change).
		internal static bool Rewrite()
		{
			if (registered == null) return true;
			HostData h = new HostData();
			int extra = dedicatedServer ? 0 : 1;
			h.pid = self; h.guid = Network.player.guid; h.gameType = registered[0]; h.gameName = registered[1];
			h.comment = registered[2]; h.connectedPlayers = Network.connections.Length + extra;
			h.playerLimit = Network.maxConnections + extra; h.password = Network.incomingPassword;
			h.passwordProtected = h.password != ""; h.ip = new string[] { "127.0.0.1" }; h.port = Network.player.port;
			h.useNat = Network.useNat;
			return Reach(true, h) != null;
		}

		static List<HostData> Reach(bool change, HostData mine)
		{
			try { return ReadHosts(change, mine); }
			catch (Exception e)
			{
				Debug.Log("Master server file not reachable: " + e.Message);
				Engine.BroadcastAll("OnFailedToConnectToMasterServer", NetworkConnectionError.ConnectionFailed);
				return null;
			}
		}

		public static void UnregisterHost()
		{
			if (registered == null) return;
			registered = null;
			Reach(true, null);
		}

		public static void RequestHostList(string gameTypeName)
		{
			List<HostData> hosts = Reach(false, null);
			if (hosts == null) return;
			hosts.RemoveAll(h => h.gameType != gameTypeName);
			list = hosts.ToArray();
			Engine.BroadcastAll("OnMasterServerEvent", MasterServerEvent.HostListReceived);
		}

		public static HostData[] PollHostList() { return list; }
		public static void ClearHostList() { list = new HostData[0]; }
	}
}
