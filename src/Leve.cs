/*
 * Stores the level number shown in this button's nested Text as the selected level, resets lives
 * to 3, and loads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Leve : MonoBehaviour {

	public void PlayLevel()
	{
		string level = transform.GetChild(0).GetChild(0).GetComponent<Text> ().text;

		DataStorage.put (Utils.KEY_SELECTED_LEVEL,level);
		DataStorage.put (Utils.LIFE_DEFAULT, "" + 3);

		if (DataStorage.exist (Utils.KEY_SELECTED_LEVEL)) {
			FindObjectOfType<SceneLoader> ().LoadLevel ();
		}
	}
}
