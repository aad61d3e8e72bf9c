using UnityEngine;

/// <summary>
/// Gives other scripts the scene's live instance of T; T sets Instance in its Awake.
/// </summary>
public class Persistent<T> : MonoBehaviour where T : MonoBehaviour {

	public static T Instance;
}
