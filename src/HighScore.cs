/*
 * Runs the online leaderboard screen. Start builds the page and personal-score URLs from Global
 * and loads page 1. GetData downloads one page of XML and reads the total count and the item rows
 * into ListPlayer. ShowData then rebuilds the rows under Content, each row animated by its own
 * ShowItem coroutine. Paging buttons are hidden when a load starts and re-enabled by the last
 * row's animation. SearchStage walks page by page from the stored page until a row carries this
 * device's identifier, and UpHightScore submits the stored best score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine.UI;

public class HighScore : MonoBehaviour {

	public static HighScore Instance;
	
	public RectTransform Content;
	public GameObject ItemPlayer;

	public GameObject ButtonLoad;
	public Button btnNext;
	public Button btnPrev;
	public Button btnOk;
	public Text message;

	string StrURL;
	string url_myscore;
	string mark;
	public int count;
	public int countpage;
	public int myscore;
	public int page;
	public int searchpage;
	public ManHinh _manhinh;

	float pos_y = -50;
	float dis_y = 60;
	List<InfoPlayer> ListPlayer = new List<InfoPlayer>();


	void Awake()
	{
		Instance = this;
		message.text = "";
		Camera.main.aspect = 1.6666666f;
		dis_y = 60;
		// The device identifier is the mark that picks out this player's rows in server results.
		mark = SystemInfo.deviceUniqueIdentifier;
		
		page = 1;
		ButtonLoad.GetComponent<Button>().onClick.AddListener(() => {
			StartCoroutine(GetData(StrURL + page));
		});
		btnNext.onClick.AddListener(() => {
			GoToPage(1);
		});            
		btnPrev.onClick.AddListener(() =>
		                            {
			GoToPage(-1);
		});
		btnOk.onClick.AddListener(() => {
			Application.LoadLevel (0);
		});
	}
	
	// Use this for initialization
	void Start ()
	{
		btnNext.gameObject.SetActive(false);
		btnPrev.gameObject.SetActive(false);
		ReadData();
	}

	public static string getEmail() {
		string Email = "";
		// Only on Android is the current activity's getEmail called; elsewhere the empty string is
		// stored and returned.
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			Email = jo.Call<string> ("getEmail");
		}
		PlayerPrefs.SetString(Global._pf_email, Email);
		return Email;
	}
	public static string getName() {
		string Name = "";
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			Name = jo.Call<string>("getName");
		}
		PlayerPrefs.SetString(Global._pf_email, Name);
		return Name;
	}
	void LoadPage1()
	{
		StartCoroutine(GetData(StrURL + 1));
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(0);
		}
	}

	IEnumerator GetMyScore(string Url)
	{
		WWW www = new WWW(Url);
		yield return www;
		// On failure the reload button is shown so the request can be retried. On success the body
		// must be a bare integer, or int.Parse throws.
		if(www.error != null)
		{
			message.text = "Internet connection problems! Please check again!";
			ButtonLoad.SetActive(true);
		}else{
			myscore = int.Parse(www.text);
		}
	}

	IEnumerator GetData(string Url)
	{
		message.text = "Loading...";
		WWW www = new WWW(Url);
		yield return www;
		if(www.error != null)
		{
			message.text = "Internet connection problems! Please check again!";
			ButtonLoad.SetActive(true);
		}else{
			ButtonLoad.SetActive(false);
			XDocument doc = XDocument.Parse(www.text);
			// The count attribute of the first results element is the total number of rows. Pages
			// hold 30 rows, so (count + 29) / 30 rounds up: 61 rows make 3 pages.
			string str_count = doc
				.Descendants("results")
					.Select(x => x.Attribute("count").Value)
						.ToList()[0];
			count = int.Parse(str_count);
			countpage = (count + 29) / 30;
			StartCoroutine(GetMyScore(url_myscore+mark));


			// Every items element needs all six child elements, or reading Value on a missing one
			// throws.
			ListPlayer = doc.Descendants("items").Select (x => new InfoPlayer{
				Id = x.Element("id").Value,
				Name = x.Element("name").Value, 
				Score = x.Element("score").Value,
				Email = x.Element("email").Value,
				Mark = x.Element("mark").Value,
				Pos = x.Element("pos").Value
			}).ToList();
			message.text = string.Format("{0} Players", ListPlayer.Count);
			ShowData();
		}
	}
	
	bool searchLeft;
	IEnumerator GetMyProfile()
	{
		message.text = string.Format("Searching...({0})", searchpage);
		// The search stops with "Not Found!" and a reload of page 1 once searchpage leaves the
		// range 0 to countpage.
		if(searchpage > countpage || searchpage < 0){
			message.text = "Not Found!";
			LoadPage1();
			yield return 0;
		}else{
			ButtonLoad.SetActive(false);
			print(searchpage);
			WWW www = new WWW(StrURL + searchpage);
			yield return www;
			if(www.error != null)
			{
				message.text = "Internet connection problems! Please check again!";
				ButtonLoad.SetActive(true);
			}else{
				message.text="";
				XDocument doc = XDocument.Parse(www.text);
				// On the page stored as the player's own, a first score above the stored best sets
				// searchLeft, moving the search to lower page numbers; otherwise it moves up.
				// searchLeft is a field, so it starts false and keeps its last value between
				// searches.
				if((PlayerPrefs.GetInt(Global._pf_my_page)) == searchpage)
				{
					string str_score = doc.Descendants("items").Select (x => x.Element("score").Value).Take(1).ToArray()[0];
					int score = int.Parse(str_score);
					if(score > (PlayerPrefs.GetInt(Global._pf_max_score)))
					{
						searchLeft = true;
					}else{
						searchLeft = false;
					}
				}

				// Picks the rows whose mark equals this device's identifier. On any match, the
				// whole page is shown and page jumps to it; otherwise the coroutine restarts on
				// the next page in the chosen direction.
				List<InfoPlayer> found = doc.Descendants("items").Where(x => x.Element("mark").Value == mark)
					.Select (x => new InfoPlayer
					         {
					Id = x.Element("id").Value,
					Name = x.Element("name").Value, 
					Score = x.Element("score").Value,
					Email = x.Element("email").Value,
					Mark = x.Element("mark").Value,
					Pos = x.Element("pos").Value
				}).ToList();

				if(found.Count > 0)
				{
					page = searchpage;
					ListPlayer.Clear();
					ListPlayer = doc.Descendants("items").Select (x => new InfoPlayer{
						Id = x.Element("id").Value,
						Name = x.Element("name").Value, 
						Score = x.Element("score").Value,
						Email = x.Element("email").Value,
						Mark = x.Element("mark").Value,
						Pos = x.Element("pos").Value
					}).ToList();
					ShowData();
				}else{
					if(searchLeft)
					{
						searchpage--;
					}else{
						searchpage++;
					}
					StartCoroutine(GetMyProfile());
				}
			}
		}
	}

	internal void SearchStage() {
		searchpage = 1;
		if(PlayerPrefs.HasKey(Global._pf_my_page))
		{
			searchpage = PlayerPrefs.GetInt(Global._pf_my_page);
		}
		StartCoroutine(GetMyProfile());
	}

	/// <summary>
	/// 0 resets to page 1 and -1 or 1 step one page; any other value reloads the current page. The
	/// buttons stay hidden until the last row of the new page finishes animating.
	/// </summary>
	internal void GoToPage(int value) {
		btnNext.gameObject.SetActive(false);
		btnPrev.gameObject.SetActive(false);
		switch(value) {
			case 0:
				page = 1;
				break;
			case -1:
				page -= 1;
				break;
			case 1:
				page +=1;
				break;
		}



		if(Content.transform.childCount > 0) {
			for(int i = 0; i < Content.transform.childCount; i++) {
				Destroy(Content.transform.GetChild(i).gameObject);
			}
		}

		StartCoroutine(GetData(StrURL + page));
	}

	void ShowData() {
		for(int i = 0; i < Content.transform.childCount; i++) {
			Destroy(Content.transform.GetChild(i).gameObject);
		}
		// The page is recomputed from the first row's position: Pos 45 gives 45 / 30 + 1 = 2.
		if(ListPlayer.Count > 0) page = ((int.Parse(ListPlayer[0].Pos)) / 30) + 1;
		float width = ItemPlayer.GetComponent<RectTransform>().rect.width;
		// The content height covers every row plus 2 * 60 of margin. Rows sit 60 units apart
		// starting at y = -50.
		float height = ListPlayer.Count * ItemPlayer.GetComponent<RectTransform>().rect.height + (2 * dis_y);
		Content.sizeDelta = new Vector2(width, height);
		Content.transform.position = new Vector2(Content.transform.position.x, 0);
		for(int i = 0; i < ListPlayer.Count; i++) {
			GameObject go = ICTools.AddChild(Content.gameObject, ItemPlayer);
			go.transform.localPosition = new Vector3(0, (-i * dis_y) + pos_y);

			Image img = go.GetComponent<Image>();
			// Alternate rows flip fillOrigin, so the fill animation alternates direction row by
			// row.
			img.fillOrigin = ((i % 2) == 0 ? 0 : 1);


			StartCoroutine(ShowItem(0, img, ListPlayer[i], (i == ListPlayer.Count - 1 ? true : false)));
		}
	}

	IEnumerator ShowItem(float value, Image img, InfoPlayer _player, bool last = false)
	{
		// Each step waits one frame's deltaTime, adds four times that to fillAmount, and restarts
		// itself until the value reaches 1. At 60 fps this is about 15 steps, near a quarter
		// second.
		float delta = Time.deltaTime * 4;
		yield return new WaitForSeconds(Time.deltaTime);
		if(value < 1)
		{
			value += delta;
			img.fillAmount = value;
			StartCoroutine(ShowItem(value, img,_player, last));
		}else{
			Text Stage = img.transform.FindChild("Stage").GetComponent<Text>();
			Text Name = img.transform.FindChild("Name").GetComponent<Text>();
			Text Score = img.transform.FindChild("Score").GetComponent<Text>();
			img.gameObject.name = _player.Pos;
			Stage.text = _player.Pos;
			Name.text = (_player.Name);
			Score.text = _player.Score;

			// The last row decides the paging buttons: Next shows only before countpage, and Prev
			// only after page 1.
			if(last)
			{
				btnNext.gameObject.SetActive(page < countpage ? true : false);
				btnPrev.gameObject.SetActive(page > 1 ? true : false);
			}
		}
	}
	
	float LoadImg(float value, GameObject go, InfoPlayer _player)
	{
		if(value < 1)
		{
			value += Time.deltaTime;
			LoadImg(value, go, _player);
		}
		if(value >= 1)
		{
			value = 1;
			Text Stage = go.transform.FindChild("Stage").GetComponent<Text>();
			Text Name = go.transform.FindChild("Name").GetComponent<Text>();
			Text Score = go.transform.FindChild("Score").GetComponent<Text>();
			go.gameObject.name = _player.Pos;
			Stage.text = _player.Pos;
			Name.text =(_player.Name);
			Score.text = _player.Score;
		}

		return value;
	}
	void ReadData()
	{
		StrURL = string.Format(Global.url_top, Global.id);
		url_myscore = string.Format(Global.url_get, Global.id);
		LoadPage1();
	}

	IEnumerator PostHightScore(string _url) {
		// The response is awaited but its content is not read.
		WWW hs_get = new WWW(_url);
		yield return hs_get;
	}
	
	public void UpHightScore() {
		string url_up = "";
		string Email = PlayerPrefs.GetString(Global._pf_email);
		//get name from email
		string Name = PlayerPrefs.GetString(Global._pf_email);
		if(string.IsNullOrEmpty(Name))
		{
			Name = "Player";
		}
		// Placeholders are filled as {0} best score, {1} escaped name, {2} device identifier, {3}
		// escaped email and {4} game id. The name falls back to "Player" when the stored value is
		// empty.
		url_up = string.Format(Global.url_up,PlayerPrefs.GetInt(Global._pf_max_score), System.Uri.EscapeDataString(Name), SystemInfo.deviceUniqueIdentifier, System.Uri.EscapeDataString(Email), Global.id);
		StartCoroutine(PostHightScore(url_up));
	}
}
