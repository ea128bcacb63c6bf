using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the level clock that GameManager sets and shows the objective, the level success panel
/// and, when the clock runs out, the level failed panel.
/// </summary>
public class UIManager : MonoBehaviour {

	public float ClockTime;
	public Text ClockText;
	public Text ShortObjectiveText;
	public GameObject LevelSuccessPanel;
	public GameObject LevelFailedPanel;
	bool clockStopped;

	void Update () {
		// Counts down from the time GameManager set; a result stops it.
		if (!clockStopped && ClockTime > 0f)
		{
			ClockTime = ClockTime - Time.deltaTime;
			if (ClockTime <= 0f)
			{
				ClockTime = 0f;
				clockStopped = true;
				LevelFailedPanel.SetActive(true);
			}
			ClockText.text = (int)ClockTime / 60 + ":" + ((int)ClockTime % 60).ToString("00");
		}
	}

	public void ShowLevelSuccess()
	{
		clockStopped = true;
		LevelSuccessPanel.SetActive(true);
	}
}
