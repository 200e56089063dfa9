using UnityEngine;

// an action handed to a character's action manager; a value, so one can be given to several characters
public struct TCharAction
{
	public ECharActions		Action;
	public Vector3			Destination;
	public CCoverEnvelope	DestCoverEnv;
	public bool				FocusCameraFirst;
	public int				APCost;
	public bool				CanInterruptCurrAction;
}
