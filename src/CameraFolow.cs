using UnityEngine;

/// <summary>
/// Follows the player, its x and y kept inside the level's bounds that GameManager hands on.
/// </summary>
public class CameraFolow : MonoBehaviour {
	private Transform player;
	private BoxCollider2D bonus;

	void Start() {
		player = FindObjectOfType<DemoScene>().transform;
	}

	public void UpdateBonus(BoxCollider2D box) {
		bonus = box;
	}

	void LateUpdate() {
		Vector3 center = bonus.transform.position;
		float x = Mathf.Clamp(player.position.x, center.x - bonus.size.x / 2, center.x + bonus.size.x / 2);
		float y = Mathf.Clamp(player.position.y, center.y - bonus.size.y / 2, center.y + bonus.size.y / 2);
		transform.position = new Vector3(x, y, transform.position.z);
	}
}
