/*
 * Shows or hides the shared change button from a trigger on a car. Entering the trigger as
 * "Player" records this car and its number in the GameManager. Once a car is being driven,
 * FixedUpdate shows the button only while the current car's speed is under 1.
 */
using UnityEngine;

public class ChangePlayer : MonoBehaviour {

	public GameManager GM;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
        
        if (GM.CarActivated)
        {
            // For example, a speed of 0.4 shows the button and a speed of 3 hides it, so the
            // player can only switch while the car is nearly stopped.
            if (GM.CurrentCar.GetComponent<Rigidbody>().velocity.magnitude < 1f)
            {
                GM.ChangeBtn.SetActive(true);
            }
            else
            {
                GM.ChangeBtn.SetActive(false);
            }
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            GM.CurrentCar = gameObject.transform.root.gameObject;
            // The root object's name must be an integer string, for example "2" gives 2; any other
            // name makes int.Parse throw.
            GM.CurrentCarNum = int.Parse(transform.root.name);
            GM.ChangeBtn.SetActive(true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            GM.ChangeBtn.SetActive(false);
        }
    }
}
