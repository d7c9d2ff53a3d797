/*
 * Keeps a growable list of clones of one seed object. The caller takes a clone by acquiring it,
 * which activates it, and returns it simply by deactivating it. The constructor creates initSize
 * clones up front.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utils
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
            this.growBy = growByIfFull;

            // A growth step of zero would add nothing for AcquireObject to return, so it is raised
            // to 1.
            if (growByIfFull == 0) { growBy = 1; }

            pool = new List<GameObject>(initSize);
            for (int i = 0; i < initSize; i++)
            {
                AddObject();
            }
        }

        /// <summary>
        /// Any object that is itself inactive counts as free, whatever the state of its parent. The
        /// first one found is activated and returned.
        /// </summary>
        public GameObject AcquireObject()
        {
            for (int i = 0, cnt = pool.Count; i < cnt; i++)
                if (!pool[i].activeSelf)
                {
                    var result = pool[i];
                    result.SetActive(true);

                    return result;
                }

            for (int i = 0; i < growBy; i++)
                AddObject();

            // This is the first of the new clones: with 4 clones all in use and growBy 3, the pool
            // becomes 7 and index 4 is returned.
            var added = pool[pool.Count - growBy];
            added.SetActive(true);

            return added;
        }

        public void Clear()
        {
            // Only the list is emptied; the clones themselves stay in the scene.
            pool.Clear();
        }

        private void AddObject()
        {
            if (seed == null)
                return;

            GameObject obj = Object.Instantiate(seed);
            obj.SetActive(false);

            if (parent != null)
                obj.transform.SetParent(parent, false);

            pool.Add(obj);
        }

    }
}
