/*
 * Sets up the chosen level and switches the player between walking and driving. Awake reads the
 * level from PlayerPrefs and activates its object. Start places the hero and car at that level's
 * markers, sets the clock and enables OJ on levels 3, 6 and 9. ChangePlayerCar starts a fade and a
 * coroutine that, after 2 seconds, swaps between the walking hero and CurrentCar. CurrentCar and
 * CurrentCarNum are set by the ChangePlayer triggers, and CarActivated is read by them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using EVP;
public class GameManager : MonoBehaviour {

	public UIManager UIM;
	public GameObject[] HERO;
    public GameObject[] MYCAR;
	public int CurrentLevel;
    public GameObject CurrentCar;
    public GameObject ChangeBtn;
    public GameObject MiniMap;
    public GameObject MyCarObj;
    public int CurrentCarNum;
    public bool CarActivated;
    public VehicleManager VM;

	Transform StartPoint;
	Transform CarPoint;
    public GameObject[] Levels;

    public Text ObjCounterText;
    public ObjectGenerator OJ;

    //enemy AI
    public GameObject[] Enemies; 
    /// <summary>
    /// false disables each enemy's Animator, stops its NavMeshAgent and marks its Brain as not
    /// alive; true reverses all three. Every Enemies entry needs all three components.
    /// </summary>
    public void  StopNPlayEnemy(bool isActive)
    {
        if (!isActive)
        {
            for (int i = 0; i < Enemies.Length; i++)
            {
                Enemies[i].GetComponent<Animator>().enabled = isActive;
                Enemies[i].GetComponent<UnityEngine.AI.NavMeshAgent>().Stop();
                Enemies[i].GetComponent<TPSA_AI_BigZombieBehaviour>().Brain.Alive = false;
            }
        }
        else
        {
            for (int i = 0; i < Enemies.Length; i++)
            {
                Enemies[i].GetComponent<Animator>().enabled = isActive;
                Enemies[i].GetComponent<UnityEngine.AI.NavMeshAgent>().Resume();
                Enemies[i].GetComponent<TPSA_AI_BigZombieBehaviour>().Brain.Alive = true;
            }
        }
           
    
    }

	// Use this for initialization
	void Start () {
        // Levels differ here only in clock time and in whether OJ is enabled; a level outside 1 to
        // 10 gets no setup.
        if(CurrentLevel==1){
            ActivateHero(true);
            GetStartPoints();
            UIM.ClockTime=200f;
        }
        if (CurrentLevel == 2)
        {
            // Level 2 disables the car's ChangePlayer child, which removes the trigger that offers
            // a car switch.
            MyCarObj.transform.FindChild("ChangePlayer").gameObject.SetActive(false);
            ActivateHero(true);
            GetStartPoints();
            UIM.ClockTime=200f;
        }
        if (CurrentLevel == 3)
        {
            ActivateHero(true);
            GetStartPoints();
            UIM.ClockTime=300f;
            OJ.enabled = true;
        }
        if (CurrentLevel == 4)
        {
            ActivateHero(true);
            GetStartPoints();
            UIM.ClockTime=200f;
        }
        if (CurrentLevel == 5)
        {
            ActivateHero(true);
            GetStartPoints();
            UIM.ClockTime=200f;
        }
        if (CurrentLevel == 6)
        {
            ActivateHero(true);
            GetStartPoints();
            UIM.ClockTime=300f;
            OJ.enabled = true;
        }

        if (CurrentLevel == 7)
        {
            ActivateHero(true);
            GetStartPoints();
            UIM.ClockTime=200f;
        }
        if (CurrentLevel == 8)
        {
            ActivateHero(true);
            GetStartPoints();
            UIM.ClockTime=200f;
        }
        if (CurrentLevel == 9)
        {
            ActivateHero(true);
            GetStartPoints();
            UIM.ClockTime=300f;
            OJ.enabled = true;
        }
        if (CurrentLevel == 10)
        {
            ActivateHero(true);
            GetStartPoints();
            UIM.ClockTime=200f;
        }
	}

    void Awake()
    {
        // GetInt returns 0 when the key is absent. Levels[CurrentLevel - 1] maps level 1 to index
        // 0, so the stored value must be between 1 and Levels.Length.
        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
        print("This is Current Level :" + PlayerPrefs.GetInt("CurrentLevel"));
        Levels[CurrentLevel - 1].gameObject.SetActive(true);
    }
	/// <summary>
	/// Both markers are optional; if one is absent, that object stays where it is. Only HERO[1] is
	/// moved, not the other hero entries.
	/// </summary>
	void GetStartPoints(){
		
		if(Levels[CurrentLevel-1].gameObject.transform.FindChild("StartPoint"))
		{
			StartPoint = Levels[CurrentLevel-1].transform.FindChild("StartPoint").transform;
			HERO[1].transform.position = StartPoint.transform.position;
			HERO[1].transform.rotation = StartPoint.transform.rotation;

		}
		if(Levels[CurrentLevel-1].gameObject.transform.FindChild("CarPoint"))
		{
			CarPoint = Levels[CurrentLevel-1].transform.FindChild("CarPoint").transform;
            MyCarObj.transform.position = CarPoint.transform.position;
            MyCarObj.transform.rotation = CarPoint.transform.rotation;
		}




	}

	public void ActivateHero(bool isActive){
		for (int i = 0; i < HERO.Length; i++) {

			HERO[i].SetActive(isActive);
		}
	}

    public void ActivateCar(bool isActive)
    {
        for (int i = 0; i < MYCAR.Length; i++)
        {

            MYCAR[i].SetActive(isActive);
        }
    }

    /// <summary>
    /// Places the hero at the pose of the car's ChangePlayer child, so the hero appears next to the
    /// car it just left.
    /// </summary>
    void ActiveHeroCarPos()
    {
        HERO[1].transform.position = CurrentCar.transform.FindChild("ChangePlayer").gameObject.transform.position;
        HERO[1].transform.rotation = CurrentCar.transform.FindChild("ChangePlayer").gameObject.transform.rotation;
    }


    /// <summary>
    /// Only level 1 sets an objective here. That level's object must have an EndPoint child, or
    /// FindChild returns null and the call throws.
    /// </summary>
    void setShortObjective()
    {
        if (CurrentLevel == 1)
        {
            UIM.ShortObjectiveText.text = "Drive to Grandma's Home!";
            Levels[CurrentLevel - 1].transform.FindChild("EndPoint").gameObject.SetActive(true);
        }
    }
    IEnumerator WaitforPlayerChange()
    {

        yield return new WaitForSeconds(2f);
        setShortObjective();
        CButton.GetComponent<Button>().interactable = true;
        // An active hero means the player is on foot, so this branch enters the car; otherwise the
        // player leaves it.
        if (HERO[1].activeInHierarchy == true)
        {
            CarActivated = true;
            ActivateCar(true);
            ActivateHero(false);
            CurrentCar.transform.FindChild("ChangePlayer").GetComponent<MeshRenderer>().enabled = false;
            CurrentCar.transform.FindChild("Audio").gameObject.SetActive(true);
            // Turning off isKinematic hands the car to physics. Its controller, audio and the
            // VehicleManager selection then follow the number that ChangePlayer parsed.
            CurrentCar.GetComponent<Rigidbody>().isKinematic = false;
            CurrentCar.GetComponent<VehicleController>().enabled = true;
            CurrentCar.GetComponent<VehicleAudio>().enabled = true;
            VM.SelectVehicle(CurrentCarNum);
            MiniMap.GetComponent<bl_MiniMap>().m_Target = CurrentCar;
            if (CurrentCar.GetComponent<bl_MiniMapItem>())
            {
                CurrentCar.GetComponent<bl_MiniMapItem>().HideItem();
            }
           
        }
        else
        {
            CarActivated = false;
            CurrentCar.transform.FindChild("ChangePlayer").GetComponent<MeshRenderer>().enabled = true;
            // The car is made kinematic and its controls are disabled before the hero reappears
            // beside it, so the parked car stays still.
            CurrentCar.GetComponent<Rigidbody>().isKinematic = true;
            CurrentCar.GetComponent<VehicleController>().enabled = false;
            CurrentCar.GetComponent<VehicleAudio>().enabled = false;
            CurrentCar.transform.FindChild("Audio").gameObject.SetActive(false);
            ActivateHero(true);
            ActivateCar(false);
            ActiveHeroCarPos();
            MiniMap.GetComponent<bl_MiniMap>().m_Target = HERO[1];
            if (CurrentCar.GetComponent<bl_MiniMapItem>())
            {
                CurrentCar.GetComponent<bl_MiniMapItem>().ShowItem();
            }
          
        }
           
    }

    public void ChangePlayerCar()
    {
        // Disabling the button blocks repeat taps while a switch is in progress;
        // WaitforPlayerChange re-enables it after its 2-second wait.
        CButton.GetComponent<Button>().interactable = false;
        Fader.Instance.FadeIn(1f).Pause(2f).FadeOut(1f);
        StartCoroutine(WaitforPlayerChange());
    }
   
    /// <summary>
    /// Must carry a Button component, because both ChangePlayerCar and WaitforPlayerChange read it.
    /// </summary>
    public GameObject CButton;
}
