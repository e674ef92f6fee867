// Stand-in for the engine (UnityEngine): NavMeshAgent walking in a straight line to its destination; NavMeshPath.
namespace UnityEngine
{
	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}

	public sealed class NavMeshAgent : Behaviour
	{
		[SerializeField] private float mSpeed = 3.5f;
		[SerializeField] private float mAngularSpeed = 120f;

		private Vector3 mDestination;
		private bool mHasPath;
		private bool mStopped;
		private Vector3 mVelocity;

		#region Settings

		public float speed { set { mSpeed = value; } }
		public float angularSpeed { set { mAngularSpeed = value; } }
		public float radius { get; set; }

		#endregion

		#region Path

		public Vector3 destination
		{
			set
			{
				mDestination = value;
				mHasPath = true;
				mStopped = false;
			}
		}

		public bool pathPending { get { return false; } }
		public Vector3 velocity { get { return mVelocity; } }

		public float remainingDistance
		{
			get { return mHasPath ? Vector3.Distance(transform.position, mDestination) : 0f; }
		}

		/// <summary>
		/// The path here is always the straight line from the agent to the target, and the call
		/// always succeeds, unlike Unity, which routes over the baked NavMesh and returns false
		/// when there is no path.
		/// </summary>
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.corners = new Vector3[] { transform.position, targetPosition };
			return true;
		}

		public void Stop()
		{
			mStopped = true;
			mVelocity = Vector3.zero;
		}

		private void ResetPath()
		{
			mHasPath = false;
			mVelocity = Vector3.zero;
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
			if (distance <= step)
			{
				if (distance > 0f) t.position = mDestination;
				ResetPath();
				return;
			}
			Vector3 direction = toTarget / distance;
			mVelocity = direction * mSpeed;
			t.position = position + direction * step;
			Quaternion facing = Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z));
			t.rotation = Quaternion.RotateTowards(t.rotation, facing, mAngularSpeed * pDeltaTime);
		}

		#endregion
	}
}
