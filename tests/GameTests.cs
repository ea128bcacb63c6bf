/*
 * Checks the game scripts against Engine by rebuilding the scene for a chosen level, sending
 * trigger messages by hand and advancing time with Engine.Run, then asserting on the objects
 * GameManager and UIManager hold. Engine keeps its scene in static fields that Scene.Load clears,
 * so each test starts from a fresh build.
 */
using System;
using EVP;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// One class, so that the tests take the engine one at a time.
public class GameTests
{
	GameManager gm;
	UIManager ui => gm.UIM;
	GameObject car => gm.MyCarObj;
	Collider heroCol => gm.HERO[1].GetComponent<Collider>();
	GameObject Child(GameObject of, string name) => of.transform.FindChild(name).gameObject;

	void Play(int level)
	{
		PlayerPrefs.SetInt("CurrentLevel", level);
		gm = Scene.Load();
		// One frame, so every active script gets Awake and Start before the assertions.
		Engine.Run(Time.deltaTime);
	}

	[Fact]
	public void LevelStartPlacesHeroAndCarAndSetsTheClock()
	{
		Play(1);
		Assert.True(gm.Levels[0].activeSelf && Child(car, "ChangePlayer").activeSelf);
		Assert.Equal(Child(gm.Levels[0], "StartPoint").transform.position, gm.HERO[1].transform.position);
		Assert.Equal(Child(gm.Levels[0], "CarPoint").transform.position, car.transform.position);
		Assert.Equal(200, ui.ClockTime, 0.1);
		Play(2);
		Assert.False(Child(car, "ChangePlayer").activeSelf);
		Play(3);
		Assert.Equal(300, ui.ClockTime, 0.1);
		Assert.Equal("0/3", gm.ObjCounterText.text);
		// Level 0 is expected to fail inside that first frame with an index error.
		Assert.Throws<IndexOutOfRangeException>(() => Play(0));
	}

