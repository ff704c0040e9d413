/*
 * Manages the starting pile of JK shown only while gameData.isNewPlayer is set, together with a
 * guide arrow and NewCubes. Init spawns ten JK from the ObjPool pool and tweens each into a
 * three-wide stack. ReduceJK hands them out from the top and moves the arrow to v3Second once the
 * pile is empty. When isNewPlayer becomes false, Update tweens the arrow to v3End, schedules it to
 * be hidden after five seconds and deactivates this object.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections.Generic;
using GALMEFEN;
using UnityEngine;
using UnityEngine.Events;

namespace GALMEFEN
{
    /// <summary>
    /// 新手JK管理
    /// </summary>
    public class NewPlayerJKPosCtrl : MonoBehaviour
    {
        public List<GameObject> JKList;
        private GameData gameData;

        public Transform NewPlayerArrowTX;
        public GameObject NewCubes;

        /// <summary>
        /// Fixed world positions for the arrow: at the start, after the pile is emptied, and after
        /// isNewPlayer is cleared.
        /// </summary>
        private Vector3 v3Start = new Vector3(-3.57f, 1.72f, -1.85f);
        private Vector3 v3Second =new Vector3(-0.108f, 1.72f, -0.47f);
        private Vector3 v3End = new Vector3(-4.457f, 1.72f, 3.299f);

        public void Init()
        {
            gameData = MainManager.Instance.GetGameData();
            NewPlayerArrowTX.gameObject.SetActive(gameData.isNewPlayer);
            NewCubes.SetActive(gameData.isNewPlayer);
            if (gameData.isNewPlayer)
            {
                NewPlayerArrowTX.position = v3Start;
                gameObject.SetActive(true);
                //新手指引，给予10个JK 搬运
                for (int i = 0; i < 10; i++)
                {
                    GameObject JK = PoolManager.Pools["ObjPool"].Spawn("JK").gameObject;
                    AddJK(JK);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }

        }
        void Update()
        {

            if (!gameData.isNewPlayer)
            {
                NewPlayerArrowTX.DOMove(v3End, 2.5f);
                Invoke("DisableNewPlayerTX", 5);
            }
            // Deactivating this object here also ends further Update calls on it.
            gameObject.SetActive(gameData.isNewPlayer);
            NewCubes.SetActive(gameData.isNewPlayer);
        }
        void DisableNewPlayerTX()
        {
            NewPlayerArrowTX.gameObject.SetActive(false);
        }

        public void AddJK(GameObject jk)
        {
            jk.transform.parent = transform;
            jk.transform.DOMove(GetPos(), 0.2f).OnComplete(() =>
            {
                // OnComplete recomputes the slot from the current count, so JK launched in the
                // same loop still land in distinct slots as each one is added in turn.
                jk.transform.position = GetPos();
                JKList.Add(jk);
            });
        }
        /// <summary>
        /// 减少新手JK
        /// </summary>
        /// <returns></returns>
        public GameObject ReduceJK()
        {
            //判断JK 数量
            if (JKList.Count > 0)
            {
                GameObject JK = JKList[JKList.Count - 1];
                JKList.Remove(JK);
                // Emptying the pile moves the arrow on to v3Second over two seconds.
                if (JKList.Count == 0)
                {
                    NewPlayerArrowTX.DOMove(v3Second, 2);
                }
                return JK;
            }
            else
            {
                return null;
            }

        }

        private Vector3 GetPos()
        {
            Vector3 v3;
            // Three per row. With 4 JK already listed, height is 1 and wCount is 1, so the next JK
            // sits at the centre of the row, 0.08 up.
            int height = JKList.Count / 3;
            int wCount = JKList.Count % 3;
            v3 = transform.position + transform.forward * 0.4f * (wCount - 1);
            // y is set as an absolute world height, not as an offset from this object's own y.
            v3.y = 0.08f * height;
            return v3;
        }

    }
}
