/*
 * Captures a 10 by 10 grid of screenshots. A coroutine started from Start first raises the
 * terrain's full-detail tree count. It then moves "The Camera" across the grid, keeping its
 * height. Each capture goes into a folder for its row, with a wait after each one.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cs : MonoBehaviour
{
  private string path;

  public string baseName;

  public string folder;

  private string filename;

  private GameObject cam;

  private string foldername;


  public cs()
  {
    this.path = string.Empty;
    this.baseName = "WolfQuest_Tree_Shadow_Tile";
    this.folder = "Tree_Shadow_Tiles";
    this.filename = string.Empty;
  }

  public virtual IEnumerator Start()
  {
    ((Terrain)UnityEngine.Object.FindObjectOfType(typeof(Terrain))).treeMaximumFullLODCount = 1000;
    this.cam = GameObject.Find("The Camera");
    // The path is empty, so baseName becomes "WolfQuest_Tree_Shadow_Tile_". Each Start appends
    // another underscore.
    this.baseName = RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.path, this.baseName), "_");
    MonoBehaviour.print("Starting tile set");
    int i = 0;
    while (i < 10)
    {
      this.foldername = RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.folder, "_row"), i);
      // The folder path is relative to the working directory. CreateDirectory does nothing if the
      // folder already exists.
      System.IO.Directory.CreateDirectory(this.foldername);
      int j = 0;
      while (j < 10)
      {
        Vector3 position = this.cam.transform.position;
        // The cells are 200 units apart, each centred 100 units in. For example, row 3 and column
        // 7 give z = 700 and x = 1500.
        position.z = checked(100 + i * 200);
        this.cam.transform.position = position;

        position = this.cam.transform.position;
        position.x = checked(100 + j * 200);
        this.cam.transform.position = position;
        // For example, row 3, column 7 gives "WolfQuest_Tree_Shadow_Tile__row3_column7.png".
        this.filename = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.baseName, "_row"), i), "_column"), j), ".png");
        MonoBehaviour.print(RuntimeServices.op_Addition("Tile: ", this.filename));
        Application.CaptureScreenshot(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.foldername, "/"), this.filename));
        // CaptureScreenshot writes the image at the end of the frame, so the wait keeps the camera
        // still until the capture is done.
        yield return new WaitForSeconds(0.5f);
        j = checked(j + 1);
      }
      i = checked(i + 1);
    }
    MonoBehaviour.print("Tile set finished");
  }

  public virtual void Main()
  {
    return;
  }

}
