// Stand-ins for the engine plug-ins the game uses besides NGUI: 2D Toolkit sprite animation,
// DOTween transform tweens, the PathologicalGames spawn pool and the loop scroll view.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public int regionH = 100;
    public Bounds GetBounds() { Bounds b = new Bounds(); b.size = new Vector3(1, 1, 0); return b; }
}

public class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteDefinition CurrentSprite { get; } = new tk2dSpriteDefinition();
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }
    public WrapMode wrapMode = WrapMode.Loop;
}

/// <summary>Plays a clip by name: a blank clip becomes the current one, nothing is drawn.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimationClip CurrentClip { get; private set; }
    public tk2dBaseSprite Sprite { get { return GetComponent<tk2dSprite>(); } }

    public void Play(string name)
    {
        // The name is ignored and each call makes a new looping clip, whereas 2D Toolkit looks up
        // the named clip in the animator's library and plays its frames.
        CurrentClip = new tk2dSpriteAnimationClip();
    }
}

namespace DG.Tweening
{
    public enum Ease { Linear, InOutSine }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }

    public class Tween
    {
        internal Transform target;
        internal Vector3 start, end;
        internal float duration, elapsed;
        internal bool punch;
    }

    public class Tweener : Tween { }

    /// <summary>Tweens move their transform to the end value over their duration, then complete.</summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static int Clear(bool destroy = false)
        {
            int n = tweens.Count;
            tweens.Clear();
            return n;
        }

        internal static Tweener Add(Transform target, Vector3 end, float duration, bool punch)
        {
            Tweener t = new Tweener();
            t.target = target;
            t.start = target.localPosition;
            t.end = end;
            t.duration = duration;
            t.punch = punch;
            tweens.Add(t);
            return t;
        }

        internal static void Tick()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.elapsed += Time.deltaTime;
                bool done = t.elapsed >= t.duration;
                if (t.target == null) { tweens.Remove(t); continue; }
                if (t.punch) t.target.localPosition = done ? t.start : t.start + t.end * (1f - t.elapsed / t.duration);
                else t.target.localPosition = done ? t.end : Vector3.Lerp(t.start, t.end, t.elapsed / t.duration);
                if (done) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, endValue - (target.position - target.localPosition), duration, false);
        }

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            // The path type, mode and resolution are ignored and the tween heads straight for the
            // last waypoint, unlike DOTween, which follows a curve through every point.
            return DOTween.Add(target, path.Length > 0 ? path[path.Length - 1] : target.localPosition, duration, false);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            // Vibrato and elasticity are ignored, so the position jumps by the punch and eases
            // linearly back to the start; DOTween shakes back and forth around it.
            return DOTween.Add(target, punch, duration, true);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is ignored, so every tween moves linearly, unlike DOTween, which applies the
        /// chosen easing curve.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
    }
}

namespace PathologicalGames
{
    public class PrefabPool
    {
        internal Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances;
        public bool limitFIFO;

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    /// <summary>Registers itself under its poolName (else its object's name less "Pool") when it wakes.</summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        readonly List<PrefabPool> pools = new List<PrefabPool>();

        void Awake()
        {
            if (poolName == "") poolName = gameObject.name.Replace("Pool", "").Replace("(Clone)", "");
            PoolManager.Pools[poolName] = this;
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            // The pool is only recorded, with no instances preloaded, whereas the spawn pool
            // creates preloadAmount instances of the prefab.
            if (!pools.Contains(prefabPool)) pools.Add(prefabPool);
        }
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        public bool Destroy(string poolName)
        {
            SpawnPool pool;
            if (!TryGetValue(poolName, out pool)) return false;
            Remove(poolName);
            UnityEngine.Object.Destroy(pool.gameObject);
            return true;
        }
    }

    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }
}

public class Syvenex_LoopItemData { }

public class Syvenex_LoopItemData1 : Syvenex_LoopItemData
{
    internal string name;
    public Syvenex_LoopItemData1(string name) { this.name = name; }
}

public class Syvenex_LoopItemObject
{
    public UIWidget widget;
    public int dataIndex;
}

/// <summary>Makes one item (a blank widget) per data entry and calls the game's callback for it.</summary>
public class Syvenex_LoopScrollView : MonoBehaviour
{
    public delegate void DelegateHandler(Syvenex_LoopItemObject item, Syvenex_LoopItemData data);
    readonly List<GameObject> items = new List<GameObject>();

    public void Init(List<Syvenex_LoopItemData> datas, DelegateHandler onItemInitCallback)
    {
        Release();
        for (int i = 0; i < datas.Count; i++)
        {
            GameObject go = new GameObject("LoopItem" + i);
            go.transform.parent = transform;
            Syvenex_LoopItemObject item = new Syvenex_LoopItemObject();
            item.widget = go.AddComponent<UIWidget>();
            item.dataIndex = i;
            items.Add(go);
            if (onItemInitCallback != null) onItemInitCallback(item, datas[i]);
        }
    }

    public void Release()
    {
        foreach (GameObject go in items) Destroy(go);
        items.Clear();
    }
}
