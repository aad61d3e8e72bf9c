/*
 * On Awake, asks GreedyGameAgent for the native unit texture named by UnitId and, when the
 * callback gets one, shows it on a RawImage or on the first mesh material.
 */
using UnityEngine;
using UnityEngine.UI;
using GreedyGame.Runtime;

public class ReplaceTexture : MonoBehaviour {

    public string UnitId;
    public bool UITexture;

        private void Awake ()
	{
		GetTexture (UnitId);
	}

        void Start ()
	{

	}
        public void GetTexture (string id)
	{
            
		Debug.Log ("Replacing Texture");
		GreedyGameAgent.Instance.getNativeUnitTexture (id, delegate(Texture2D brandedTexture) {
			// A null or destroyed texture keeps the current texture.
			if (brandedTexture) {
				if (UITexture) {
					this.GetComponent<RawImage> ().texture = brandedTexture;
				} else {
					this.GetComponent<MeshRenderer> ().materials [0].mainTexture = brandedTexture;
				}
			}
		});
	}
}
