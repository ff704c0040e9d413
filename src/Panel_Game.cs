using UnityEngine;

namespace GALMEFEN
{
    /// <summary>
    /// 游戏界面
    /// </summary>
    public class Panel_Game : MonoBehaviour
    {
        public GameObject NewPlayerUI;

        public void CloseNewPlayerUI()
        {
            NewPlayerUI.SetActive(false);
        }
    }
}
