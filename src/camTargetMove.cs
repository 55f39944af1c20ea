/*
 * Moves this object along MoveDir by movingdistance (10 by default) over one second after
 * StartLerping is called, stepping in FixedUpdate. getLerping reports whether a move is under way.
 */
using UnityEngine;

public class camTargetMove : MonoBehaviour {

	public Transform CamTarget; // The target we are following

	Vector3 velocity = Vector3.zero;

	Vector3 moveDir;
	
	bool _isLerping;
	public Vector3 MoveDir
	{
		get{return moveDir;}
		set{moveDir = value;}
	}
	
	float distanceToMove = 10; //거리
	
	public float movingdistance
	{
		get{return distanceToMove;}
		set{distanceToMove = value; }
	}
	
	float timeTakenDuringLerp = 1f;
	Vector3 _startPosition;
	Vector3 _endPosition;
	float _timeStartedLerping;
	
	public bool getLerping
	{
		get { return _isLerping; }
	}
	
	
	/// <summary>
	/// Start and end are captured at call time, so changing MoveDir or movingdistance mid-move does
	/// not change the target.
	/// </summary>
	public void StartLerping()
	{
		_isLerping = true;
		_timeStartedLerping = Time.time;
		
		_startPosition = transform.position;
		_endPosition = transform.position + moveDir * distanceToMove;
		
	}
	
	
	void FixedUpdate ()
	{

		if(_isLerping)
		{
			
			float timeSinceStarted = Time.time - _timeStartedLerping;
			
			// Half a second into the one-second move gives 0.5: with MoveDir (1,0,0) and a
			// distance of 10, the object is 5 units along. Vector3.Lerp clamps values past 1, so
			// the last step lands on the end point.
			float percentageComplete = timeSinceStarted / timeTakenDuringLerp;
			
			

			transform.position = Vector3.Lerp(_startPosition, _endPosition, percentageComplete);
			
			if(percentageComplete >= 1.0f)
			{
				_isLerping = false;
				
				
			}

		}
	}
	

}
