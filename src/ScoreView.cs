/*
 * Floating score text drawn at sorting order 3, placed by SetInfor and hidden one second after
 * each activation.
 */
using UnityEngine;

public class ScoreView : MonoBehaviour {

	void Start () {
		gameObject.GetComponent<MeshRenderer>().sortingOrder = 3;
	}
	
	void OnEnable () {
		Invoke("Hide", 1);
	}

	void Hide(){
		gameObject.SetActive (false);
	}

	public void SetInfor(Vector2 pos, int score){
		GetComponent<TextMesh> ().text = score.ToString ();
		transform.position = pos;
	}
}
