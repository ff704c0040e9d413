using UnityEngine;

namespace GALMEFEN
{
    /// <summary>
    /// 界面管理: the panels are its children.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public static UIManager Instance;

        void Awake()
        {
            Instance = this;
        }

        public T GetPanel<T>() where T : Component
        {
            return GetComponentInChildren<T>();
        }
    }
}
