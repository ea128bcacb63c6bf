// Stand-in for the Unity UI and navigation classes that the scripts call: only those members.
namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
	public class Button : Behaviour { public bool interactable = true; }
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public bool isStopped;
		public void Stop() => isStopped = true;
		public void Resume() => isStopped = false;
	}
}
