/*
 * Builds the pools in Start: one hidden instance per bike prefab and a fixed number of hidden
 * currency instances, all handed out by index. GetBike hides every pooled bike before showing the
 * requested one. GetCurrency shows the coin at an index, and DisableCurrencies hides all pooled
 * coins. Start must run before any getter, because the lists are created there.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour {

	public GameObject[] bikePrefabs;
	public GameObject currencyPrefab;
	/// <summary>
	/// Indexes passed to GetCurrency must stay below this count.
	/// </summary>
	public int currenyPoolSize = 5;
	private List<GameObject> currencyPool;
	private List<GameObject> bikePool;

	// Use this for initialization
	void Start () {
		bikePool = new List<GameObject> ();
		currencyPool = new List<GameObject> ();

		for (int i = 0; i < bikePrefabs.Length; i++) {
			GameObject go = Instantiate (bikePrefabs [i]);
			go.SetActive (false);
			bikePool.Add (go);
		}

		for (int i = 0; i < currenyPoolSize; i++) {
			GameObject currency = Instantiate (currencyPrefab);
			currency.SetActive (false);
			currencyPool.Add (currency);
		}
	}

	public GameObject GetCurrency(int i){
		if (currencyPool [i] != null) {
			currencyPool [i].SetActive (true);
			return currencyPool [i];
		} 
		// This instance is not added to the pool, so DisableCurrencies never hides it.
		GameObject go = Instantiate (currencyPrefab);
		return go;
	}

	public void DisableCurrencies(){
		for (int i = 0; i < currencyPool.Count; i++) {
			if (currencyPool [i] != null) {
				currencyPool [i].SetActive (false);
			}
		}
	}

	public GameObject GetBike(int i){
		for (int j = 0; j < bikePool.Count; j++) {
			if (bikePool [j] != null) {
				bikePool [j].SetActive (false);
			}
		}
		if (bikePool [i] != null) {
			bikePool [i].SetActive (true);
			return bikePool [i];
		} 
		GameObject go = Instantiate (bikePrefabs [i]);
		return go;
	}
}
