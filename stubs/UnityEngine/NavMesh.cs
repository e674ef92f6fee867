// Stand-in for the engine (UnityEngine): NavMeshAgent walking in a straight line to its destination; NavMeshPath.
namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2,
	}

	public sealed class NavMeshPath
	{
		public NavMeshPath()
		{
			corners = new Vector3[0];
			status = NavMeshPathStatus.PathInvalid;
		}

		public Vector3[] corners { get; internal set; }
		public NavMeshPathStatus status { get; internal set; }

		public void ClearCorners()
		{
			corners = new Vector3[0];
		}
	}

	public sealed class NavMeshAgent : Behaviour
	{
		[SerializeField] private float mSpeed = 3.5f;
		[SerializeField] private float mAngularSpeed = 120f;
		[SerializeField] private float mAcceleration = 8f;
		[SerializeField] private float mStoppingDistance;
		[SerializeField] private float mRadius = 0.5f;
		[SerializeField] private float mHeight = 2f;
		[SerializeField] private float mBaseOffset;
		[SerializeField] private bool mUpdatePosition = true;
		[SerializeField] private bool mUpdateRotation = true;
		[SerializeField] private bool mAutoBraking = true;

		private Vector3 mDestination;
		private bool mHasPath;
		private bool mStopped;
		private Vector3 mVelocity;

		#region Settings

		public float speed { get { return mSpeed; } set { mSpeed = value; } }
		public float angularSpeed { get { return mAngularSpeed; } set { mAngularSpeed = value; } }
		public float acceleration { get { return mAcceleration; } set { mAcceleration = value; } }
		public float stoppingDistance { get { return mStoppingDistance; } set { mStoppingDistance = value; } }
		public float radius { get { return mRadius; } set { mRadius = value; } }
		public float height { get { return mHeight; } set { mHeight = value; } }
		public float baseOffset { get { return mBaseOffset; } set { mBaseOffset = value; } }
		public bool updatePosition { get { return mUpdatePosition; } set { mUpdatePosition = value; } }
		public bool updateRotation { get { return mUpdateRotation; } set { mUpdateRotation = value; } }
		public bool autoBraking { get { return mAutoBraking; } set { mAutoBraking = value; } }

		#endregion

		#region Path

		public Vector3 destination
		{
			get { return mHasPath ? mDestination : transform.position; }
			set { SetDestination(value); }
		}

		public bool SetDestination(Vector3 target)
		{
			mDestination = target;
			mHasPath = true;
			mStopped = false;
			return true;
		}

		public bool hasPath { get { return mHasPath; } }
		public bool pathPending { get { return false; } }
		public Vector3 velocity { get { return mVelocity; } set { mVelocity = value; } }

		public float remainingDistance
		{
			get { return mHasPath ? Vector3.Distance(transform.position, mDestination) : 0f; }
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.corners = new Vector3[] { transform.position, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		public void ResetPath()
		{
			mHasPath = false;
			mVelocity = Vector3.zero;
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			ResetPath();
			return true;
		}

		public void Stop()
		{
			mStopped = true;
			mVelocity = Vector3.zero;
		}

		public void Stop(bool stopUpdates)
		{
			Stop();
		}

		public void Resume()
		{
			mStopped = false;
		}

		#endregion

		#region Engine hooks

		internal override bool EngineTicks { get { return true; } }

		internal override void EngineEnable()
		{
			ResetPath();
			mStopped = false;
		}

		internal override void EngineDisable()
		{
			ResetPath();
		}

		internal override void EngineTick(float pDeltaTime)
		{
			if (!mHasPath || mStopped)
			{
				mVelocity = Vector3.zero;
				return;
			}
			Transform t = transform;
			Vector3 position = t.position;
			Vector3 toTarget = mDestination - position;
			float distance = toTarget.magnitude;
			float step = mSpeed * pDeltaTime;
			if (distance <= mStoppingDistance || distance <= step)
			{
				if (mUpdatePosition && distance > mStoppingDistance) t.position = mDestination;
				ResetPath();
				return;
			}
			Vector3 direction = toTarget / distance;
			mVelocity = direction * mSpeed;
			if (mUpdatePosition) t.position = position + direction * step;
			Vector3 flat = new Vector3(direction.x, 0f, direction.z);
			if (mUpdateRotation && flat.sqrMagnitude > 1E-06f)
			{
				t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(flat), mAngularSpeed * pDeltaTime);
			}
		}

		#endregion
	}
}