	[Fact]
	public void ChangePlayerOffersTheSwapToThePlayer()
	{
		Play(1);
		GameObject change = Child(car, "ChangePlayer");
		// Only the hero's collider is expected to offer the swap; the car's does nothing.
		change.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
		Assert.False(gm.ChangeBtn.activeSelf);
		change.SendMessage("OnTriggerEnter", heroCol);
		Assert.True(gm.ChangeBtn.activeSelf);
		change.SendMessage("OnTriggerExit", heroCol);
		Assert.False(gm.ChangeBtn.activeSelf);
		// Once in the car, the button is expected back while the car stands still and gone when it
		// moves at 1.5.
		gm.CarActivated = true;
		Engine.Run(Time.deltaTime);
		Assert.True(gm.ChangeBtn.activeSelf);
		car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 1.5f);
		Engine.Run(Time.deltaTime);
		Assert.False(gm.ChangeBtn.activeSelf);
	}

	// Each is true in the car and false on foot.
	bool[] InCar(GameObject change) => new[] {
		!gm.HERO[1].activeSelf, gm.MYCAR[0].activeSelf, gm.CarActivated, Child(car, "Audio").activeSelf,
		!change.GetComponent<MeshRenderer>().enabled, !car.GetComponent<Rigidbody>().isKinematic,
		car.GetComponent<VehicleController>().enabled, car.GetComponent<VehicleAudio>().enabled,
		gm.MiniMap.GetComponent<bl_MiniMap>().m_Target == car, !car.GetComponent<bl_MiniMapItem>().Shown };

	[Fact]
	public void ChangePlayerCarSwapsIntoTheCarAndOut()
	{
		Play(1);
		car.name = "4";
		GameObject change = Child(car, "ChangePlayer");
		change.SendMessage("OnTriggerEnter", heroCol);
		gm.ChangePlayerCar();
		// One second in, the swap is still under way with the button unusable; by two seconds it
		// is done.
		Engine.Run(1f);
		Assert.False(gm.CButton.GetComponent<Button>().interactable);
		Assert.All(InCar(change), Assert.False);
		Engine.Run(1f);
		Assert.True(gm.CButton.GetComponent<Button>().interactable);
		Assert.All(InCar(change), Assert.True);
		Assert.Equal(4, gm.VM.SelectedVehicle);
		Assert.Equal("Drive to Grandma's Home!", ui.ShortObjectiveText.text);
		Assert.True(Child(gm.Levels[0], "EndPoint").activeSelf);
		// ChangePlayer sits 2 units behind the car in x, so stepping out here should put the hero
		// at (28, 0, 5).
		car.transform.position = new Vector3(30f, 0f, 5f);
		gm.ChangePlayerCar();
		Engine.Run(2f);
		Assert.All(InCar(change), Assert.False);
		Assert.Same(gm.HERO[1], gm.MiniMap.GetComponent<bl_MiniMap>().m_Target);
		Assert.Equal(change.transform.position, gm.HERO[1].transform.position);
	}

	[Fact]
	public void EndPointFinishesLevelOneOnce()
	{
		GameObject end = null;
		// Level 4 has no EndPoint of its own, so level 1's is forced on there and must not
		// succeed; the car's collider only removes its minimap item.
		foreach (int level in new[] { 4, 1 })
		{
			Play(level);
			end = Child(gm.Levels[0], "EndPoint");
			gm.Levels[0].SetActive(true);
			end.SetActive(true);
			Engine.Run(Time.deltaTime);
			end.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
			Assert.True(end.GetComponent<bl_MiniMapItem>().Destroyed);
			end.SendMessage("OnTriggerEnter", heroCol);
			Assert.Equal(level == 1, ui.LevelSuccessPanel.activeSelf);
		}
		ui.LevelSuccessPanel.SetActive(false);
		// After the panel is hidden, a second entry must not show it again.
		end.SendMessage("OnTriggerEnter", heroCol);
		Assert.False(ui.LevelSuccessPanel.activeSelf);
	}

	[Fact]
	public void EachItemCountsOnceAndTheLastOneSucceeds()
	{
		Play(3);
		for (int k = 1; k <= 3; k++)
		{
			GameObject item = GameObject.Find("Item(Clone)");
			item.SendMessage("OnTriggerEnter", heroCol);
			// The car entering an item the hero already took must not count it twice; the 3 s run
			// lets the item go before the next Find.
			item.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
			Assert.Equal(k + "/3", gm.ObjCounterText.text);
			Assert.Equal(k == 3, ui.LevelSuccessPanel.activeSelf);
			Engine.Run(3f);
		}
		Assert.False(GameObject.Find("Item(Clone)"));
	}

	[Fact]
	public void StopNPlayEnemyFreezesAndLetsGo()
	{
		Play(1);
		foreach (bool active in new[] { false, true })
		{
			gm.StopNPlayEnemy(active);
			foreach (GameObject enemy in gm.Enemies)
			{
				Assert.Equal(active, enemy.GetComponent<Animator>().enabled);
				Assert.Equal(!active, enemy.GetComponent<NavMeshAgent>().isStopped);
				Assert.Equal(active, enemy.GetComponent<TPSA_AI_BigZombieBehaviour>().Brain.Alive);
			}
		}
	}

	[Fact]
	public void ClockFailsTheLevelAtZeroUnlessItSucceeded()
	{
		Play(1);
		// 199 s leaves time on the 200 s clock; one more second runs it to 0:00.
		Engine.Run(199f);
		Assert.False(ui.LevelFailedPanel.activeSelf);
		Engine.Run(1f);
		Assert.True(ui.LevelFailedPanel.activeSelf);
		Assert.Equal("0:00", ui.ClockText.text);
		Play(1);
		ui.ShowLevelSuccess();
		Engine.Run(200f);
		Assert.False(ui.LevelFailedPanel.activeSelf);
	}
}
