using UnityEngine;

public class SinglePlanet : MonoBehaviour {

    private CardboardHead head;

    public Material[] myMaterials;
    private AudioSource[] myAudios;

    // Use this for initialization
    void Start () {
        
        // The saved index picks both the material and the AudioSource at that position.
        int planet = PlayerPrefs.GetInt("Planet");
        GetComponent<Renderer>().material=myMaterials[planet];
        myAudios = GetComponents<AudioSource>();
        myAudios[planet].Play();



    }
	
	// Update is called once per frame
	void Update () {
        

    }
}
