using UnityEngine;

/// <summary>
/// Spins the object by one-finger drag and lets it coast with damping after release.
/// </summary>
public class ModelSpin : MonoBehaviour 
{
	private Vector2 lastTouchPos;	
	private int staticTouchCount = 0;
	public float rotationRate = 0.2f;  // The rate of rotation, in degrees per second.
	private float rotationDampening = 0.95f; // The dampening rate of rotation.
	private float rotationSpeedX = 0.0f; // The currentSpeed. Used for coasting.
	private float rotationSpeedY = 0.0f; // The currentSpeed. Used for coasting.
	
	private bool touchSpinActive = false;
	
	// Use this for initialization
	void Start() 
	{
	}
	
	// Update is called once per frame
	void Update() 
	{
		if( Input.touchCount == 1 )
		{
			Touch touch = Input.touches[0];
			
			touchSpinActive = true;
			if (touch.phase == TouchPhase.Moved)
			{
				staticTouchCount = 0;
				// The ratio between a point moved and the rotation value should be roughly controllable.
				rotationSpeedX = (touch.position.x - lastTouchPos.x)*rotationRate;
				rotationSpeedY = (touch.position.y - lastTouchPos.y)*rotationRate;
				lastTouchPos.x = touch.position.x;
				lastTouchPos.y = touch.position.y;
			}
			else if( touch.phase == TouchPhase.Began )
			{
				lastTouchPos.x = touch.position.x;
				lastTouchPos.y = touch.position.y;
			}
			else if( touch.phase == TouchPhase.Stationary )
			{
				// Holding the finger still for more than one frame stops the spin. Lifting it
				// after stillness also stops it.
				staticTouchCount++;
				if( staticTouchCount > 1 )
				{
					touchSpinActive = false;
				}
			}
			else if( touch.phase == TouchPhase.Ended && staticTouchCount > 0 )
			{
				staticTouchCount = 0;
				touchSpinActive = false;
			}
		}
		
		if( touchSpinActive )
		{
			transform.Rotate(rotationSpeedY, rotationSpeedX, 0, Space.World);
			// Damping by 0.95 each frame. For example, 2 degrees per frame falls below the stop
			// threshold (square < 0.05, about 0.22) after roughly 43 frames.
			rotationSpeedX *= rotationDampening;
			rotationSpeedY *= rotationDampening;
			if( (rotationSpeedX*rotationSpeedX < 0.05) && (rotationSpeedY*rotationSpeedY < 0.05 ) )
			{
				touchSpinActive = false;
			}
		}
	}
	
}
