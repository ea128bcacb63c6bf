// Stand-ins for the outside assets that the scripts use: the vehicle kit, the minimap, the
// zombie AI and the screen fader. Not those assets; only the called members, keeping state.
using UnityEngine;

namespace EVP
{
	public class VehicleController : MonoBehaviour { }
	public class VehicleAudio : MonoBehaviour { }

	public class VehicleManager : MonoBehaviour
	{
		public int SelectedVehicle;
		public void SelectVehicle(int index) => SelectedVehicle = index;
	}
}

public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
	public bool Shown = true, Destroyed;
	public void HideItem() => Shown = false;
	public void ShowItem() => Shown = true;
	public void DestroyItem(bool immediate) { Shown = false; Destroyed = true; }
}

public class TPSA_AI_BigZombieBehaviour : MonoBehaviour
{
	public ZombieBrain Brain = new ZombieBrain();
	public class ZombieBrain { public bool Alive = true; }
}

// Fades nothing: Instance is set when it wakes, and each call hands it back.
public class Fader : MonoBehaviour
{
	public static Fader Instance;
	void Awake() => Instance = this;
	public Fader FadeIn(float seconds) => this;
	public Fader Pause(float seconds) => this;
	public Fader FadeOut(float seconds) => this;
}
