// Stand-in for Unity's built-in components and assets that the game only sets or reads back:
// camera, light, physics bodies and colliders, audio, textures, materials, particles, renderers.
// Nothing is rendered, simulated or played: each holds the state the code and the host give it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;
        public RenderTexture targetTexture;
    }

    public class Light : Behaviour
    {
        public float range = 10;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public Collider collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct WheelFrictionCurve
    {
        public float stiffness;
    }

    public struct JointSpring
    {
        public float damper;
    }

    public class WheelCollider : Collider
    {
        public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 };
        public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
        public float suspensionDistance = 0.3f;
        public JointSpring suspensionSpring;
    }

    public class ConfigurableJoint : Component
    {
        public bool autoConfigureConnectedAnchor = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public bool loop;
        public AudioClip lastOneShot;

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
        {
            lastOneShot = oneShot;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
        public int width;
        public int height;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetFloat(string propertyName, float value)
        {
            properties[propertyName] = value;
        }

        public void SetColor(string propertyName, Color value)
        {
            properties[propertyName] = value;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            properties[propertyName] = value;
        }
    }

    public class Renderer : Component
    {
        public Material material;
        public bool receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            public bool enabled;
        }

        public struct MainModule
        {
        }

        public EmissionModule emission = new EmissionModule { enabled = true };
        public MainModule main;
    }

    public class Projector : Behaviour
    {
        public float orthographicSize = 1;
        public Material material;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
