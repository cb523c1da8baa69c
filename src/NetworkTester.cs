/*
 * While doConnectionTester is set, polls the network connection test on every GUI pass and shows a
 * label for the current status. When a public IP is detected but cannot be reached, a NAT test is
 * started once. The doneProbingPublicIP flag stops it from restarting on later passes. The button
 * clears that flag and forces a fresh test.
 */
using System;
using UnityEngine;

[Serializable]
public class NetworkTester : MonoBehaviour
{
  private bool ignoreNATHosts;

  private bool doneProbingPublicIP;

  private int serverPort;

  /// <summary>
  /// This is off by default, so nothing is tested or drawn until it is turned on.
  /// </summary>
  public bool doConnectionTester;


  public NetworkTester()
  {
    this.serverPort = 38038;
    return;
  }

  public virtual void OnGUI()
  {
    if (this.doConnectionTester)
    {
      // OnGUI can run several times per frame, once for layout and once for repaint, so this test
      // is polled many times. The Undetermined label shows until it finishes.
      ConnectionTesterStatus connectionTesterStatus = Network.TestConnection();
      if (connectionTesterStatus == ConnectionTesterStatus.Error)
      {
        GUILayout.Label("Unknown problem determining NAT capabilities.", new GUILayoutOption[0]);
      }
      else if (connectionTesterStatus == ConnectionTesterStatus.Undetermined)
      {
        GUILayout.Label("Test result undetermined, still in progress.", new GUILayoutOption[0]);
      }
      else if (connectionTesterStatus == ConnectionTesterStatus.PublicIPIsConnectable)
      {
        GUILayout.Label("Public IP address detected and game listen port is accessible to the internet.", new GUILayoutOption[0]);
      }
      else if (connectionTesterStatus == ConnectionTesterStatus.PublicIPPortBlocked)
      {
        GUILayout.Label("Public IP address detected but the port is not connectable from the internet.", new GUILayoutOption[0]);
        // The flag keeps the NAT test to one start per test cycle instead of one per GUI pass.
        if (!this.doneProbingPublicIP)
        {
          connectionTesterStatus = Network.TestConnectionNAT();
          this.doneProbingPublicIP = true;
        }
      }
      else if (connectionTesterStatus == ConnectionTesterStatus.PublicIPNoServerStarted)
      {
        GUILayout.Label("Public IP address detected but server is not initialized and no port is listening.  Server must be started to check server accessibility", new GUILayoutOption[0]);
        if (!this.doneProbingPublicIP)
        {
          connectionTesterStatus = Network.TestConnectionNAT();
          this.doneProbingPublicIP = true;
        }
      }
      else if (connectionTesterStatus == ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted)
      {
        GUILayout.Label("Port-restricted NAT type, can do NAT punchthrough to everyone except symmetric.", new GUILayoutOption[0]);
      }
      else if (connectionTesterStatus == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric)
      {
        GUILayout.Label("Symmetric NAT type, cannot do NAT punchthrough to other symmetric types nor port restricted type.", new GUILayoutOption[0]);
        // This is set only for symmetric NAT. Neither the retest button nor any other status
        // clears it.
        this.ignoreNATHosts = true;
      }
      else if (connectionTesterStatus == ConnectionTesterStatus.NATpunchthroughFullCone)
      {
        GUILayout.Label("Full cone type, NAT punchthrough fully supported.", new GUILayoutOption[0]);
      }
      else if (connectionTesterStatus == ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone)
      {
        GUILayout.Label("Address-restricted cone type, NAT punchthrough fully supported.", new GUILayoutOption[0]);
      }
      // Clearing the flag lets the next public-IP result probe NAT again. Passing true to
      // TestConnection forces a new test instead of returning the cached result.
      if (GUILayout.Button("Retest connection", new GUILayoutOption[0]))
      {
        Debug.Log("Redoing connection test");
        this.doneProbingPublicIP = false;
        connectionTesterStatus = Network.TestConnection(true);
      }
    }
    return;
  }

  public virtual void Main()
  {
    return;
  }

}
