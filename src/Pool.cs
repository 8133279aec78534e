/*
 * Keeps the first Pool alive across scene loads and destroys later copies.
 */
using UnityEngine;

public class Pool : MonoBehaviour {
	static bool isCreate = false;

	void Start () {
		if(!isCreate){
			isCreate = true;
			DontDestroyOnLoad (gameObject);
		}else{
			Destroy (gameObject);
		}
	}
}
