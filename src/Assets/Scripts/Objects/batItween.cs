/*
 * Once the GameLogic object reports RUNNING, starts one iTween move along the "batpath1" path over
 * time seconds, oriented to the path. The activate flag stops the move from restarting.
 */
using UnityEngine;

public class batItween : MonoBehaviour {
	public int time = 15;
	bool activate;
	GameObject gameLogic;
	// Use this for initialization
	void Start () {
	
		gameLogic = GameObject.Find ("GameLogic");
	}
	
	// Update is called once per frame
	void Update () {


				if (gameLogic.GetComponent<GameLogic> ().gameState.Equals (GameState.RUNNING) && !activate) {
						iTween.MoveTo (gameObject, iTween.Hash ("path", iTweenPathVector.GetPath("batpath1"),"time", time, "orientToPath", true, "easetype", iTween.EaseType.easeInOutSine));
						activate = true;
				}

	}
}
