/*
 * Handles a finish trigger. Its first "Player" entry passes the current level to SetEndPoint,
 * which shows level success only on level 1.
 */
using UnityEngine;

public class EndPoint : MonoBehaviour {

	public GameManager GM;
    bool canEnter;
	// Use this for initialization
	void Start () {
        canEnter = true;
	}
	
    void SetEndPoint(int lvl)
    {
        if(lvl==1){
            GM.UIM.ShowLevelSuccess();
        }
    }
    void OnTriggerEnter(Collider obj)
    {
        if (obj.tag == "Player")
        {

            if (canEnter)
            {
                canEnter = false;
                print("Player Enter");
                SetEndPoint(GM.CurrentLevel);
            }

        }
     
        // This runs for any collider that enters, whatever its tag, and on every entry, not only
        // the first.
        if (GetComponent<bl_MiniMapItem>())
        {
            GetComponent<bl_MiniMapItem>().DestroyItem(false); print("minimap item Destroyed!");
        }
    }
}
