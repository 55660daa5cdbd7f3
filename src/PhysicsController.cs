using UnityEngine;

public class PhysicsController : MonoBehaviour 
{
	public static readonly Vector3 GRAVITY = new Vector3(0, -9.8f, 0);
	public const float MIVILIN_METER = 100f;

	public static void UpdatePhysicData(PhysicUpdateData physicUpdateData, bool useGravity, Vector3 airDrag)
	{	
		if(useGravity)
		{
			//Modify velocity with gravity
			physicUpdateData.velocity += (GRAVITY + airDrag)* Time.deltaTime;
		}

		//Calulate Delta Movement on each axis in our virtual coordiante system
		physicUpdateData.deltaPosition = physicUpdateData.velocity * Time.deltaTime;
		physicUpdateData.deltaPositionInMivilinMeter = physicUpdateData.deltaPosition * MIVILIN_METER;
	}

	/// <summary>
	/// Returns the velocity needed for an object to reach the specified height
	/// </summary>
	/// <returns>The velocity.</returns>
	/// <param name="height">Height to reach.</param>
	public static float GetVelocityForHeight(float height)
	{
		// The height is in the same units as GRAVITY. A negative height gives the square root of a
		// negative number, which is NaN. For example, height 5 gives sqrt(98), about 9.9.
		return Mathf.Sqrt(-2f*GRAVITY.y*height);		
	}

	/// <summary>
	/// Returns the velocity needed for an object to reach the specified destination
	/// </summary>
	/// <returns>The velocity.</returns>
	/// <param name="startPosition">Start position.</param>
	/// <param name="jumpHeightInMivilinMeters">Jump height.</param>
	/// <param name="endPosition">End position.</param>
	public static Vector3 GetVelocityForJump(Vector3 startPosition, float jumpHeightInMivilinMeters, Vector3 endPosition) 
	{
		//Calculate the total air time
		float timeToPeak = Mathf.Sqrt(-2f*jumpHeightInMivilinMeters / GRAVITY.y);
		// This is a height, the peak height plus the drop between start and end.
		float peakToEndHeight = Mathf.Abs(ToMivilinMeter(startPosition.y) - ToMivilinMeter(endPosition.y)) + jumpHeightInMivilinMeters;
		// After this line timeToPeak holds the total air time, the rise plus the fall from the
		// peak.
		timeToPeak += Mathf.Sqrt(-2f*peakToEndHeight/ GRAVITY.y);

		//Velocity=distance/time
		Vector3 velocity = new Vector3();
		// The horizontal speed is the pixel distance converted to meters, divided by the total air
		// time.
		velocity.x = ToMivilinMeter((endPosition.x - startPosition.x) / timeToPeak);
		//If the final position is lower than our start
		if(startPosition.y > endPosition.y)
		{
			velocity.y = GetVelocityForHeight(jumpHeightInMivilinMeters); 
		}
		else
		{
			// When the end is at or above the start, the launch targets the peak-to-end height,
			// not the requested jump height.
			velocity.y = GetVelocityForHeight(peakToEndHeight);
		}

		return velocity;
	}

	//Calculate the air time it would take this current velocity to reach the position using -9.8 for gravity. Assuming linear movement that eventually reaches its peak then 
	//reaches the target height
	public static float AirTime(float currentHeight, float currentVelocityY, float groundHeight)
	{	
		//Get the distance between your ground height and current height
		float startHeight = currentHeight - groundHeight;

		//Return if we are basically on the ground or below it
		if(startHeight <= 0 && currentVelocityY <= 0)
			return 0;

		//if '2 * a / G > VIinitialY * VIinitialY / (G*G)', then early return to avoid a quadratic with an imaginary result later on
		if (2f * startHeight / GRAVITY.y > currentVelocityY * currentVelocityY / (GRAVITY.y * GRAVITY.y))
		{
			//Since there would be an imaginary number if we were to continue here, return 0 and let miniGame's Manager try smaller jumps until no more imaginary re
			return 0f;
		}
		else
		{
			// This is the positive root of h + v t + g t²/2 = 0. For example, with h = 0 and v =
			// 9.8 the result is 2 seconds.
			return Mathf.Sqrt(currentVelocityY * currentVelocityY / (GRAVITY.y * GRAVITY.y) + 2f*-startHeight / GRAVITY.y) - currentVelocityY / GRAVITY.y;
		}
	}

	//Calculate the Velocity needed to achieve maximum velocity over the specified air time using -9.8 for gravity.
	//Need to know the airtime and the destination it must reach, solving the equations of motion for velocity.
	public static Vector3 GetVelocityForAirtime(Vector3 currentPosition, Vector3 endPosition, float airtime)
	{	
		Vector3 velocity =  Vector3.zero;

		float startHeight = ToMivilinMeter(currentPosition.y - endPosition.y);

		//Upward Velocity
		velocity.y = (-2f * startHeight / GRAVITY.y - airtime * airtime) * (GRAVITY.y / (2f * airtime));

		velocity.x = ToMivilinMeter(endPosition.x - currentPosition.x)/airtime;

		return velocity;
	}

	//Calculate Velocity of an arrow that reaches a destination in a minimum flight time, regardless if we can't reach the y position we are specifiying by using the least positive velocity
	public static Vector3 GetArrowVelocity(Vector3 startPosition, Vector3 targetPosition, float arrowSpeed)
	{
		float startDistanceY = ToMivilinMeter(targetPosition.y - startPosition.y);
		float startDistance = ToMivilinMeter(Vector3.Magnitude(targetPosition - startPosition));
		// The straight-line distance is turned into a flight time at constant speed. A zero
		// distance or zero speed leads to division by zero.
		float linearFlightTime = startDistance/arrowSpeed; //time it takes the arrow to reach target given its constant speed.

		//The velocity X and Y needed to hit target in this time.
		float velocityY = (startDistanceY - GRAVITY.y*0.5f*linearFlightTime*linearFlightTime)/linearFlightTime ;
		float velocityX = ToMivilinMeter(targetPosition.x-startPosition.x)/linearFlightTime;

		return new Vector3(velocityX, velocityY, 0);
	}

	//Used to convert from pixels to "MivilinMeters" so that we can use the mivilin size for our gravity calculations
	public static float ToMivilinMeter(float pixels)
	{
		// For example, 250 pixels is 2.5 meters.
		return pixels / MIVILIN_METER;
	}

	//Used to convert from "MivilinMeters" to pixels
	public static float ToPixels(float mivilinMeter)
	{
		return mivilinMeter * MIVILIN_METER;
	}
}
