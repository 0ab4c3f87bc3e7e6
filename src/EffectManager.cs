/*
 * A single manager object plays pooled effect prefabs by name and can return them to the pool on
 * its own. Instance builds the object and its two caches on first use and keeps it across scene
 * loads. Play loads each prefab once and keeps it in loaded. When autoDestroy is set, it also
 * measures the particle duration once per name and starts a coroutine that unspawns the clone
 * after that time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SLua;
using Spark;

[CustomLuaClass]
public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Seconds each effect runs, keyed by effect name and measured from the first clone spawned
    /// with autoDestroy.
    /// </summary>
    private Dictionary<string, float> particleDurations;

    private Dictionary<string, Transform> loaded;

    private static EffectManager instance;

 
    public EffectManager()
    {
    }

    public static EffectManager Instance
    {
        get
        {
            // Both dictionaries are created only here, so Play needs an instance obtained through
            // this getter.
            if (EffectManager.instance == null)
            {
                GameObject gameObject = new GameObject
                {
                    name = "EffectManager"
                };
                EffectManager.instance = gameObject.AddComponent<EffectManager>();
                EffectManager.instance.particleDurations = new Dictionary<string, float>();
                EffectManager.instance.loaded = new Dictionary<string, Transform>();
                DontDestroyOnLoad(gameObject);
            }
            return EffectManager.instance;
        }
    }

    public Transform Play(string effectName, Vector3 position, bool autoDestroy = true)
    {
        if (!loaded.ContainsKey(effectName))
        {
            loaded.Add(effectName, Assets.Load<Transform>("Prefab/UI/" + effectName));
        }
        Transform effect = PoolManager.Spawn(loaded[effectName], position, Quaternion.identity);
        // Clones are parented under the manager while keeping their world position, so they
        // survive scene loads along with it.
        effect.SetParent(transform, true);
        // The pooled clone is renamed to the bare effect name because DelayUnspawn looks its
        // duration up by that name.
        effect.name = effectName;
        if (autoDestroy)
        {
            if (!particleDurations.ContainsKey(effectName))
            {
                particleDurations.Add(effectName, GameUtils.GetParticleDuaration(effect));
            }
            StartCoroutine(DelayUnspawn(effect));
        }
        return effect;
    }

    private IEnumerator DelayUnspawn(Transform effectClone)
    {
        if (effectClone != null)
        {
            // The wait uses the duration cached when the effect was played; a clone spawned
            // without autoDestroy has no entry here.
            yield return new WaitForSeconds(particleDurations[effectClone.name]);
            PoolManager.Unspawn(effectClone, true);
        }
        yield break;
    }
}
