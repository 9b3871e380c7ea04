/*
 * Sits on a wheel whose parent carries a Motorcycle_Controller. Trigger zones set flags, and
 * FixedUpdate turns those flags into velocity changes on the bike body every physics step. "fan"
 * zones push up, and also forward while accelerating; "fan2" zones push backward. Pipes swap to
 * pipeTranMat, and star pickups play a sound and a particle effect, set GamePlayDesign.isStar and
 * count BodyTrigger.Star. Ground pieces that have a Rigidbody are released shortly after a wheel
 * hits them and destroyed 2 s later.
 */
using System.Collections;
using UnityEngine;

public class Wheels : MonoBehaviour
{
    public Material pipeOrigMat;
    public Material pipeTranMat;

    private bool isFanOn;
    private bool isFanOn2;
    /// <summary>
    /// After 0.35 s the hit body loses drag and all constraints so it moves freely, and it is
    /// destroyed 2 s after that.
    /// </summary>
    private IEnumerator unfreezeRigidbody(Collision obj)
    {
        yield return new WaitForSeconds(.35f);
        obj.gameObject.GetComponent<Rigidbody>().drag = 0;
        obj.gameObject.GetComponent<Rigidbody>().angularDrag = 0;
        obj.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        Destroy(obj.gameObject, 2);
    }

    void Start()
    {
        isFanOn = false;
    }
    void Update()
    {

    }
    void FixedUpdate()
    {
        if (isFanOn)
        {
            float add = 0;
            if (transform.parent.GetComponent<Motorcycle_Controller>().accelerate)
            {
                add = .1f;
            }
            else
                add = 0;
            // VelocityChange ignores mass and is applied every physics step. At the default 0.02 s
            // step, upward speed inside a fan rises by 50 units per second each second.
            transform.parent.GetComponent<Motorcycle_Controller>().body.AddForce(new Vector3(add, 1, 0), ForceMode.VelocityChange);
        }

        if (isFanOn2)
        {
            // Subtracts 10 from x velocity on every physics step spent in a "fan2" zone.
            transform.parent.GetComponent<Motorcycle_Controller>().body.AddForce(new Vector3(-10, 0, 0), ForceMode.VelocityChange);
        }
    }

    void OnCollisionEnter(Collision obj)
    {
        if (obj.gameObject.tag == "Ground")
        {
            // Ground objects without a Rigidbody are skipped.
            if (obj.gameObject.GetComponent<Rigidbody>() == null)
                return;
            StartCoroutine(unfreezeRigidbody(obj));
        }
    }

    void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "pipe")
        {
            obj.gameObject.GetComponent<Renderer>().material = pipeTranMat;
        }
        if (obj.gameObject.tag == "fan")
        {
            isFanOn = true;
            print("sadncjka");

        }
        if (obj.gameObject.tag == "fan2")
        {
            isFanOn2 = true;
            print("sadncjka");
        }
        if (obj.gameObject.tag == "star1" || obj.gameObject.tag == "star2" || obj.gameObject.tag == "star3")
        {
            // CoinSmoke and the first AudioSources child are looked up by name on every pickup, so
            // both must exist in the scene.
            GameObject.Find("AudioSources").transform.GetChild(0).GetComponent<AudioSource>().Play();
            GameObject coinSmoke = GameObject.Find("CoinSmoke");
            coinSmoke.transform.position = obj.transform.position;
            coinSmoke.GetComponent<ParticleSystem>().Play();
            if (obj.gameObject.tag == "star1")
            {
                GamePlayDesign.isStar[0] = true;
                print(GamePlayDesign.isStar[0]);
            }
            if (obj.gameObject.tag == "star2")
            {
                GamePlayDesign.isStar[1] = true;
                print(GamePlayDesign.isStar[1]);
            }
            if (obj.gameObject.tag == "star3")
            {
                GamePlayDesign.isStar[2] = true;
                print(GamePlayDesign.isStar[2]);
            }
            Destroy(obj.gameObject);
            BodyTrigger.Star++;
        }
    }

    void OnTriggerExit(Collider obj)
    {
        if (obj.gameObject.tag == "pipe")
        {
            // Only the rear wheel restores the pipe's original material on exit, so the pipe stays
            // swapped until the rear wheel leaves it.
            if (this.gameObject.name == "rear wheel")
            {
                obj.gameObject.GetComponent<Renderer>().material = pipeOrigMat;
            }
        }
        if (obj.gameObject.tag == "fan")
        {
            isFanOn = false;
        }
        if (obj.gameObject.tag == "fan2")
        {
            isFanOn2 = false;
        }
    }
}
