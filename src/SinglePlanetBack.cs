/*
 * Returns to the "Planets" scene when the Cardboard viewer is tilted or the Android back key is
 * released, with the SDK's VR back button turned off in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SinglePlanetBack : MonoBehaviour {


    private AudioSource[] myAudios;

    // Use this for initialization
    void Start()
    {
        myAudios = GameObject.Find("Planet").GetComponents<AudioSource>();
        BaseVRDevice.GetDevice().SetVRBackButtonEnabled(false);

    }
       
    // Update is called once per frame
    void Update () {

        if (Cardboard.SDK.Tilted)
        {
            btnBackM();
        }

        backAndroid();

    }

    void stopAudio()
    {
        int planet = PlayerPrefs.GetInt("Planet");
        // The "Planet" preference indexes the AudioSource array, so it must be below the number of
        // AudioSources on the "Planet" object.
        myAudios[planet].Stop();
    }

    public void btnBackM()
    {
        SceneManager.LoadScene("Planets");
    }
    /// <summary>
    /// back button on android
    /// </summary>
    private void backAndroid() {

        if ((Input.GetKeyUp(KeyCode.Escape)) && (Application.platform == RuntimePlatform.Android))
        {
            btnBackM();
        }
    }
}
