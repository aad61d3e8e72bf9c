using UnityEngine;

/// <summary>
/// Raises a static event when the Player tag enters this trigger; currency objects hide after one
/// pickup.
/// </summary>
public class RingsControl : MonoBehaviour {

       //Determines type of object
	public enum RingTypes
   {
		Red,
		Green,
		Blue,
        Currency
	}
       //determines type of ring in editor

	public RingTypes thisRingType;

	public delegate void OnRingEnterListener(RingTypes t);

	public static event OnRingEnterListener onRingEnterListener;

        private void RingEnterListener (RingTypes t)
	{
		// Skips the call when no listener is subscribed.
		if (onRingEnterListener != null) {
			onRingEnterListener(t);
		}
	}
        //Check for bike hit. Send message to other listeners. Currency is single use object
    private void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Player")) {

			RingEnterListener (thisRingType);

			if (thisRingType == RingTypes.Currency) {

				// Deactivated after notifying so it cannot be collected again.
				this.gameObject.SetActive (false);
			}

		}
	}
}
