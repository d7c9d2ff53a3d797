/*
 * Keeps a list of copies of a seed GameObject and hands them out by activating them. An object is
 * free again once the caller deactivates it. When no object is free, the pool grows by a fixed
 * step. All copies are created inactive and, if a parent was given, placed under it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalbeDex
{
    public class DynamicGameObjectPool
    {
        private List<GameObject> pool;
        private GameObject seed;
        private Transform parent;
        private int growBy;
        
        public DynamicGameObjectPool(GameObject seed, int initSize, int growByIfFull, Transform parent = null)
        {
            this.seed = seed;
            this.parent = parent;
            growBy = growByIfFull;
            // A grow step of zero would add nothing when the pool is full, so it is raised to one.
            if (growByIfFull == 0)
            {
                growBy = 1;
            }
            
            pool = new List<GameObject>(initSize);

            for (int i = 0; i < initSize; ++i)
            {
                AddObject();
            }
        }

        public GameObject AcquireObject()
        {
            for (int i = pool.Count, j = 0; j < i; ++j)
            {
                // An object counts as free when it is itself inactive, whatever the state
                // of its parent.
                if (!pool[j].activeSelf)
                {
                    GameObject unused = pool[j];
                    unused.SetActive(true);
                    return unused;
                }
            }

            for (int i = 0; i < growBy; ++i)
            {
                AddObject();    
            }
            
            // The new objects were appended last, so this is the first of them; e.g. 5 objects and
            // a step of 3 leave 8 objects and pick index 8 - 3 = 5.
            GameObject added = pool[pool.Count - growBy];
            added.SetActive(true);
            return added;
        }

        public void Clear()
        {
            pool.Clear();
        }

        void AddObject()
        {
            GameObject go = GameObject.Instantiate(seed);
            go.SetActive(false);

            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            pool.Add(go);
        }
    }
}
