using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

/// <summary>
/// Helpers on transforms, components, assets and vectors; FindNode and Must also read as methods
/// of a Transform or GameObject.
/// </summary>
public static class UnGfx
{
    /// <summary>
    /// A shared buffer for non-allocating ray casts.
    /// </summary>
    public static RaycastHit[] rayHits = new RaycastHit[32];

    public static int loadedLevel
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }

    public static string loadedLevelName
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    /// <summary>
    /// Puts child under parent with no local offset, rotation or scale.
    /// </summary>
    public static void Attach(Transform parent, Transform child)
    {
        child.parent = parent;
        Identity(child);
    }

    public static void Identity(Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>
    /// The first node of that name at or below root, depth first; null when there is none.
    /// </summary>
    public static Transform FindNode(this Transform root, string name)
    {
        if (root.name == name)
        {
            return root;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            Transform found = FindNode(root.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The T on the node of that name at or below go; null when either is missing.
    /// </summary>
    public static T GetComponentInChildren<T>(GameObject go, string name) where T : Component
    {
        Transform node = FindNode(go.transform, name);
        return node != null ? node.GetComponent<T>() : null;
    }

    /// <summary>
    /// The first T on go or its parents, nearest first; T may be an interface.
    /// </summary>
    public static T GetFirstComponentUpward<T>(GameObject go) where T : class
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T c = t.GetComponent(typeof(T)) as T;
            if (c != null)
            {
                return c;
            }
        }
        return null;
    }

    /// <summary>
    /// go's T, added when it has none.
    /// </summary>
    public static T GetSafeComponent<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        if (c == null)
        {
            c = go.AddComponent<T>();
        }
        return c;
    }

    /// <summary>
    /// GetSafeComponent as a method of the GameObject.
    /// </summary>
    public static T Must<T>(this GameObject go) where T : Component
    {
        return GetSafeComponent<T>(go);
    }

    public static void SetLayerRecursively(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        for (int i = 0; i < root.childCount; i++)
        {
            SetLayerRecursively(root.GetChild(i), layer);
        }
    }

    /// <summary>
    /// Sets how every renderer at or below root casts shadows.
    /// </summary>
    public static void SetShadowRecursively(Transform root, ShadowCastingMode mode, bool includeInactive)
    {
        Renderer[] renderers = root.GetComponentsInChildren<Renderer>(includeInactive);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].shadowCastingMode = mode;
        }
    }

    public static UnityEngine.Object Load(string path)
    {
        return Resources.Load(path);
    }

    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load(path) as T;
    }

    public static TextureFormat GetTextureFormat(Texture tex)
    {
        Texture2D t2 = tex as Texture2D;
        return t2 != null ? t2.format : TextureFormat.RGBA32;
    }

    /// <summary>
    /// The memory the texture's pixels take, counted at 4 bytes a pixel.
    /// </summary>
    public static float GetTextureSizeBytes(Texture tex)
    {
        return tex.width * tex.height * 4f;
    }

    /// <summary>
    /// "x,y,z" as a vector; missing parts are 0.
    /// </summary>
    public static Vector3 Str2Vector3(string str)
    {
        Vector3 v = Vector3.zero;
        string[] parts = str.Split(',');
        for (int i = 0; i < parts.Length && i < 3; i++)
        {
            v[i] = float.Parse(parts[i].Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }
        return v;
    }

    /// <summary>
    /// From start to end, fast at first and slowing to a stop at t = 1.
    /// </summary>
    public static Vector3 Sinerp(Vector3 start, Vector3 end, float t)
    {
        return Vector3.Lerp(start, end, Mathf.Sin(t * Mathf.PI * 0.5f));
    }

    /// <summary>
    /// A random direction at most angle degrees off dir, as long as dir.
    /// </summary>
    public static Vector3 RandomVectorInsideCone(Vector3 dir, float angle)
    {
        if (dir == Vector3.zero)
        {
            return dir;
        }
        Quaternion toDir = Quaternion.LookRotation(dir);
        Quaternion off = Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), Vector3.forward)
                       * Quaternion.AngleAxis(UnityEngine.Random.Range(0f, angle), Vector3.up);
        return toDir * off * Vector3.forward * dir.magnitude;
    }

    /// <summary>
    /// The elevation in degrees at which a shot at speed, under gravity, travels distance
    /// horizontally while rising height; the flatter of the two arcs. False when out of reach.
    /// </summary>
    public static bool CalculateGravityAngle(float distance, float height, float speed, float gravity, out float angle)
    {
        angle = 0f;
        float v2 = speed * speed;
        float root = v2 * v2 - gravity * (gravity * distance * distance + 2f * height * v2);
        if (root < 0f || distance <= 0f)
        {
            return false;
        }
        angle = Mathf.Atan((v2 - (float)Math.Sqrt(root)) / (gravity * distance)) * Mathf.Rad2Deg;
        return true;
    }

    /// <summary>
    /// The point of segment a0-a1 nearest to the line through b0 and b1.
    /// </summary>
    public static Vector3 ClosePointOfTwoLines(Vector3 a0, Vector3 a1, Vector3 b0, Vector3 b1)
    {
        Vector3 u = a1 - a0;
        Vector3 v = b1 - b0;
        Vector3 w = a0 - b0;
        float a = Vector3.Dot(u, u);
        float b = Vector3.Dot(u, v);
        float c = Vector3.Dot(v, v);
        float d = Vector3.Dot(u, w);
        float e = Vector3.Dot(v, w);
        float denom = a * c - b * b;
        float s = denom > Mathf.Epsilon ? (b * e - c * d) / denom : 0f;
        return a0 + u * Mathf.Clamp01(s);
    }
}

namespace Extension.CommonGfx
{
    public static class UnGfx
    {
        /// <summary>
        /// A server time stamp (seconds since 1970, UTC) as local time.
        /// </summary>
        public static DateTime ConvertIntDateTime(double seconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToLocalTime();
        }
    }
}
