// Stand-in for EZObjectPools' EZObjectPool: a scene component holding copies of its Template prefab
// (made with Object.Instantiate under the pool's transform and put away inactive); taking one puts it at a
// position and switches it on, and the game hands it back by switching it off.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public GameObject Template;
        public int PoolSize = 10;
        /// <summary>When every copy is in use, make another instead of failing.</summary>
        public bool AutoResize = true;
        /// <summary>The copies made so far (active ones are in use).</summary>
        public List<GameObject> ObjectList = new List<GameObject>();

        bool filled;

        // The copies are made at Start (after every Awake of the scene), or at the first request before that.
        void Start() { Fill(); }

        void Fill()
        {
            if (filled) return;
            filled = true;
            while (ObjectList.Count < PoolSize && MakeCopy() != null) { }
        }

        GameObject MakeCopy()
        {
            if (Template == null) { Debug.LogError("EZObjectPool " + name + " has no Template."); return null; }
            GameObject copy = Instantiate(Template, transform);
            copy.SetActive(false);
            ObjectList.Add(copy);
            return copy;
        }

        /// <summary>Takes a copy that is not in use, places it and switches it on. False when none is free
        /// and the pool may not grow.</summary>
        public bool TryGetNextObject(Vector3 pos, Quaternion rot)
        {
            return TryGetNextObject(pos, rot, out GameObject obj);
        }

        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            Fill();
            obj = ObjectList.Find(o => o != null && !o.activeSelf);
            if (obj == null && AutoResize) obj = MakeCopy();
            if (obj == null) return false;
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }
    }
}
