// Stand-in for the engine (UnityEngine): the skinned mesh renderer's bones and the shader asset (nothing is drawn).
namespace UnityEngine
{
	public sealed class Shader : Object
	{
	}

	public sealed class SkinnedMeshRenderer : Component
	{
		[SerializeField] private Transform[] mBones = new Transform[0];

		public Transform[] bones
		{
			get { return mBones; }
			set { mBones = value; }
		}

		public bool updateWhenOffscreen { get; set; }
	}
}
