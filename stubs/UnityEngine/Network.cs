// Plain stand-in for the Unity engine (which is not rebuilt here): legacy networking (Network, NetworkView, RPCs, ids, players, enums).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }
	public enum RPCMode { Server = 0, Others = 1, All = 2, OthersBuffered = 5, AllBuffered = 6 }
	public enum NetworkDisconnection { Disconnected = 19, LostConnection = 20 }
	public enum NetworkStateSynchronization { Off = 0, ReliableDeltaCompressed = 1, Unreliable = 2 }
	public enum NetworkConnectionError
	{
		AlreadyConnectedToAnotherServer = -1, NoError = 0, ConnectionFailed = 15,
		TooManyConnectedPlayers = 18, InvalidPassword = 23
	}
	public enum ConnectionTesterStatus
	{
		Error = -2, Undetermined = -1, PublicIPIsConnectable = 2, PublicIPPortBlocked = 3, PublicIPNoServerStarted = 4,
		LimitedNATPunchthroughPortRestricted = 5, LimitedNATPunchthroughSymmetric = 6, NATpunchthroughFullCone = 7,
		NATpunchthroughAddressRestrictedCone = 8
	}

	[AttributeUsage(AttributeTargets.Method, Inherited = true)]
	public class RPC : Attribute { }

	public struct NetworkPlayer
	{
		internal int index;
		public string ipAddress;
		public int port;
		public string guid;
		internal NetworkPlayer(int index, string ip, int port, string guid) { this.index = index; ipAddress = ip; this.port = port; this.guid = guid; }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override bool Equals(object o) { return o is NetworkPlayer && this == (NetworkPlayer)o; }
		public override int GetHashCode() { return index; }
		public override string ToString() { return index.ToString(); }
	}

	public struct NetworkViewID
	{
		internal int id, ownerIndex;
		internal bool scene;
		public static NetworkViewID unassigned { get { return new NetworkViewID(); } }
		public NetworkPlayer owner { get { return new NetworkPlayer(ownerIndex, "127.0.0.1", 0, ""); } }
		public bool isMine { get { return ownerIndex == Network.player.index; } }
		public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.id == b.id && a.scene == b.scene; }
		public static bool operator !=(NetworkViewID a, NetworkViewID b) { return !(a == b); }
		public override bool Equals(object o) { return o is NetworkViewID && this == (NetworkViewID)o; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return id == 0 ? "Unassigned" : (scene ? "SceneID: " : "AllocatedID: ") + id; }
	}

	public struct NetworkMessageInfo
	{
		public NetworkPlayer sender;
		public double timestamp;
		public NetworkView networkView;
	}

	public class NetworkView : Behaviour
	{
		public Component observed;
		public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
		public int group;
		internal NetworkViewID id;

		// Views laid out by a scene get a scene id owned by the server the first time it is asked for.
		public NetworkViewID viewID
		{
			get { if (id.id == 0) { id.id = ++Network.lastViewID; id.scene = true; } return id; }
			set { id = value; }
		}
		public bool isMine { get { return viewID.isMine; } }
		public NetworkPlayer owner { get { return viewID.owner; } }

		// No peer carries traffic: the call runs here at once when the mode includes this peer, and nowhere else.
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer)) Run(name, args);
		}
		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			if (target == Network.player) Run(name, args);
		}

		void Run(string name, object[] args)
		{
			bool found = false;
			foreach (Component c in gameObject.GetComponents(typeof(MonoBehaviour)))
			{
				MethodInfo m = null;
				for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && Attribute.IsDefined(mi, typeof(RPC), true)) { m = mi; break; }
				if (m == null) continue;
				found = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] a = args ?? new object[0];
				if (ps.Length == a.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo))
				{
					Array.Resize(ref a, a.Length + 1);
					a[a.Length - 1] = Network.Info(this);
				}
				Engine.CallMessage(c, name, a);
			}
			if (!found) Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + gameObject.name + "'");
		}
	}

	public static class Network
	{
		internal static int lastViewID;
		static NetworkPeerType peer = NetworkPeerType.Disconnected;
		static NetworkPlayer me = new NetworkPlayer(0, "127.0.0.1", 0, System.Guid.NewGuid().ToString("N"));
		static NetworkPlayer[] links = new NetworkPlayer[0];
		static bool queueRunning = true;
		static List<object[]> held = new List<object[]>();
		static string password = "";
		internal static bool useNat;

		public static NetworkPeerType peerType { get { return peer; } }
		public static bool isServer { get { return peer == NetworkPeerType.Server; } }
		public static bool isClient { get { return peer == NetworkPeerType.Client; } }
		public static NetworkPlayer player { get { return me; } }
		public static NetworkPlayer[] connections { get { return (NetworkPlayer[])links.Clone(); } }
		public static int maxConnections;
		public static string incomingPassword
		{
			get { return password; }
			set { password = value ?? ""; MasterServer.Rewrite(); }
		}

		// Network messages arrive at the end of the frame, and wait while the queue is stopped.
		public static bool isMessageQueueRunning
		{
			get { return queueRunning; }
			set { queueRunning = value; }
		}

		static void Send(string message, params object[] args)
		{
			held.Add(new object[] { message, args });
		}

		internal static void Deliver()
		{
			while (queueRunning && held.Count > 0)
			{
				object[] m = held[0];
				held.RemoveAt(0);
				Engine.BroadcastAll((string)m[0], (object[])m[1]);
			}
		}

		internal static NetworkMessageInfo Info(NetworkView view)
		{
			NetworkMessageInfo info = new NetworkMessageInfo();
			info.sender = me;
			info.timestamp = Time.time;
			info.networkView = view;
			return info;
		}

		// The connection test answers from STANDIN_NAT_STATUS ("Status" or "Status,StatusOfNatProbe").
		static ConnectionTesterStatus Tested(int part)
		{
			string[] s = (Environment.GetEnvironmentVariable("STANDIN_NAT_STATUS") ?? "").Split(',');
			ConnectionTesterStatus r;
			if (Enum.TryParse(s[Math.Min(part, s.Length - 1)].Trim(), true, out r)) return r;
			return part > 0 ? Tested(0) : ConnectionTesterStatus.PublicIPIsConnectable;
		}
		public static ConnectionTesterStatus TestConnection() { return Tested(0); }
		/// <summary>
		/// The forceTest flag is ignored, and the status is final at once, unlike Unity, whose test
		/// runs in the background and reports Undetermined until it ends.
		/// </summary>
		public static ConnectionTesterStatus TestConnection(bool forceTest) { return Tested(0); }
		public static ConnectionTesterStatus TestConnectionNAT() { return Tested(1); }
		/// <summary>
		/// This comes only from the test status name, so with STANDIN_NAT_STATUS unset it is true;
		/// Unity checks this machine's network interfaces instead.
		/// </summary>
		public static bool HavePublicAddress() { return Tested(0).ToString().StartsWith("PublicIP"); }

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (peer != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			peer = NetworkPeerType.Server;
			maxConnections = connections;
			Network.useNat = useNat;
			// No socket is opened on listenPort, unlike Unity; the port is only kept on this
			// player.
			me = new NetworkPlayer(0, "127.0.0.1", listenPort, me.guid);
			// No client ever reaches this server, so its connection list stays empty and
			// OnPlayerConnected is never sent, unlike Unity.
			links = new NetworkPlayer[0];
			Send("OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		// Connects to a host of the master-server list (by guid, or by address and port) when its password matches.
		public static NetworkConnectionError Connect(string GUID, string password) { return Join(GUID, null, 0, password); }
		public static NetworkConnectionError Connect(string IP, int remotePort, string password) { return Join(null, IP, remotePort, password); }

		static NetworkConnectionError Join(string guid, string ip, int port, string pass)
		{
			if (peer != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			HostData host = null;
			foreach (HostData h in MasterServer.ReadHosts(false))
				if (guid != null ? h.guid == guid : (h.port == port && Array.IndexOf(h.ip, ip) >= 0)) host = h;
			NetworkConnectionError e = NetworkConnectionError.NoError;
			if (host == null) e = NetworkConnectionError.ConnectionFailed;
			else if (host.password != (pass ?? "")) e = NetworkConnectionError.InvalidPassword;
			else if (host.connectedPlayers >= host.playerLimit) e = NetworkConnectionError.TooManyConnectedPlayers;
			if (e != NetworkConnectionError.NoError)
			{
				Send("OnFailedToConnect", e);
				return NetworkConnectionError.NoError;
			}
			peer = NetworkPeerType.Client;
			me = new NetworkPlayer(1, "127.0.0.1", 0, me.guid);
			links = new NetworkPlayer[] { new NetworkPlayer(0, host.ip[0], host.port, host.guid) };
			Send("OnConnectedToServer");
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect() { Disconnect(200); }
		/// <summary>
		/// The timeout is ignored; Unity uses it as the wait for the disconnect notice.
		/// </summary>
		public static void Disconnect(int timeout)
		{
			if (peer == NetworkPeerType.Disconnected) return;
			if (peer == NetworkPeerType.Server) MasterServer.UnregisterHost();
			peer = NetworkPeerType.Disconnected;
			me = new NetworkPlayer(0, "127.0.0.1", 0, me.guid);
			links = new NetworkPlayer[0];
			Send("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			Object made = Object.Instantiate(prefab, position, rotation);
			GameObject go = made is Component ? ((Component)made).gameObject : made as GameObject;
			if (go == null) return made;
			NetworkView first = null;
			foreach (Component c in go.GetComponentsInChildren(typeof(NetworkView)))
			{
				NetworkView v = (NetworkView)c;
				v.group = group;
				v.id = new NetworkViewID();
				v.id.id = ++lastViewID;
				v.id.ownerIndex = me.index;
				if (first == null) first = v;
			}
			foreach (Component c in go.GetComponents(typeof(MonoBehaviour)))
				Engine.CallMessage(c, "OnNetworkInstantiate", new object[] { Info(first) });
			return made;
		}

		/// <summary>
		/// Only the local object is destroyed, unlike Unity, which destroys it on every connected
		/// peer.
		/// </summary>
		public static void Destroy(Object gameObject)
		{
			Object.Destroy(gameObject is Component ? ((Component)gameObject).gameObject : gameObject);
		}

		public static void DestroyPlayerObjects(NetworkPlayer playerID)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				NetworkView v = go.GetComponent(typeof(NetworkView)) as NetworkView;
				if (v != null && !v.id.scene && v.id.id != 0 && v.id.ownerIndex == playerID.index) Object.Destroy(go);
			}
		}

		// Buffered calls are never kept (no peer would replay them), so there is nothing to remove.
		public static void RemoveRPCs(NetworkPlayer playerID) { }
		public static void RemoveRPCs(NetworkViewID viewID) { }
	}
}
