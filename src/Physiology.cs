using System;
using UnityEngine;

//class name is the same as the class file name and folder location - else serious bugs appear!

[Serializable]
public class Physiology:PhysiologyBase{	

		/// <summary>
		/// Empty override; the work lives in PhysiologyBase.
		/// </summary>
		public override void Main () {
	}
	
}
