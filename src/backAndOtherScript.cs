/*
 * Runs the game-over and back navigation for a scene. In VR mode, once the player object is tagged
 * dead, it highlights the gazed-at play-again text button, reloads the game scene on a Cardboard
 * trigger, and starts a countdown that reloads it anyway. A Cardboard tilt in VR mode, or Escape
 * on Android, loads the main menu. Start must find mainPlayer before Update reads its tag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class backAndOtherScript : MonoBehaviour
{
		private CardboardHead head;
		private ArrayList allColliders;
		private GameObject mainPlayer;
		private bool isTimerStarted;
		private GameObject btnNext;
		private int playAgainTimer = 5;
	
		// Use this for initialization
		void Start ()
		{
				BaseVRDevice.GetDevice ().SetVRBackButtonEnabled (false);
				if (PlayerPrefs.GetString ("GameMode") == "VR") {

						mainPlayer = GameObject.Find ("EnvironmentVR/CardboardMain/MainPlayer");
						head = Camera.main.GetComponent<StereoController> ().Head;
						allColliders = new ArrayList ();
						allColliders.Add (GameObject.Find ("EnvironmentVR/CardboardMain/VRMenu/btnNextV").GetComponent<Collider> ());
				} else {
						mainPlayer = GameObject.Find ("Environment/Camera/MainPlayer");
				}
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (mainPlayer.tag == "PlayerDead" && PlayerPrefs.GetString ("GameMode") == "VR") {

						RaycastHit hit;
						foreach (Collider col in allColliders) {
								if (col && head) {

										var didHit = col.Raycast (head.Gaze, out hit, Mathf.Infinity);
										// The color is reset to green every frame and set to red
										// only while the gaze ray hits, so the highlight follows
										// the gaze.
										col.GetComponent<TextMesh> ().color = Color.green;
										if (didHit) {
												col.GetComponent<TextMesh> ().color = Color.red;
												if (Cardboard.SDK.Triggered) {
														if (hit.transform.name == "btnNextV")
																btnPlayAgain ();
												}
										}
								}
						}
						// The flag starts the self-rescheduling countdown once instead of once per
						// frame.
						if (!isTimerStarted) {
								isTimerStarted = true;
								updatePlayAgainTimer ();
						}
				}
				if (PlayerPrefs.GetString ("GameMode") == "VR") {
						if (Cardboard.SDK.Tilted)
								btnBackM ();
				}
			
				backAndroid ();
		}
		void updatePlayAgainTimer ()
		{
			
				if (playAgainTimer == 0) {
						btnPlayAgain ();
				} else {
						// The first call, at 5, leaves the label unchanged. Later calls show 4
						// down to 1, and the call at 0 reloads the scene, about five seconds after
						// death.
						if (playAgainTimer != 5) {
							btnNext = GameObject.Find("EnvironmentVR/CardboardMain/VRMenu/btnNextV");
								if (btnNext != null) {
										btnNext.GetComponent<TextMesh>().text = "Play Again(" + playAgainTimer + ")";
								}
						}
						// The decrement comes after scheduling, so the next call one second later
						// sees the reduced value.
						Invoke ("updatePlayAgainTimer", 1f);
						playAgainTimer--;
				}
		}
		public void btnPlayAgain ()
		{
				SceneManager.LoadScene ("GameScene");
		}

		public void btnBackM ()
		{

				SceneManager.LoadScene ("MainMenu");
		}


		private void backAndroid ()
		{
				if (Input.GetKeyUp (KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
						btnBackM ();
		}
	
}
