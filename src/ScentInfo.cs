/*
 * A component deriving from ScentInfoBase that adds only an empty Main.
 */
using System;
using UnityEngine;

[Serializable]
public class ScentInfo : ScentInfoBase
{

  public ScentInfo()
  {
    return;
  }

  public virtual void Main()
  {
    return;
  }

}
