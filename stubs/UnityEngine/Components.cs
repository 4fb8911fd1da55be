// Stand-in for the Unity engine (not Unity itself): the components the scripts use, holding their
// values only. No rendering, sound or animation clips; the Host plays the animation assets' part.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The live camera tagged MainCamera.</summary>
        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public enum SpriteMaskInteraction
    {
        None,
        VisibleInsideMask
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, float> values = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out float value) ? value : 0;
    }

    public class SpriteRenderer : Behaviour
    {
        public SpriteMaskInteraction maskInteraction;
        Dictionary<string, float> properties = new Dictionary<string, float>();
        public void GetPropertyBlock(MaterialPropertyBlock block) => block.values = new Dictionary<string, float>(properties);
        public void SetPropertyBlock(MaterialPropertyBlock block) => properties = new Dictionary<string, float>(block.values);
    }

    /// <summary>A blank placeholder for art.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A blank placeholder for sound.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Plays nothing; a played source counts as playing until stopped.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color;
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>The Host sends the actions' messages to this object, as the Send Messages behaviour does.</summary>
    public class PlayerInput : Behaviour
    {
        public string currentControlScheme = "Keyboard&Mouse";
        public InputDevice[] devices = { new InputDevice() };
    }

    public class InputValue
    {
        readonly object value;
        public InputValue(object value) => this.value = value;
        public T Get<T>() => (T)value;
    }

    public class InputDevice
    {
    }

    /// <summary>Keeps the motor speeds last set; no device is driven.</summary>
    public class Gamepad : InputDevice
    {
        public float lowFrequency, highFrequency;

        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            this.lowFrequency = lowFrequency;
            this.highFrequency = highFrequency;
        }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1;
    }
}
