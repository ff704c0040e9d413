using System.Collections.Generic;
using UnityEngine;

namespace GALMEFEN
{
    /// <summary>
    /// 卸货点: the truck's stones wait here to be carried off.
    /// </summary>
    public class XieHuoPosCtrl : MonoBehaviour
    {
        public int MaxJSKCount = 20;
        public List<GameObject> JSKList;

        public bool CanXieHuo()
        {
            return JSKList.Count < MaxJSKCount;
        }

        public void AddJSK(GameObject JSK)
        {
            JSK.transform.parent = transform;
            JSK.transform.position = transform.position + Vector3.up * (0.12f * JSKList.Count);
            JSKList.Add(JSK);
        }

        public GameObject ReduceJSK()
        {
            if (JSKList.Count > 0)
            {
                GameObject JSK = JSKList[JSKList.Count - 1];
                JSKList.Remove(JSK);
                return JSK;
            }
            return null;
        }
    }
}
