/*
 * Handles a collectible that counts itself once when a "Player" or "Vehicle" collider touches it.
 * It plays the generator's sound, raises the ObjectGenerator's shared count and updates the
 * counter text. It then hides itself, drops its minimap item and destroys itself after 3 seconds.
 * The level-success check runs when the count reaches the total.
 */
using UnityEngine;

public class CollectObj : MonoBehaviour {

    public ObjectGenerator OG;
    bool canEnter;
	// Use this for initialization
	void Start () {
        canEnter = true;
        OG = GameObject.Find("ObjectGenerator").GetComponent<ObjectGenerator>();
	}


    void CheckForLevelCompletion()
    {
        // Only levels 3, 6 and 9 end by collecting objects; on any other level a full count shows
        // nothing.
        if (OG.GM.CurrentLevel == 3 || OG.GM.CurrentLevel == 6 || OG.GM.CurrentLevel == 9)
        {
            OG.GM.UIM.ShowLevelSuccess();
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" || col.tag == "Vehicle")
        {

            // canEnter makes each pickup count once, even if several colliders enter before the
            // BoxCollider is disabled.
            if (canEnter)
            {
                canEnter = false;
                OG.gameObject.GetComponent<AudioSource>().Play();
                OG.ObjectCount = OG.ObjectCount + 1;
                // With 4 of 10 collected, the text reads "4/10".
                OG.GM.ObjCounterText.text = OG.ObjectCount + "/" + OG.totalObjects;
                GetComponent<MeshRenderer>().enabled = false;
                gameObject.GetComponent<BoxCollider>().enabled = false;
                if (GetComponent<bl_MiniMapItem>())
                {
                    GetComponent<bl_MiniMapItem>().DestroyItem(true);
                }
                Destroy(gameObject, 3f);

                // This is an exact equality check, so only the pickup that brings the count to the
                // total, such as the 10th of 10, runs the check.
                if (OG.ObjectCount == OG.totalObjects)
                {
                    CheckForLevelCompletion();
                }
            }
        }
    }
}
