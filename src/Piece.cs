/*
 * Holds a piece's block coordinates, current and original index, and Transform. The parameterless
 * constructor zeroes them and leaves the Transform null.
 */
using UnityEngine;

public class Piece
{
	public int blockX; 
	public int blockY;
	public int index;
	public int originalIndex;
	public Transform myTransform;
	
	public Piece()
	{
		blockX = 0;
		blockY = 0;
		index = 0;
		originalIndex = 0;
		myTransform = null;
	}
	
	public Piece(int bX, int bY, int ind, int origInd, Transform tr)
	{
		blockX = bX;
		blockY = bY;
		index = ind;
		originalIndex = origInd;
		myTransform = tr;
	}
}
