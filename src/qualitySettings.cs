/*
 * On startup, targets 30 fps with vSync off, disables anti-aliasing, uses two shadow cascades out
 * to 70 units because qualityLevel is overwritten with 5, and keeps the screen awake.
 */
using UnityEngine;

public class qualitySettings : MonoBehaviour {

	// Use this for initialization
	void Awake () {

		int qualityLevel = QualitySettings.GetQualityLevel();

		//qualityLevel = 0 for low end

		qualityLevel = 5;
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;
		QualitySettings.antiAliasing = 0;

		if (qualityLevel == 0){
			QualitySettings.shadowCascades = 0;
			QualitySettings.shadowDistance = 15;
		}else if (qualityLevel == 5){
			QualitySettings.shadowCascades = 2;
			QualitySettings.shadowDistance = 70.0f;
		}


		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	
	}

}
