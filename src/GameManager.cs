/*
 * Sets up the chosen level and tracks the player's stats during play. Start must run LoadData,
 * InitScreen and InitUI in that order. Volumes and the chosen map come from DataStorage, the
 * player is moved to the spawn point, and then stats are reset and pushed to the UI. Pickup and
 * attack methods change fields on the shared DemoScene and mirror each change in UIManager. Losing
 * all health hides the player and plays a falling marker, then reloads with one life fewer or
 * shows game over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Tiled2Unity;

public class GameManager : MonoBehaviour {
	public List<GameObject> Maps;

	public Transform SwampPosition;

	public UIManager Ui;

	public GameObject curCheckPoint;

	public GameObject deathParticle;

	public GameObject respawnParticle;

	public float respawnDelay = 0.1f;

	public GameObject Bonus;

	public GameObject Die;

	public AudioClip auEmptyAttack;

	private DemoScene player;

	private SoundManager soundManager;

	private float initTime;

	private bool invincible;

	private void Start() {
		initTime = Time.time;
		player = FindObjectOfType<DemoScene>();
		soundManager = FindObjectOfType<SoundManager>();
		LoadData();
		InitScreen();
		InitUI();
	}

	public void UpdateScore(int score) {
		player.Score += score;
		Ui.UIScoreUpdate(player.Score);
	}
	
	private void LoadData() {
		//music
		soundManager.Music.volume = float.Parse(DataStorage.get(Utils.KEY_MUSIC));
		//sound
		soundManager.Sound.volume = float.Parse(DataStorage.get(Utils.KEY_SOUND));
		// Stored level numbers start at 1, so level 1 selects Maps[0].
		int selectLvl = int.Parse(DataStorage.get(Utils.KEY_SELECTED_LEVEL));

		
		
		//remove old level and init new level
		TiledMap[] tms = FindObjectsOfType<TiledMap> ();
		if(tms.Length > 0) {
			foreach(TiledMap tm in tms) {
				Destroy(tm.gameObject);
			}
		}
		GameObject fo = Instantiate(Maps[selectLvl - 1], Vector3.zero, Quaternion.identity);
		
		// Pixel sizes are scaled by 0.01 to world units. A 3200x640 px map gives 32x6.4, so Bonus
		// is centred at (16, -3.2) with a collider spanning the whole map, and that collider is
		// handed to the camera.
		float MapWidth = fo.GetComponent<TiledMap>().MapWidthInPixels * 0.01f;
		float MapHeight = fo.GetComponent<TiledMap>().MapHeightInPixels * 0.01f;
		Bonus.transform.position = new Vector2(MapWidth/2, -MapHeight/2);
		Bonus.GetComponent<BoxCollider2D>().size = new Vector2(MapWidth, MapHeight);
		FindObjectOfType<CameraFolow>().UpdateBonus(Bonus.GetComponent<BoxCollider2D>());
	}

	private void InitScreen() {
		player.transform.position = SwampPosition.position;
	}

	public void EnemyAttack(int damage) {
		soundManager.PlaySingle(auEmptyAttack);

		// Damage above 1 kills outright, even while invincible, because this check runs before the
		// invincibility test. With damage 1 and health 3 outside the grace period, health drops to
		// 2 and the blinking starts.
		if(damage > 1) {
			player.Health = 0;
		}

		if(!invincible) {
			if(player.Health > 0) {
				player.Health -= damage;
			}
			Ui.UpdateLifeIcon(player.Health);
			StartCoroutine(ReAttack(Utils.TIME_PLAYER_HIDEN));
		}

		// Health is clamped at zero, and reaching zero triggers the respawn sequence.
		if(player.Health < 0) {
			player.Health = 0;
		}
		
		if(player.Health <= 0) {
			RespawnPlayer();
		}
	}

	/// <summary>
	/// Four blink cycles, each with two waits of count/4, so the grace period lasts twice count.
	/// For example, count 1 gives eight 0.25 s waits, 2 s in all. EnemyAttack applies no damage
	/// while invincible is true.
	/// </summary>
	private IEnumerator ReAttack(float count) {
		invincible = true;
		Color tmp = player.GetComponent<SpriteRenderer>().color;
		for(int i = 0; i < 4; i++) {
			tmp.a = 0.5f;
			player.GetComponent<SpriteRenderer>().color = tmp;
			yield return new WaitForSeconds(count/4);
			tmp.a = 0.9f;
			player.GetComponent<SpriteRenderer>().color= tmp;
			yield return new WaitForSeconds(count/4);
		}
		invincible = false;
	}

	/// <summary>
	/// Health starts at 3 and UpdateHealth can raise it to 4. Shots start at 8 and UpdateShot caps
	/// them at 11. Score carries over from storage and is created as "0" when missing.
	/// </summary>
	private void InitUI() {
		int life = int.Parse(DataStorage.get(Utils.LIFE_DEFAULT));
		player.Life = life;
		player.Health = 3;
		player.Shot = 8;
		player.Coin = 0;
		player.Tictac = 240;

		if(DataStorage.exist(Utils.KEY_SCORE)) {
			player.Score = int.Parse(DataStorage.get(Utils.KEY_SCORE));
		} else {
			player.Score = 0;
			DataStorage.put(Utils.KEY_SCORE, "" + 0);
		}

		Ui.InitUI(player);
	}

	public void UpdateCoin() {
		player.Coin += 1;
		Ui.UICoinUpdate(player.Coin);
		UpdateScore(50);
	}
	
	public void UpdateShot() {
		if(player.Shot < 11) {
			player.Shot += 1;
		}
		
		Ui.UIShotUpdate(player.Shot);
		UpdateScore(120);
	}

	public void UpdateShotAttack() {
		if(player.Shot > 0) {
			player.Shot -= 1;
		}
		Ui.UIShotUpdate(player.Shot);
	}

	public bool HasShots() {
		if(player.Shot > 0){
			return true;
		}
		return false;
	}
	
	public void UpdateHealth() {
		if(player.Health < 4) {
			player.Health += 1;
		}
		Ui.UIHealthUpdate(player.Health);
		UpdateScore(160);
	}
	
	public void RespawnPlayer() {
		// The player is disabled rather than destroyed, so the same object stays referenced.
		player.gameObject.SetActive (false);
		GameObject g = Instantiate(Die, player.transform.position, Quaternion.identity);
		StartCoroutine(RespawnPlayerCoro (g));
	}

	public IEnumerator RespawnPlayerCoro(GameObject die) {
		// The marker rises 1.5 units over 0.8 s, then after a 0.4 s delay falls to y = -8 over 1.2
		// s. The 1.4 s wait below overlaps both tweens.
		iTween.MoveTo (die, iTween.Hash ("y", die.transform.position.y + 1.5f, "time", 0.8f, "easeType", iTween.EaseType.easeInBounce));
		iTween.MoveTo (die, iTween.Hash ("y", -8f, "delay", 0.4f, "time", 1.2f, "easeType", iTween.EaseType.easeInOutBack));
		yield return new WaitForSeconds (1.4f);

		int life = int.Parse (DataStorage.get (Utils.LIFE_DEFAULT));
		// With 3 stored lives, 2 is written back and passed to LoadLevel. With 1 life, the
		// game-over screen opens instead.
		if(life > 1){
			life--;
			DataStorage.put(Utils.LIFE_DEFAULT, "" + life);
			GetComponent<SceneLoader>().LoadLevel(life);
		}
		else{
			Ui.GameoverClick ();
		}
	}
}
