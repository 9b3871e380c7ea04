using UnityEngine;

/// <summary>
/// On the rider's body: the checkpoint stores its x, the finish line completes the level, and the
/// body hitting the ground crashes the bike. Finish and crash act once a run.
/// </summary>
public class BodyTrigger : MonoBehaviour
{
    // Stars collected this run, counted by Wheels.
    public static int Star;
    public static bool finish;

    void Start()
    {
        finish = false;
    }

    void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "CheckPoint")
        {
            GamePlayDesign.isCheckPointCollected = true;
            GamePlayDesign.CheckPoints = obj.transform.position.x;
        }
        if (obj.gameObject.tag == "Finish" && !finish && !Motorcycle_Controller.crash)
        {
            finish = true;
            GamePlayDesign.Instance.LevelComplete();
        }
    }

    void OnCollisionEnter(Collision obj)
    {
        if (obj.gameObject.tag == "Ground" && !finish && !Motorcycle_Controller.crash)
        {
            Motorcycle_Controller.crash = true;
            PlaySound.instance.PlayCrashSound();
            GamePlayDesign.Instance.LevelFail();
        }
    }
}
