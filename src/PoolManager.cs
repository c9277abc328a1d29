/*
 * Keeps reusable clones of prefabs so nothing has to be instantiated while the game runs. Each
 * prefab gets one queue of ObjectInstance wrappers, keyed by the prefab's instance ID and filled
 * once by CreatePool or CreatePoolUI. The named CreatePool helpers build pools for the serialized
 * prefabs when other scripts ask. The Reuse methods take the front clone, put it straight back at
 * the end, and then place it and optionally activate it, so clones are handed out in a fixed cycle
 * and never leave the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach the pools from their own Start or later.
    /// </summary>
    public static PoolManager instance;

    [SerializeField]
    GameObject[] coinPref;
    [SerializeField]
    GameObject soulPref;
    [SerializeField]
    GameObject playerGhost;
    [SerializeField]
    GameObject hitSlash;
    [SerializeField]
    GameObject arrow;
    [SerializeField]
    GameObject attackEnemy5;
    [SerializeField]
    GameObject skillEnemy5;
    [SerializeField]
    GameObject maokaiChild;
    [SerializeField]
    GameObject silkPref;
    [SerializeField]
    GameObject spiderChild;
    [SerializeField]
    GameObject bossStone;

    /// <summary>
    /// Maps a prefab's instance ID to its clones, and the queue order is the order in which they
    /// will be handed out.
    /// </summary>
    Dictionary<int, Queue<ObjectInstance>> poolDictionary = new Dictionary<int, Queue<ObjectInstance>>();

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // coinPref needs at least three entries, and each index gets its own pool size: 30, 15 and
        // 10.
        CreatePool(coinPref[0], 30);
        CreatePool(coinPref[1], 15);
        CreatePool(coinPref[2], 10);
        CreatePool(soulPref, 10);
        CreatePool(playerGhost, 7);
        CreatePool(hitSlash, 10);
    }

    public void CreatePool(GameObject prefab, int poolSize)
    {
        // The key is the prefab asset's ID, so callers must pass the same prefab reference later
        // to find this pool.
        int poolKey = prefab.GetInstanceID();

        // A second call for a prefab that already has a pool does nothing, so the pool keeps its
        // first size.
        if (!poolDictionary.ContainsKey(poolKey))
        {
            poolDictionary.Add(poolKey, new Queue<ObjectInstance>());

            GameObject poolHolder = new GameObject(prefab.name + " pool");
            poolHolder.transform.parent = transform;

            for (int i = 0; i < poolSize; i++)
            {
                // Each clone starts inactive because the ObjectInstance constructor deactivates
                // it.
                ObjectInstance newObject = new ObjectInstance(Instantiate(prefab));
                poolDictionary[poolKey].Enqueue(newObject);
                newObject.SetParent(poolHolder.transform);
            }
        }
    }

    /// <summary>
    /// Works like CreatePool, but clones are created under the given canvas and the holder is
    /// parented there, so UI elements stay inside that canvas.
    /// </summary>
    public void CreatePoolUI(GameObject prefab, int poolSize, Transform canvas)
    {
        int poolKey = prefab.GetInstanceID();

        if(!poolDictionary.ContainsKey(poolKey))
        {
            poolDictionary.Add(poolKey, new Queue<ObjectInstance>());

            GameObject poolHolder = new GameObject(prefab.name + " pool");
            poolHolder.transform.parent = canvas;

            for (int i = 0; i < poolSize; i++)
            {
                ObjectInstance newObject = new ObjectInstance(Instantiate(prefab, canvas));
                poolDictionary[poolKey].Enqueue(newObject);

                newObject.SetParent(poolHolder.transform);
            }
        }
    }

    public void CreatePoolArrow(int poolSize)
    {
        CreatePool(arrow, poolSize);
    }

    public void CreatePoolAttackEnemy5(int poolSize)
    {
        CreatePool(attackEnemy5, poolSize);
    }

    public void CreatePoolSkillEnemy5(int poolSize)
    {
        CreatePool(skillEnemy5, poolSize);
    }

    public void CreatePoolMaokaiChild(int poolSize)
    {
        CreatePool(maokaiChild, poolSize);
    }

    public void CreatePoolSpiderChild(int poolSize)
    {
        CreatePool(spiderChild, poolSize);
    }

    public void CreatePoolSpiderSilk(int poolSize)
    {
        CreatePool(silkPref, poolSize);
    }

    public void CreatePoolBossStone(int poolSize)
    {
        CreatePool(bossStone, poolSize);
    }

    public GameObject ReuseActive(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        int poolKey = prefab.GetInstanceID();

        // An unknown prefab gives null. A pool built with size zero has an empty queue, and
        // Dequeue on it throws InvalidOperationException.
        if (poolDictionary.ContainsKey(poolKey))
        {
            // Dequeue followed by Enqueue rotates the queue: with clones A, B and C, calls return
            // A, B, C, A and so on, so a clone still in use is moved again when its turn comes
            // back.
            ObjectInstance objectToReuse = poolDictionary[poolKey].Dequeue();
            poolDictionary[poolKey].Enqueue(objectToReuse);

            return objectToReuse.ReuseActive(position, rotation);
        }

        return null;
    }

    public GameObject ReuseActive(GameObject prefab)
    {
        int poolKey = prefab.GetInstanceID();

        if (poolDictionary.ContainsKey(poolKey))
        {
            ObjectInstance objectToReuse = poolDictionary[poolKey].Dequeue();
            poolDictionary[poolKey].Enqueue(objectToReuse);

            return objectToReuse.ReuseActive();
        }

        return null;
    }

    /// <summary>
    /// Places a clone without activating it, and the caller decides when to activate it.
    /// </summary>
    public GameObject ReuseNotActive(GameObject prefab, Vector3 position)
    {
        int poolKey = prefab.GetInstanceID();

        if (poolDictionary.ContainsKey(poolKey))
        {
            ObjectInstance objectToReuse = poolDictionary[poolKey].Dequeue();
            poolDictionary[poolKey].Enqueue(objectToReuse);

            return objectToReuse.ReuseNotActive(position);
        }

        return null;
    }

    public GameObject ReuseNotActive(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        int poolKey = prefab.GetInstanceID();

        if (poolDictionary.ContainsKey(poolKey))
        {
            ObjectInstance objectToReuse = poolDictionary[poolKey].Dequeue();
            poolDictionary[poolKey].Enqueue(objectToReuse);

            return objectToReuse.ReuseNotActive(position, rotation);
        }

        return null;
    }

    public void ReuseHitSlash(Vector3 pos)
    {
        // The slash appears 1.5 units above the given point, with z forced to 0.
        GameObject slash = ReuseActive(hitSlash, new Vector3(pos.x, pos.y + 1.5f, 0), Quaternion.identity);
        StartCoroutine(DisableGo(slash));
    }

    IEnumerator DisableGo(GameObject go)
    {
        // WaitForSeconds counts scaled time, so during TimerManager's slow motion the slash stays
        // visible longer in real time.
        yield return new WaitForSeconds(.5f);
        go.SetActive(false);
    }

    public class ObjectInstance
    {
        GameObject gameObject;
        Transform transform;

        bool hasPoolObjectComponent;
        PoolObject poolObjectScript;

        public ObjectInstance(GameObject objectInstance)
        {
            gameObject = objectInstance;
            transform = gameObject.transform;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Position and rotation are set before activation, so OnEnable handlers such as
        /// SoulManager's read the new spawn point.
        /// </summary>
        public GameObject ReuseActive(Vector3 position, Quaternion rotation)
        {
            transform.position = position;
            transform.rotation = rotation;
            gameObject.SetActive(true);

            return gameObject;
        }

        public GameObject ReuseActive()
        {
            gameObject.SetActive(true);

            return gameObject;
        }

        public GameObject ReuseNotActive(Vector3 position)
        {
            transform.position = position;

            return gameObject;
        }

        public GameObject ReuseNotActive(Vector3 position, Quaternion rotation)
        {
            transform.position = position;
            transform.rotation = rotation;

            return gameObject;
        }

        public void SetParent(Transform parent)
        {
            transform.SetParent(parent);
        }
    }
}
