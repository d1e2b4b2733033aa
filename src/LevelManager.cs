/*
 * Reads the highest unlocked level from DataStorage, using 30 when a Test key exists. After 0.1s
 * it activates the pages under Content and labels one unlocked slot per level, with 15 slots per
 * page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {
	
	public GameObject Page;
	public Transform Content;
	
	public int pages;
	public int level;
	public int OpenLevel = 1;
	
	void Start()
	{
		LoadData ();
		pages   = OpenLevel/15;
		level = OpenLevel%15;
		
		StartCoroutine(LoadLevel(pages+1,level));
	}
	
	void LoadData()
	{
		if (!DataStorage.exist ("Test")) {
						if (!DataStorage.exist (Utils.KEY_OPEN_LEVEL)) {
								DataStorage.put (Utils.KEY_OPEN_LEVEL, "" + 1);
						}
						OpenLevel = int.Parse (DataStorage.get (Utils.KEY_OPEN_LEVEL));
				} else {
						OpenLevel = 30;
				}
	}
	
	public void SetOpenLevel(int level)
	{
		OpenLevel = level;
	}
	
	IEnumerator LoadLevel(int pageCount,int levelCount)
	{
		yield return new WaitForSeconds (0.1f);
		
		int i = 0;
		int count = 0;
		// Slot i sits on page i/15 at index i%15, which count tracks. For OpenLevel 17, levels 16
		// and 17 land on page 1 in slots 0 and 1.
		while (i<OpenLevel) {									
			Content.GetChild (i/15).gameObject.SetActive(true);
			
			if (count>=15) {
				count = 0;
			}
			UnlockLevel(Content.GetChild(i/15).GetChild(count).gameObject, i);
			count++;
			i++;
		}
	}
	
	void UnlockLevel(GameObject level, int i)
	{
		level.transform.GetChild(0).gameObject.SetActive(true);
		level.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "" + (i+1);
	}

	
	void Reset()
	{
	}
}
