/*
 * Plain data holder for one part: two four-entry movement arrays, block coordinates, an index, and
 * links to its transform and Part_Script.
 */
using UnityEngine; 


public class Part {
  public int[] allowedMovement = new int[4];
  public int[] interPartsMovement = new int[4];

  public int blockX, blockY, index;    
  public Transform myTransform;
  public Part_Script myPartScript;

  public Part(){
    allowedMovement = new int[4];
    interPartsMovement = new int[4];
    blockX = 0;
    blockY = 0;
    index = 0;
    myTransform = null;
  }

	/// <summary>
	/// Prints the four allowedMovement entries followed by blockX and blockY, for example "1 0 0 1
	/// 3 2".
	/// </summary>
	public override string ToString (){
		return allowedMovement[0] + " " + allowedMovement[1] + " " + allowedMovement[2] + " " + allowedMovement[3] + " " + blockX + " "+blockY;
	}
}
