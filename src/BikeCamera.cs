using UnityEngine;

/// <summary>
/// Keeps the main camera at a fixed offset from the selected bike, and jumps to it when a game starts.
/// </summary>
public class BikeCamera : MonoBehaviour {

	public Transform target;
	public Vector3 offset = new Vector3 (0, 3, -6);

	void OnEnable () {
		GameManger.onGameStartListener += Follow;
	}

	void OnDisable () {
		GameManger.onGameStartListener -= Follow;
	}

	void LateUpdate () {
		if (target) {
			Follow ();
		}
	}

	private void Follow () {
		transform.position = target.position + offset;
	}
}
