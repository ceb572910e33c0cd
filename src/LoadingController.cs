/*
 * Plays a sound outside tutorial mode, picks the next unplayed level while fewer than five have
 * been played (three played selects level 4), then loads the TutorialMode scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class LoadingController : MonoBehaviour {
    public AudioSource sound;
	// Use this for initialization
	void Start ()
    {
        if(!GameConstants.isTutorialMode)
        {
            sound.Play();
        }

        if(PreferenceManager.getLevelsPlayed() < 5)
        {
            GameConstants.selectedLevel = PreferenceManager.getLevelsPlayed() + 1;
        }
        

        SceneManager.LoadScene("TutorialMode");

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
