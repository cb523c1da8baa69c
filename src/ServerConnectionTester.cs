/*
 * Runs the network connection test and turns its status into a message, a serverOK flag and a log
 * line for server or client. StillTesting reports whether the stored result is Undetermined.
 * Repeated calls to TestConnectionAndSetNAT are needed until that check returns false. A public-IP
 * result that cannot be reached starts a single NAT probe, and the probe's result replaces
 * natCapable.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ServerConnectionTester : MonoBehaviour
{
  private bool ignoreNATHosts;

  private int serverPort;

  public ConnectionTesterStatus natCapable;

  public bool serverOK;

  public string statusString;

  public bool skipTest;

  public bool doneProbingPublicIP;


  /// <summary>
  /// True only when the last stored status is Undetermined.
  /// </summary>
  public virtual bool StillTesting()
  {
    return this.natCapable == ConnectionTesterStatus.Undetermined;
  }

  public ServerConnectionTester()
  {
    this.serverPort = 38038;
    this.statusString = string.Empty;
  }

  public virtual void TestConnectionAndSetNAT(bool retest, GameType gtype)
  {
    // Skipping leaves natCapable and serverOK as they were.
    if (this.skipTest)
    {
      this.statusString = "not testing";
    }
    else
    {
      this.statusString = "Network connection test in progress...";
      // Cleared before each test, so only the success branches below can set it.
      this.serverOK = false;
      this.natCapable = Network.TestConnection(retest);
      // This snapshot picks the branch and the message. The NAT probe below may overwrite
      // natCapable, so the log can show the probe's type next to the first result's message.
      ConnectionTesterStatus status = this.natCapable;
      if (status == ConnectionTesterStatus.Error)
      {
        this.statusString = "Unknown problem determining NAT capabilities.";
      }
      else if (status == ConnectionTesterStatus.Undetermined)
      {
        this.statusString = "Test result undetermined, still in progress.";
      }
      else if (status == ConnectionTesterStatus.PublicIPIsConnectable)
      {
        this.statusString = "Public IP address detected and game listen port is accessible to the internet.";
        this.serverOK = true;
      }
      else if (status == ConnectionTesterStatus.PublicIPPortBlocked)
      {
        this.statusString = "Public IP address detected but the port is not connectable from the internet.";
        // doneProbingPublicIP is never reset in this class. Later calls skip the probe unless the
        // public field is cleared from outside.
        if (!this.doneProbingPublicIP)
        {
          this.natCapable = Network.TestConnectionNAT();
          this.doneProbingPublicIP = true;
        }
      }
      else if (status == ConnectionTesterStatus.PublicIPNoServerStarted)
      {
        this.statusString = "Public IP address detected but server is not initialized and no port is listening.  Server must be started to check server accessibility";
        if (!this.doneProbingPublicIP)
        {
          this.natCapable = Network.TestConnectionNAT();
          this.doneProbingPublicIP = true;
        }
      }
      else if (status == ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted)
      {
        this.statusString = "Port-restricted NAT type, can do NAT punchthrough to everyone except symmetric.";
        this.serverOK = true;
      }
      else if (status == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric)
      {
        this.statusString = "Symmetric NAT type, cannot do NAT punchthrough to other symmetric types nor port restricted type.";
        // Symmetric NAT leaves serverOK false, so this status is logged as not OK.
        this.ignoreNATHosts = true;
      }
      else if (status == ConnectionTesterStatus.NATpunchthroughFullCone)
      {
        this.statusString = "Full cone type, NAT punchthrough fully supported.";
        this.serverOK = true;
      }
      else if (status == ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone)
      {
        this.statusString = "Address-restricted cone type, NAT punchthrough fully supported.";
        this.serverOK = true;
      }
      // serverOK is true only for a connectable public IP and for the port-restricted, full-cone
      // and address-restricted NAT types.
      if (this.serverOK)
      {
        if (gtype == GameType.Server)
        {
          // For example: "Server OK, type: NATpunchthroughFullCone, (Full cone type, NAT
          // punchthrough fully supported.)".
          Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Server OK, type: ", this.natCapable.ToString()), ", ("), this.statusString), ")"));
        }
        else
        {
          Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Client OK, type: ", this.natCapable.ToString()), ", ("), this.statusString), ")"));
        }
      }
      else if (this.natCapable != ConnectionTesterStatus.Undetermined)
      {
        if (gtype == GameType.Server)
        {
          Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Server not OK, type: ", this.natCapable.ToString()), ", ("), this.statusString), ")"));
        }
        else
        {
          Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Client type: ", this.natCapable.ToString()), ", ("), this.statusString), ")"));
        }
      }
    }
  }

  public virtual void Main()
  {
    return;
  }

}
