/*
 * When an object whose tag contains "Player" enters, sets the crash flag, shows the first child,
 * removes the second after 0.25 s, fails the level, and plays the second AudioSources clip unless
 * it is already playing.
 */
using UnityEngine;

public class landmines : MonoBehaviour
{
	void Start ()
	{

	}
	
	void OnTriggerEnter (Collider obj)
	{
		if (obj.gameObject.tag.Contains ("Player"))
		{
			Motorcycle_Controller.crash = true;
            transform.GetChild(0).gameObject.SetActive(true);
            Destroy(gameObject.transform.GetChild(1).gameObject,.25f);
            GameObject.FindGameObjectWithTag ("scripts").GetComponent<GamePlayDesign> ().LevelFail ();
            if (!GameObject.Find("AudioSources").transform.GetChild(1).GetComponent<AudioSource>().isPlaying)
            {
                GameObject.Find("AudioSources").transform.GetChild(1).GetComponent<AudioSource>().Play();
            }
        }
    }
}
