/*
 * Keeps the undo history as a linked list. Moving returns a new record that points back to the
 * current one, MoveBack steps to the previous one, and a null Move converts to false.
 */
using UnityEngine;



public class Move
{
	public RTBObject moveObject;

	public bool isX;

	public bool isUpper;

	public Move back;

	public Move(RTBObject moveObject, bool isX, bool isUpper)
	{
		this.moveObject = moveObject;
		this.isX = isX;
		this.isUpper = isUpper;
	}

	public Move MoveBack()
	{
		return back;
	}

	public Move Moving(RTBObject moveObject, bool isX, bool isUpper)
	{
		Move move = new Move(moveObject, isX, isUpper);
		move.back = this;
		return move;
	}

	public static implicit operator bool(Move move)
	{
		if (move == null)
		{
			return false;
		}
		return true;
	}
}
