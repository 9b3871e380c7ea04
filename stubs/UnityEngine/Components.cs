// Stand-in for the Unity engine: physics with no physics engine, sound and pictures as plain
// state; each sound played is printed.
using System;

namespace UnityEngine
{
    public enum ForceMode { Acceleration, VelocityChange }

    public enum RigidbodyConstraints { None, FreezeAll }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag, angularDrag;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        // VelocityChange adds to the velocity at once; Acceleration acts over the step.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.VelocityChange ? force : force * Time.deltaTime;

        // One physics step: gravity and drag change the velocity, which moves the transform.
        internal void Step(float seconds)
        {
            if (constraints == RigidbodyConstraints.FreezeAll)
                return;
            if (useGravity)
                velocity.y -= 9.81f * seconds;
            velocity = velocity * Math.Max(0, 1 - drag * seconds);
            transform.position += velocity * seconds;
        }
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute, isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[sound] play " + clip);
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log("[sound] pause " + clip);
        }

        public void PlayOneShot(AudioClip clip, float volume) => Debug.Log("[sound] play once " + clip);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => Debug.Log("[sound] play at point " + clip);
    }

    public class Material : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public void Play() => Debug.Log("[particles] play " + name);
    }
}
