/*
 * Serializable grid description holding per-cell boolean flags in two array sets, suffixed R and
 * S, plus a treeStar byte.
 */
using System;

[Serializable]
public class Map
{
	public bool[,] topR;

	public bool[,] leftR;

	public bool[,] rightR;

	public bool[,] bottomR;

	public bool[,] topLeftR;

	public bool[,] spaceR;

	public bool[,] batterryS;

	public bool[,] bulbS;

	public bool[,] isStaticS;

	public bool[,] topS;

	public bool[,] leftS;

	public bool[,] rightS;

	public bool[,] bottomS;

	public bool[,] topLeftS;

	public bool[,] spaceS;

	public byte treeStar;
}
