/*
 * Registers five container prefabs, each loaded from Resources, as prefab pools inside the
 * PoolManager pool named "Pokemon", and tears that pool down again. Awake publishes the component
 * through the static instance. InitSpawn fetches the pool if none is held, builds a PrefabPool per
 * prefab when its field is empty, and adds each to the pool's per-prefab option list only when
 * that object is not already in it. ReleaseSpawn destroys the pool by name, drops the reference
 * and resets a flag on BaseManager, so a later InitSpawn fetches the pool again.
 */
using UnityEngine;
using PathologicalGames;

public class GamePoolManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so if several of these components exist, the last one to wake is the one other
    /// code reaches.
    /// </summary>
    public  static GamePoolManager instance;
    private SpawnPool _spawnPool;
	/// <summary>
	/// One PrefabPool per container prefab; each field is only replaced when its object is missing
	/// from the spawn pool's option list.
	/// </summary>
	private PrefabPool                      serverItemContainerPrefabPool;
	private PrefabPool                      mapItemContainerPrefabPool;
    private PrefabPool                      propItemContainerPrefabPool;
    private PrefabPool                      skillContainerPrefabPool;
    private PrefabPool                      petItemContainerPrefabPool;

    public SpawnPool spawnPool {
        set {
            _spawnPool = value;
        }
        get {
            return _spawnPool;
        }
    }

    void Awake()
    {
        instance = this;
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitSpawn()
    {
        // The pool is fetched by name only when none is held, so repeated InitSpawn calls reuse
        // the same SpawnPool.
        if (spawnPool == null)
        {
            spawnPool = PoolManager.Pools["Pokemon"];
        }


        if (serverItemContainerPrefabPool == null)
        {
            serverItemContainerPrefabPool = new PrefabPool(Resources.Load<Transform>("Prefabs/ServerItemContainer2"));
        }

        if (mapItemContainerPrefabPool == null)
        {
            mapItemContainerPrefabPool = new PrefabPool(Resources.Load<Transform>("Prefabs/MapItemContainer3"));
        }

        if (propItemContainerPrefabPool == null)
        {
            propItemContainerPrefabPool = new PrefabPool(Resources.Load<Transform>("Prefabs/PropItemContainer2"));
        }

        if (skillContainerPrefabPool == null)
        {
            skillContainerPrefabPool = new PrefabPool(Resources.Load<Transform>("Prefabs/Skill2AnimatedSprite"));
        }

        if (petItemContainerPrefabPool == null)
        {
            petItemContainerPrefabPool = new PrefabPool(Resources.Load<Transform>("Prefabs/PetItemContainer3"));
        }

        // When the held object is not in the list, a fresh PrefabPool replaces it, so the object
        // registered is the one carrying the settings below and any one built by the null check
        // above is dropped.
        if (!spawnPool._perPrefabPoolOptions.Contains(serverItemContainerPrefabPool))
        {
            serverItemContainerPrefabPool = new PrefabPool(Resources.Load<Transform>("Prefabs/ServerItemContainer2"));
            // One instance is preloaded; instances are capped, and with limitFIFO the oldest
            // spawned instance is recycled once the cap is reached.
            serverItemContainerPrefabPool.preloadAmount = 1;
            serverItemContainerPrefabPool.limitInstances = true;
            serverItemContainerPrefabPool.limitFIFO = true;
            // add to pool
            spawnPool._perPrefabPoolOptions.Add(serverItemContainerPrefabPool);
            // The entry just appended is at the last index, so the list and the created pool share
            // one object and the next InitSpawn's Contains check finds it.
            spawnPool.CreatePrefabPool(spawnPool._perPrefabPoolOptions[spawnPool._perPrefabPoolOptions.Count - 1]);
        }

        // Same registration pattern for the map item container.
        if (!spawnPool._perPrefabPoolOptions.Contains(mapItemContainerPrefabPool))
        {
            mapItemContainerPrefabPool = new PrefabPool(Resources.Load<Transform>("Prefabs/MapItemContainer3"));
            mapItemContainerPrefabPool.preloadAmount = 1;
            mapItemContainerPrefabPool.limitInstances = true;
            mapItemContainerPrefabPool.limitFIFO = true;
            // add to pool
            spawnPool._perPrefabPoolOptions.Add(mapItemContainerPrefabPool);
            spawnPool.CreatePrefabPool(spawnPool._perPrefabPoolOptions[spawnPool._perPrefabPoolOptions.Count - 1]);
        }

        if (!spawnPool._perPrefabPoolOptions.Contains(propItemContainerPrefabPool))
        {
            propItemContainerPrefabPool = new PrefabPool(Resources.Load<Transform>("Prefabs/PropItemContainer2"));
            propItemContainerPrefabPool.preloadAmount = 1;
            propItemContainerPrefabPool.limitInstances = true;
            propItemContainerPrefabPool.limitFIFO = true;
            // add to pool
            spawnPool._perPrefabPoolOptions.Add(propItemContainerPrefabPool);
            spawnPool.CreatePrefabPool(spawnPool._perPrefabPoolOptions[spawnPool._perPrefabPoolOptions.Count - 1]);
        }

        // Same pattern for the animated skill sprite prefab.
        if (!spawnPool._perPrefabPoolOptions.Contains(skillContainerPrefabPool))
        {
            skillContainerPrefabPool = new PrefabPool(Resources.Load<Transform>("Prefabs/Skill2AnimatedSprite"));
            skillContainerPrefabPool.preloadAmount = 1;
            skillContainerPrefabPool.limitInstances = true;
            skillContainerPrefabPool.limitFIFO = true;
            // add to pool
            spawnPool._perPrefabPoolOptions.Add(skillContainerPrefabPool);
            spawnPool.CreatePrefabPool(spawnPool._perPrefabPoolOptions[spawnPool._perPrefabPoolOptions.Count - 1]);
        }

        // Same pattern for the pet item container.
        if (!spawnPool._perPrefabPoolOptions.Contains(petItemContainerPrefabPool))
        {
            petItemContainerPrefabPool = new PrefabPool(Resources.Load<Transform>("Prefabs/PetItemContainer3"));
            petItemContainerPrefabPool.preloadAmount = 1;
            petItemContainerPrefabPool.limitInstances = true;
            petItemContainerPrefabPool.limitFIFO = true;
            // add to pool
            spawnPool._perPrefabPoolOptions.Add(petItemContainerPrefabPool);
            spawnPool.CreatePrefabPool(spawnPool._perPrefabPoolOptions[spawnPool._perPrefabPoolOptions.Count - 1]);
        }
    }

    public void ReleaseSpawn()
    {
        // Guarded by the null check, so calling ReleaseSpawn again after a release does nothing.
        if(spawnPool != null)
        {
            // Destroys the pool through PoolManager using its name rather than just dropping the
            // local reference.
            PoolManager.Pools.Destroy(spawnPool.poolName);
            spawnPool = null;
            // Reset together with the reference, and only when a pool was actually held.
            BaseManager.bClonePoolManager = false;
        }
    }
}
