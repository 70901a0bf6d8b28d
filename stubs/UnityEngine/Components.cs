// Stand-in for the Unity engine's assets and built-in components that the scripts use: Sprite,
// AudioClip and TextAsset (blank placeholders and the text of a file), AudioSource, Camera,
// Collider2D, BoxCollider2D, Animator, and the attributes on the scripts.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public AudioClip lastPlayed;

        public void Play()
        {
            lastPlayed = clip;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            lastPlayed = oneShot;
        }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 1f;

        public static Camera main
        {
            get { return Object.FindObjectOfType<Camera>(); }
        }

        // A plain orthographic mapping: the world origin at the screen's centre, one world unit
        // for half the screen's height.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float scale = Screen.height / 2f / orthographicSize;
            return new Vector3(Screen.width / 2f + position.x * scale, Screen.height / 2f + position.y * scale, position.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Animator : Behaviour
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
