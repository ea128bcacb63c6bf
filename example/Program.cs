// The host's part: the level menu's choice, the scene, its frames and the player's moves.
using System;
using EVP;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// Stores the level to play, from the first argument or 1, before any frame runs: Scene.Load only
// builds objects, and the scripts first wake and start inside the first Show.
PlayerPrefs.SetInt("CurrentLevel", args.Length > 0 ? int.Parse(args[0]) : 1);
GameManager gm = Scene.Load();
GameObject hero = gm.HERO[1], car = gm.MyCarObj;
Collider heroCol = hero.GetComponent<Collider>(), carCol = car.GetComponent<Collider>();
// Time.deltaTime is a fixed 0.02, so Show(step, frame) runs exactly one frame: Run(0.02) stops
// once its clock passes 0.02 less the 0.001 margin.
float frame = Time.deltaTime;

Show("first frame", frame);
Walk(car.transform.FindChild("ChangePlayer").gameObject);
Show("the hero walks into the car's ChangePlayer", frame);
// Press runs two seconds, which the tests show is how long the swap into the car takes before the
// button is usable again.
Press();
// Nothing here moves a Rigidbody, so the drive is a velocity for the scripts to read plus a direct
// 30-unit shift; the tests show a moving car hides the change button.
car.GetComponent<Rigidbody>().velocity = new Vector3(15f, 0f, 0f);
car.transform.position = car.transform.position + new Vector3(30f, 0f, 0f);
Show("the car drives", frame);
car.GetComponent<Rigidbody>().velocity = new Vector3();
Show("the car stops", frame);
Press();
Walk(gm.Levels[0].transform.FindChild("EndPoint").gameObject);
Show("the hero walks into level 1's EndPoint", frame);
// The first item is entered by the hero and the car together.
for (GameObject item; item = GameObject.Find("Item(Clone)"); carCol = heroCol)
{
	Walk(item);
	item.SendMessage("OnTriggerEnter", carCol);
	Show("an item is collected", 3f);
}
gm.StopNPlayEnemy(false);
Show("the enemies are frozen", frame);
gm.StopNPlayEnemy(true);
Show("the enemies are let go", frame);
// The tests give level 1 a 200 s clock, so 300 s runs it out and the failed panel shows unless
// success came first.
Show("the clock runs down", 300f);

// Teleports, then sends the trigger by hand, since no physics detects the overlap; the hero is
// moved even while inactive in the car.
void Walk(GameObject to)
{
	hero.transform.position = to.transform.position;
	to.SendMessage("OnTriggerEnter", heroCol);
}

void Press()
{
	if (gm.ChangeBtn.activeSelf) gm.ChangePlayerCar();
	Show("the change button is pressed", 2f);
}

void Show(string step, float seconds)
{
	Engine.Run(seconds);
	UIManager ui = gm.UIM;
	Console.WriteLine($"{step}: level {gm.CurrentLevel}, hero {(hero.activeSelf ? hero.transform.position : "in the car")}, " +
		$"car {car.transform.position}, controls {car.GetComponent<VehicleController>().enabled}, vehicle {gm.VM.SelectedVehicle}, " +
		$"minimap on {gm.MiniMap.GetComponent<bl_MiniMap>().m_Target.name}, change button {gm.ChangeBtn.activeSelf}, " +
		$"clock {ui.ClockText.text}, items {gm.ObjCounterText.text}, objective '{ui.ShortObjectiveText.text}', " +
		$"enemies alive {gm.Enemies[0].GetComponent<TPSA_AI_BigZombieBehaviour>().Brain.Alive}, " +
		$"success {ui.LevelSuccessPanel.activeSelf}, failed {ui.LevelFailedPanel.activeSelf}");
}

