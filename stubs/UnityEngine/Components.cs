// Stands in for the UnityEngine components and assets the scripts use: colliders, rigidbody, animator and its state
// behaviours, audio, camera, physics queries, materials, textures, sprites and the immediate-mode GUI label.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CapsuleCollider : Collider
    {
    }

    public enum RigidbodyConstraints { None, FreezeRotation, FreezeAll }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public RigidbodyConstraints constraints;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out bool value) && value;
        }

        /// <summary>
        /// This stub sets the parameter true and leaves it set, whereas Unity resets a trigger once
        /// a transition consumes it.
        /// </summary>
        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        internal override Component Clone()
        {
            var copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<string, bool>(parameters);
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && camera && camera.isActiveAndEnabled) return camera;
                }
                return null;
            }
        }

        /// <summary>
        /// This stub casts straight down from the camera's height at the screen point's x and y,
        /// whereas Unity projects the ray through the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, transform.position.y, position.y), new Vector3(0, -1, 0));
        }
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        /// <summary>
        /// This stub hits the nearest enabled collider whose object's position lies within 0.5 of
        /// the ray, ignoring shape, whereas Unity tests the collider's geometry.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in Engine.objects)
            {
                Collider collider = go.GetComponent<Collider>();
                if (!collider || !collider.enabled || !go.activeInHierarchy) continue;
                Vector3 toCollider = go.transform.position - ray.origin;
                float along = Vector3.Dot(toCollider, ray.direction);
                if (along < 0 || along >= nearest || (toCollider - ray.direction * along).magnitude > 0.5f) continue;
                nearest = along;
                hitInfo.collider = collider;
            }
            return hitInfo.collider;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) ignoredLayers.Add((layer1, layer2));
            else ignoredLayers.Remove((layer1, layer2));
        }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public static class GUI
    {
        public static string lastLabel;

        public static void Label(Rect position, string text, string style)
        {
            lastLabel = text;
        }
    }
}
