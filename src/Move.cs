using UnityEngine;



public class Move
{
	public RTBObject moveObject;

	public bool isX;

	public bool isUpper;

	public Move back;

	public Move(RTBObject moveObject, bool isX, bool isUper)
	{
		this.moveObject = moveObject;
		this.isX = isX;
		isUpper = isUper;
	}

	public Move MoveBack()
	{
		return back;
	}

	public Move Moving(RTBObject moveObject, bool isX, bool isUper)
	{
		Move move = new Move(moveObject, isX, isUper);
		move.back = this;
		return move;
	}

	public static implicit operator bool(Move exits)
	{
		if (exits == null)
		{
			return false;
		}
		return true;
	}
}