/// <summary>The level scene, wired as the inspector would; scenes are not written, so it is code.</summary>
public static class Scene
{
	public static GameManager Load()
	{
		// GameObject's constructor registers each object with Engine, so the engine must be
		// cleared first or a second Load would keep the old scene running beside the new one.
		Engine.Load();
		GameManager gm = Make("GameManager").AddComponent<GameManager>();
		UIManager ui = gm.UIM = Make("UIManager").AddComponent<UIManager>();
		ui.ClockText = Make("Clock").AddComponent<Text>();
		ui.ShortObjectiveText = Make("Objective").AddComponent<Text>();
		ui.LevelSuccessPanel = Make("LevelSuccess", null, false);
		ui.LevelFailedPanel = Make("LevelFailed", null, false);
		gm.ObjCounterText = Make("ObjCounter").AddComponent<Text>();
		// Ten inactive levels, each with a StartPoint at x = 100·i and a CarPoint 10 further on;
		// level 3 (index 2) starts at (200, 0, 0), its car at (210, 0, 0).
		gm.Levels = new GameObject[10];
		for (int i = 0; i < gm.Levels.Length; i++)
		{
			gm.Levels[i] = Make("Level", null, false);
			Make("StartPoint", gm.Levels[i], true, new Vector3(100f * i, 0f, 0f));
			Make("CarPoint", gm.Levels[i], true, new Vector3(100f * i + 10f, 0f, 0f));
		}
		GameObject obj = Make("EndPoint", gm.Levels[0], false, new Vector3(50f, 0f, 200f));
		obj.AddComponent<EndPoint>().GM = gm;
		obj.AddComponent<bl_MiniMapItem>();
		GameObject hero = Make("Hero");
		hero.tag = "Player";
		hero.AddComponent<BoxCollider>();
		gm.HERO = new[] { Make("HeroCamera"), hero };
		GameObject car = gm.MyCarObj = Make("0");
		car.tag = "Vehicle";
		car.AddComponent<Rigidbody>().isKinematic = true;
		car.AddComponent<BoxCollider>();
		car.AddComponent<VehicleController>().enabled = false;
		car.AddComponent<VehicleAudio>().enabled = false;
		car.AddComponent<bl_MiniMapItem>();
		// Made while the car is at the origin, so its local offset is (-2, 0, 0) and it follows
		// the car wherever that is placed.
		obj = Make("ChangePlayer", car, true, new Vector3(-2f, 0f, 0f));
		obj.AddComponent<ChangePlayer>().GM = gm;
		obj.AddComponent<MeshRenderer>();
		Make("Audio", car, false);
		gm.MYCAR = new[] { Make("CarCamera", null, false) };
		gm.ChangeBtn = Make("ChangeBtn", null, false);
		gm.CButton = Make("CButton", gm.ChangeBtn);
		gm.CButton.AddComponent<Button>();
		gm.MiniMap = Make("MiniMap");
		gm.MiniMap.AddComponent<bl_MiniMap>().m_Target = hero;
		gm.VM = Make("VehicleManager").AddComponent<VehicleManager>();
		GameObject generator = Make("ObjectGenerator");
		generator.AddComponent<AudioSource>();
		ObjectGenerator og = gm.OJ = generator.AddComponent<ObjectGenerator>();
		og.enabled = false;
		og.GM = gm;
		obj = og.CollectPrefab = Make("Item", null, false);
		obj.AddComponent<CollectObj>();
		obj.AddComponent<MeshRenderer>();
		obj.AddComponent<BoxCollider>();
		obj.AddComponent<bl_MiniMapItem>();
		og.SpawnPoints = new Transform[3];
		for (int i = 0; i < og.SpawnPoints.Length; i++)
			og.SpawnPoints[i] = Make("SpawnPoint", generator, true, new Vector3(0f, 0f, 40f * i + 40f)).transform;
		gm.Enemies = new[] { Make("Enemy"), Make("Enemy") };
		foreach (GameObject enemy in gm.Enemies)
		{
			enemy.AddComponent<Animator>();
			enemy.AddComponent<NavMeshAgent>();
			enemy.AddComponent<TPSA_AI_BigZombieBehaviour>();
		}
		Make("Fader").AddComponent<Fader>();
		return gm;
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true, Vector3 position = new Vector3())
	{
		GameObject obj = new GameObject(name);
		// Parent before position: the position setter subtracts the parent's position, so the
		// given position is in world space.
		obj.SetActive(active);
		obj.transform.parent = parent?.transform;
		obj.transform.position = position;
		return obj;
	}
}
