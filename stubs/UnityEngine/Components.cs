// A stand-in for the Unity engine, not Unity itself: colliders, bodies, cameras, sound and
// animation. Nothing is drawn or heard: what starts is printed; clips have a name and a length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public abstract class Collider : Component
{
    public bool enabled { get; set; } = true;
    public bool isTrigger;
    public Vector3 center;

    internal Vector3 worldCenter => transform.position + transform.rotation * center;

    public abstract Vector3 ClosestPoint(Vector3 position);

    internal static Vector3 InBall(Vector3 position, Vector3 middle, float radius)
    {
        Vector3 offset = position - middle;
        return offset.magnitude <= radius ? position : middle + offset * (radius / offset.magnitude);
    }

    /// <summary>Projects back and forth between both volumes, which meet where the projections do.</summary>
    internal bool Overlaps(Collider other)
    {
        Vector3 point = worldCenter;
        for (int i = 0; i < 16; i++)
        {
            point = ClosestPoint(other.ClosestPoint(point));
        }
        return (other.ClosestPoint(point) - point).magnitude < 1e-3f;
    }
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;

    public override Vector3 ClosestPoint(Vector3 position) => InBall(position, worldCenter, radius);
}

public class CapsuleCollider : Collider
{
    public float radius = 0.5f;
    public float height = 2;

    public override Vector3 ClosestPoint(Vector3 position)
    {
        float reach = Math.Max(height / 2 - radius, 0);
        Vector3 local = Quaternion.Inverse(transform.rotation) * (position - worldCenter);
        return InBall(position, worldCenter + transform.rotation * new Vector3(0, Math.Clamp(local.y, -reach, reach), 0), radius);
    }
}

public class Rigidbody : Component
{
    internal Vector3 velocity;

    /// <summary>A force along the body's own axes, acting for one frame on a mass of 1.</summary>
    public void AddRelativeForce(Vector3 relativeForce) => velocity += transform.rotation * relativeForce * Time.deltaTime;
}

public struct Ray
{
    public Vector3 origin;
    public Vector3 direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = direction / direction.magnitude;
    }
}

public struct RaycastHit
{
    public Collider collider { get; internal set; }
}

public static class Physics
{
    /// <summary>The nearest enabled collider that the ray meets, found by stepping the free distance.</summary>
    public static bool Raycast(Ray ray, out RaycastHit hitInfo)
    {
        hitInfo = default;
        float nearest = float.MaxValue;
        foreach (Collider collider in Engine.Active<Collider>().Where(collider => collider.enabled))
        {
            float distance = 0;
            for (int i = 0; i < 200 && distance < nearest; i++)
            {
                Vector3 point = ray.origin + ray.direction * distance;
                float gap = (collider.ClosestPoint(point) - point).magnitude;
                if (gap < 1e-3f)
                {
                    // A ray that starts inside a collider does not hit it.
                    if (i > 0)
                    {
                        nearest = distance;
                        hitInfo.collider = collider;
                    }
                    break;
                }
                distance += gap;
            }
        }
        return hitInfo.collider != null;
    }
}

public class Camera : Behaviour
{
    public float fieldOfView = 60;

    public static Camera main => Engine.Active<Camera>().FirstOrDefault(camera => camera.enabled && camera.CompareTag("MainCamera"));

    /// <summary>A ray from the camera through a pixel; (0, 0) is the screen's bottom left.</summary>
    public Ray ScreenPointToRay(Vector3 pos)
    {
        float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        Vector3 local = new Vector3((2 * pos.x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * pos.y / Screen.height - 1) * tan, 1);
        return new Ray(transform.position, transform.rotation * local);
    }
}

public class AudioClip : Object
{
    public AudioClip(string name, float length) => (this.name, this.length) = (name, length);

    public float length { get; }
}

public class AnimationClip : Object
{
    public AnimationClip(string name, float length) => (this.name, this.length) = (name, length);

    public float length { get; }
}

/// <summary>Plays one clip at a time for its length; a disabled source plays nothing.</summary>
public class AudioSource : Behaviour
{
    public AudioClip clip;
    internal float remaining;
    internal bool paused;

    public bool isPlaying => enabled && !paused && remaining > 0;

    public void Play() => remaining = Sound(clip) ? clip.length : remaining;

    public void PlayOneShot(AudioClip clip) => Sound(clip);

    public void Stop() => (remaining, paused) = (0, false);

    public void Pause() => paused = true;

    public void UnPause() => paused = false;

    bool Sound(AudioClip sound)
    {
        if (!sound || !enabled || !gameObject.activeInHierarchy)
        {
            return false;
        }
        Engine.Print($"{name} sound {sound.name}");
        return true;
    }
}

public class AnimationState
{
    internal AnimationClip clip;
    public float speed = 1;
}

/// <summary>
/// Plays one clip at a time, once, for its length over its speed. A frame's last clip is what is
/// seen, so it is printed when it differs from the one before.
/// </summary>
public class Animation : Behaviour
{
    readonly Dictionary<string, AnimationState> states = new();
    string current, queued, shown;
    float remaining;

    public AnimationState this[string name] => states.GetValueOrDefault(name);

    public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { clip = clip };

    public void Play(string animation) => CrossFade(animation);

    public void CrossFade(string animation, float fadeLength = 0.3f)
    {
        if (!IsPlaying(animation))
        {
            Begin(animation);
        }
    }

    /// <summary>Starts the clip when the current one ends.</summary>
    public void CrossFadeQueued(string animation, float fadeLength)
    {
        if (current == null)
        {
            Begin(animation);
        }
        else
        {
            queued = animation;
        }
    }

    public bool IsPlaying(string name) => current == name;

    public void Stop() => current = queued = null;

    void Begin(string animation)
    {
        current = animation;
        remaining = animation == null ? 0 : states[animation].clip.length / states[animation].speed;
    }

    internal void Advance(float deltaTime)
    {
        if (current != null && (remaining -= deltaTime) <= 0)
        {
            Begin(queued);
            queued = null;
        }
        if (current != shown)
        {
            shown = current;
            if (current != null)
            {
                Engine.Print($"{name} clip {current}");
            }
        }
    }
}

public class CanvasGroup : Behaviour
{
    public float alpha = 1;
}
