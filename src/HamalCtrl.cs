/*
 * Drives one worker that, once its Lv is above 0, walks between pos1 and pos2 on a NavMeshAgent in
 * an endless cycle, loading JSK from xieHuoPosCtrl at pos1 and handing them to yeJinChangCtrl at
 * pos2. The step field tracks the phase: 1 is walking to pos1, 2 is loading, 3 is walking to pos2
 * and 4 is unloading. Update starts the load or unload coroutine only when the agent has arrived
 * and step matches. At Lv 0 a price panel shows the JK still needed; GetJK raises Lv when the
 * count hits zero and saves it to gameData. Init must run before Update, because Update reads
 * UI_3D_Price and meshAgent.
 */
using DG.Tweening;
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace GALMEFEN
{
    /// <summary>
    /// 运输工人 控制
    /// </summary>
    public class HamalCtrl : MonoBehaviour
    {

        public PlayerState playerState;
        public int Lv;
        public int needJKCount = 10;
        public int Id;
        public List<GameObject> BackJSList;
        /// <summary>
        /// UpInfo sets this to 1 at Lv 1; AddJsk stops loading once BackJSList reaches it.
        /// </summary>
        public int MaxJSCount ;
        public Transform JsPos; //背包 起始坐标
        public Transform pos1; //搬运点
        public Transform pos2; //运送点
        public XieHuoPosCtrl xieHuoPosCtrl;
        public YeJinChangCtrl yeJinChangCtrl;
        private NavMeshAgent meshAgent;
        private Animator animator;
        private GameData gameData;
        private GameObject UI_3D_Price;
        private Text txtNeedCount;
        private Text txtLv;
        /// <summary>
        /// Phase marker read by Update so that arriving at pos1 or pos2 starts each coroutine only
        /// once per trip.
        /// </summary>
        private int step;
        /// <summary>
        /// 初始化 0等级时 展示UI
        /// </summary>
        public void Init()
        {
            UI_3D_Price = transform.Find("UI_3D_Price").gameObject;
            txtNeedCount = UI_3D_Price.transform.GetChild(0).Find("txtCount").GetComponent<Text>();
            txtLv = UI_3D_Price.transform.GetChild(0).Find("txtLv").GetComponent<Text>();
            gameData = MainManager.Instance.GetGameData();
            animator = GetComponent<Animator>();
            playerState = PlayerState.idle;
            meshAgent = GetComponent<NavMeshAgent>();
            step = 0;
            // Id must index HamalLvList in the saved data.
            Lv = gameData.HamalLvList[Id];
            UpInfo();
            if (Lv>0) {
                StartWork();
            }
        }

        void UpInfo() {
            // Only Lv 0 and 1 are handled here. For any other value, the panel visibility,
            // MaxJSCount and needJKCount keep what they already held.
            switch (Lv)
            {
                case 0:
                    UI_3D_Price.SetActive(true);
                    break;
                case 1:
                    UI_3D_Price.SetActive(false);
                    MaxJSCount = 1;
                    needJKCount = 0;
                    break;
            }
            txtLv.text = "Lv." + Lv;
        }

        void LvUp() {
            Lv++;
            UpInfo();
            if (Lv == 1) {
                StartWork();
            }
        }

        /// <summary>
        /// True only at Lv 0 while JK are still owed. PlayerCtrl stops handing over JK as soon as
        /// this returns false.
        /// </summary>
        public bool IsNeedJK() {
            if (Lv == 0) {
                if (needJKCount> 0) {
                    return true;
                }
            }

            return false;
        }
        public void GetJK(GameObject JK)
        {
            needJKCount--;
            PoolManager.Pools["ObjPool"].Despawn(JK.transform);
            if (Lv == 0)
            {
                txtNeedCount.text = needJKCount + "";
            }
            if (needJKCount == 0)
            {
                LvUp();
            }
            // From Lv 1 onward, every JK received saves the Lv. While counting down at Lv 0,
            // nothing is saved.
            if (Lv >= 1) {
                gameData.HamalLvList[Id] = Lv;
                MainManager.Instance.SaveGameData();
            }
        }
        /// <summary>
        /// 添加js 每0.12秒1box
        /// </summary>
        /// <returns></returns>
        IEnumerator AddJsk()
        {
            // Setting step to 2 keeps Update from starting AddJsk again while the agent is still
            // standing at pos1.
            step = 2;
            while (BackJSList.Count < MaxJSCount)
            {
                var jsk = xieHuoPosCtrl.ReduceJSK();
                if (jsk) {
                    // The item joins BackJSList only when its 0.1 s tween ends, and its final
                    // position is recomputed from the count at that moment.
                    jsk.transform.DOMove(GetJSKPos(), 0.1f).OnComplete(() => {
                        jsk.transform.position = GetJSKPos();
                        jsk.transform.parent = JsPos;
                        jsk.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        BackJSList.Add(jsk);
                    });
                }
                yield return new WaitForSeconds(0.12f);
            }
            ChangeAnimatorState(PlayerState.back);
            step = 3;
            meshAgent.SetDestination(pos2.position);
            StopCoroutine("AddJsk");
        }

        /// <summary>
        /// 开始工作
        /// </summary>
        private void StartWork() {
            step = 1;
            meshAgent.SetDestination(pos1.position);
            ChangeAnimatorState(PlayerState.walk);
            transform.GetComponent<Collider>().enabled = false;
        }

        /// <summary>
        /// 减少js
        /// </summary>
        /// <returns></returns>
        IEnumerator ReduceJSK()
        {
            step = 4;
            while (BackJSList.Count > 0)
            {
                // Takes from the end of the list, so the top of the stack is handed over first.
                GameObject JSK = BackJSList[BackJSList.Count - 1];
                BackJSList.Remove(JSK);
                JSK.transform.parent = null;
                yeJinChangCtrl.AddJSK(JSK);
                yield return new WaitForSeconds(0.11f);
            }
            // Restarts the cycle: step returns to 1 and the agent heads back to pos1.
            StartWork();
            StopCoroutine("ReduceJSK");
        }
        void Update()
        {
            if (UI_3D_Price.activeInHierarchy) {
                UI_3D_Price.transform.rotation = Quaternion.LookRotation(MainManager.Instance.GetLookRotation());
            }
            // pathPending guards against reading remainingDistance before the path from
            // SetDestination has been computed.
            if (!meshAgent.pathPending)
            {
                if (meshAgent.remainingDistance < meshAgent.stoppingDistance)
                {
                    ChangeAnimatorState(PlayerState.idle);
                    // Comparing the destination with pos1 or pos2 within stoppingDistance,
                    // together with step, tells which end of the route was reached.
                    if (Vector3.Distance(meshAgent.destination, pos1.position) <= meshAgent.stoppingDistance && step == 1)
                    {
                        StartCoroutine("AddJsk");
                    }
                    else if (Vector3.Distance(meshAgent.destination, pos2.position) <= meshAgent.stoppingDistance&&step==3)
                    {
                        StartCoroutine("ReduceJSK");
                    }
                }
            }
        }
        private void ChangeAnimatorState(PlayerState state)
        {
            // The trigger fires only on a real change, so the idle call made every frame on
            // arrival does not retrigger the animator. Trigger names are the PlayerState names.
            if (playerState != state)
            {
                playerState = state;
                animator.SetTrigger(state.ToString());
            }
        }
        /// <summary>
        /// 背包是否为空
        /// </summary>
        /// <returns></returns>
        private bool BackIsEmpty()
        {
            return BackJSList.Count == 0;
        }

        /// <summary>
        /// 模拟背包内JSK堆叠
        /// </summary>
        /// <returns></returns>
        private Vector3 GetJSKPos()
        {
            // Each carried item raises the slot by 0.12; with 2 items in the list, the next one
            // goes 0.24 above JsPos.
            return JsPos.position + Vector3.up * (0.12f * BackJSList.Count);
        }

    }
}
