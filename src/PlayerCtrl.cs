/*
 * Moves the player from joystick input, has the camera follow, and carries two stacks: BackJSList
 * on pos1 and BackJKList on pos2. Touching tagged objects starts coroutines by name that pick
 * items up (JSK from an XieHuoPos; JK from the new-player pile, or from a YeJinChangCtrl through
 * the YJCOut trigger) or put them down (JSK into a YeJinChangCtrl through YJCInto; JK into
 * buildings or a Hamal while they still need JK). Leaving the contact stops the matching coroutine
 * by the same name. Init must be called first; it defers setup by 0.1 s, and until then cameraTra,
 * animator and rigid are unset.
 */
using DG.Tweening;
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using GALMEFEN;
using UnityEngine;
using UnityEngine.Events;

namespace GALMEFEN
{
    /// <summary>
    /// 玩家控制
    /// </summary>
    public class PlayerCtrl : MonoBehaviour
    {

        /// <summary>
        /// Per-list limit: AddJsk and AddJk stop picking up once their list holds this many.
        /// </summary>
        public int MaxBackCount = 20;
        public PlayerState playerState;
        public ETCJoystick joystick;
        public List<GameObject> BackJSList;
        public List<GameObject> BackJKList;
        public Transform pos1;
        public Transform pos2;
        /// <summary>
        /// Two local slot offsets that Update swaps between pos1 and pos2, so whichever stack is
        /// carried alone sits in the slot at z -0.2357.
        /// </summary>
        private Vector3 pos1pos =new Vector3(0,0.17f,-0.2357f);
        private Vector3 pos2pos =new Vector3(0,0.17f,-0.4547f);
        [SerializeField] XieHuoPosCtrl xieHuoPosCtrl;
        [SerializeField] BuildingBaseCtrl buildingBaseCtrl;
        [SerializeField] YeJinChangCtrl yeJinChangCtrl;
        [SerializeField] NewPlayerJKPosCtrl newPlayerJKPosCtrl;
        [SerializeField] HamalCtrl hamalCtrl;
        private float speed =2.4f;
        private Animator animator;
        private bool firstIsJSK;
        private Ray ray;
        private RaycastHit hit;
        private Vector3 v3 = Vector3.zero;
        private Rigidbody rigid;
        public Transform maxTra;
        private Transform cameraTra;
        private Vector3 endV3;
        /// <summary>
        /// Camera offset from the player; LateUpdate moves the camera halfway toward it each frame.
        /// </summary>
        private Vector3 offset = new Vector3(0, 7.17f, -5.3f);
        public void Init()
        {
            Invoke("Initt", 0.1f);
        }

        void Initt()
        {
             cameraTra = Camera.main.transform;
            gameObject.SetActive(true);
            firstIsJSK = true;
            animator = GetComponent<Animator>();
            playerState = PlayerState.idle;
            // Removing each listener before adding it keeps exactly one registration if Initt runs
            // again.
            joystick.onMoveStart.RemoveListener(ChangeAnimatorToWalkOrBack);
            joystick.onMoveStart.AddListener(ChangeAnimatorToWalkOrBack);
            joystick.onMoveEnd.RemoveListener(ChangeAnimatorToIdle);
            joystick.onMoveEnd.AddListener(ChangeAnimatorToIdle);
            joystick.tmSpeed = speed;
            rigid = GetComponent<Rigidbody>();
        }

        void Update()
        {
            // When both stacks are carried, or neither, the slots keep their last assignment.
            if (BackJSList.Count > 0 && BackJKList.Count == 0)
            {
                pos1.localPosition = pos1pos;
                pos2.localPosition = pos2pos;
            }
            else if (BackJKList.Count > 0 && BackJSList.Count == 0)
            {
                pos1.localPosition = pos2pos;
                pos2.localPosition = pos1pos;
            }

            // maxTra is shown above the player only while both lists are at MaxBackCount.
            if (BackJKList.Count >= MaxBackCount && BackJSList.Count >= MaxBackCount)
            {
                maxTra.gameObject.SetActive(true);
                maxTra.position = transform.position + Vector3.up * 0.9f;
            }
            else
            {
                maxTra.gameObject.SetActive(false);
            }
        }
        void FixedUpdate()
        {
            v3.x = joystick.axisX.axisValue;
            v3.z = joystick.axisY.axisValue;
            v3.y = 0;
            if (v3.x != 0 || v3.z != 0)
            {
                transform.LookAt(transform.position + v3);
                // Moves along the facing set by LookAt at 2 units per second, scaled by the fixed
                // timestep that Time.deltaTime returns inside FixedUpdate.
                rigid.MovePosition(transform.position + transform.forward * 2 * Time.deltaTime);
                ChangeAnimatorToWalkOrBack();
            }
            maxTra.position = transform.position + Vector3.up * 0.8f;
        }

        void LateUpdate()
        {
            endV3 = transform.position + offset;
            // A lerp factor of 0.5 per LateUpdate closes half the remaining gap each frame, e.g. a
            // 1 unit lag becomes 0.5, then 0.25.
            cameraTra.position = Vector3.Lerp(cameraTra.position, endV3, 0.5f);
        }
        public void ChangeAnimatorToWalkOrBack()
        {
            // Every movement start, and every FixedUpdate with input, also closes the new-player
            // UI on Panel_Game.
            UIManager.Instance.GetPanel<Panel_Game>().CloseNewPlayerUI();
            if (BackIsEmpty())
            {
                ChangeAnimatorState(PlayerState.walk);
            }
            else
            {
                ChangeAnimatorState(PlayerState.back);
            }
        }
        public void ChangeAnimatorToIdle()
        {
            ChangeAnimatorState(PlayerState.idle);
        }
        private void ChangeAnimatorState(PlayerState state)
        {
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
            // Empty only when both stacks are empty; a single item in either one switches from the
            // walk animation to back.
            return BackJSList.Count == 0 && BackJKList.Count == 0;
        }

        /// <summary>
        /// 模拟背包内JSK堆叠
        /// </summary>
        /// <returns></returns>
        private Vector3 GetJSKPos()
        {
            // 0.12 per item, so the fifth JSK (4 already listed) lands 0.48 above pos1.
            return pos1.position + Vector3.up * (0.12f * BackJSList.Count);
        }
        /// <summary>
        /// 模拟背包内JK堆叠
        /// </summary>
        /// <returns></returns>
        private Vector3 GetJKPos()
        {
            return pos2.position + Vector3.up * (0.12f * BackJKList.Count);
        }
        void OnCollisionEnter(Collision collision)
        {
            // Each collision tag stores the controller its coroutine needs before starting that
            // coroutine by name; OnCollisionExit stops it by the same name.
            if (collision.transform.tag == "XieHuoPos")
            {
                xieHuoPosCtrl = collision.transform.GetComponent<XieHuoPosCtrl>();
                StartCoroutine("AddJsk");
            }
            else if (collision.transform.tag == "YJC")
            {
                // Stored as BuildingBaseCtrl so that ReduceJK serves the YJC, CanTing, Dorm and
                // DiaoBi cases through the same IsNeedJK and GetJK calls.
                buildingBaseCtrl = collision.transform.GetComponent<YeJinChangCtrl>();
                StartCoroutine("ReduceJK");
            }

            else if (collision.transform.tag == "NewPlayerJKPos")
            {
                newPlayerJKPosCtrl = collision.transform.GetComponent<NewPlayerJKPosCtrl>();
                StartCoroutine("AddJkByNewPlayer");
            }

            else if (collision.transform.tag == "CanTing")
            {
                buildingBaseCtrl = collision.transform.GetComponent<CanTingCtrl>();
                StartCoroutine("ReduceJK");
            }
            else if (collision.transform.tag == "Dorm" || collision.transform.tag == "DiaoBi")
            {
                buildingBaseCtrl = collision.transform.GetComponent<BuildingBaseCtrl>();
                StartCoroutine("ReduceJK");
            }else if (collision.transform.tag == "Hamal") {
                hamalCtrl = collision.transform.GetComponent<HamalCtrl>();
                StartCoroutine("ReduceJKToHamal");
            }
        }
        void OnCollisionExit(Collision collision)
        {
            if (collision.transform.tag == "XieHuoPos")
            {
                // Cleared on exit, because AddJsk reads xieHuoPosCtrl on every pass of its loop.
                xieHuoPosCtrl = null;
                StopCoroutine("AddJsk");

            }
            else if (collision.transform.tag == "YJC")
            {
                StopCoroutine("ReduceJK");
            }
            else if (collision.transform.tag == "NewPlayerJKPos")
            {
                newPlayerJKPosCtrl = null;
                StopCoroutine("AddJkByNewPlayer");
            }
            else if (collision.transform.tag == "CanTing")
            {
                StopCoroutine("ReduceJK");
            }
            else if (collision.transform.tag == "Dorm" || collision.transform.tag == "DiaoBi")
            {
                StopCoroutine("ReduceJK");
            }
            else if (collision.transform.tag == "Hamal")
            {
                StopCoroutine("ReduceJKToHamal");
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.tag == "YJCInto")
            {
                // YJCInto and YJCOut are triggers on objects under a YeJinChangCtrl, so the
                // controller is looked up in the parents.
                yeJinChangCtrl = other.transform.GetComponentInParent<YeJinChangCtrl>();
                StartCoroutine("ReduceJSK");
            }
            else if (other.tag == "YJCOut")
            {
                yeJinChangCtrl = other.transform.GetComponentInParent<YeJinChangCtrl>();
                StartCoroutine("AddJk");
            }

        }
        void OnTriggerExit(Collider other)
        {
            if (other.tag == "YJCInto")
            {
                yeJinChangCtrl = null;
                StopCoroutine("ReduceJSK");
            }
            else if (other.tag == "YJCOut")
            {
                yeJinChangCtrl = null;
                StopCoroutine("AddJk");
            }
        }



        /// <summary>
        /// 添加js 每0.12秒1box
        /// </summary>
        /// <returns></returns>
        IEnumerator AddJsk()
        {
            while (true)
            {
                // The limit is checked on every tick, so pickup resumes as soon as the list drops
                // below MaxBackCount.
                if (BackJSList.Count < MaxBackCount)
                {
                    var jsk = xieHuoPosCtrl.ReduceJSK();
                    if (jsk)
                    {
                        // The JSK joins BackJSList and is parented to pos1 only when its 0.1 s
                        // tween ends; its final position is recomputed at that point from the
                        // current count.
                        jsk.transform.DOMove(GetJSKPos(), 0.1f).OnComplete(() =>
                        {
                            ToolsManager.Instance.PlayAudio(2);
                            jsk.transform.position = GetJSKPos();
                            jsk.transform.parent = pos1;
                            jsk.transform.localRotation =Quaternion.Euler(Vector3.zero);
                            BackJSList.Add(jsk);
                        });
                    }
                }
                // One pickup attempt every 0.12 s for as long as the contact lasts. The loop ends
                // only through StopCoroutine in OnCollisionExit.
                yield return new WaitForSeconds(0.12f);
            }

        }


        IEnumerator AddJkByNewPlayer()
        {
            while (true)
            {
                // ReduceJK returns null once the pile is empty, so this loop keeps idling until
                // the contact ends.
                var jk = newPlayerJKPosCtrl.ReduceJK();
                if (jk)
                {
                    jk.transform.DOMove(GetJKPos(), 0.1f).OnComplete(() =>
                    {
                        ToolsManager.Instance.PlayAudio(2);
                        jk.transform.position = GetJKPos();
                        jk.transform.parent = pos2;
                        jk.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        BackJKList.Add(jk);
                    });
                }
                yield return new WaitForSeconds(0.12f);
            }
        }

        IEnumerator AddJk()
        {
            while (true)
            {
                if (BackJKList.Count < MaxBackCount)
                {
                    // Same pickup pattern as AddJsk, drawing JK from the YeJinChangCtrl found
                    // through the YJCOut trigger.
                    var jk = yeJinChangCtrl.ReduceJK();
                    if (jk)
                    {
                        jk.transform.DOMove(GetJKPos(), 0.1f).OnComplete(() =>
                        {
                            ToolsManager.Instance.PlayAudio(2);
                            jk.transform.position = GetJKPos();
                            jk.transform.parent = pos2;
                            jk.transform.localRotation = Quaternion.Euler(Vector3.zero);
                            BackJKList.Add(jk);
                        });
                    }
                }
                yield return new WaitForSeconds(0.12f);
            }
        }

        IEnumerator ReduceJK()
        {
            // Stops when the bag is empty or the building no longer needs JK, so any surplus JK
            // stays carried.
            while (BackJKList.Count > 0 && buildingBaseCtrl.IsNeedJK())
            {
                ToolsManager.Instance.PlayAudio(2);
                GameObject JK = BackJKList[BackJKList.Count - 1];
                BackJKList.Remove(JK);
                JK.transform.parent = null;
                // GetJK runs when the tween lands rather than when the JK leaves the list, so the
                // building's count trails BackJKList by up to 0.1 s.
                JK.transform.DOMove(buildingBaseCtrl.transform.position, 0.1f).OnComplete(() => {
                    buildingBaseCtrl.GetJK( JK);
                });
                yield return new WaitForSeconds(0.12f);

            }
            StopCoroutine("ReduceJK");
        }

        IEnumerator ReduceJKToHamal()
        {
            // Same handoff as ReduceJK but aimed at hamalCtrl, which accepts JK only while it is
            // at Lv 0 and still owed some.
            while (BackJKList.Count > 0 && hamalCtrl.IsNeedJK())
            {
                ToolsManager.Instance.PlayAudio(2);
                GameObject JK = BackJKList[BackJKList.Count - 1];
                BackJKList.Remove(JK);
                JK.transform.parent = null;
                JK.transform.DOMove(hamalCtrl.transform.position, 0.1f).OnComplete(() => {
                    hamalCtrl.GetJK(JK);
                });
                yield return new WaitForSeconds(0.12f);

            }
            StopCoroutine("ReduceJKToHamal");
        }

        IEnumerator ReduceJSK()
        {
            while (BackJSList.Count > 0)
            {
                ToolsManager.Instance.PlayAudio(2);
                GameObject JSK = BackJSList[BackJSList.Count - 1];
                BackJSList.Remove(JSK);
                JSK.transform.parent = null;
                // Each JSK goes straight to yeJinChangCtrl.AddJSK with no tween, top of the stack
                // first, 0.11 s apart.
                yeJinChangCtrl.AddJSK(JSK);
                yield return new WaitForSeconds(0.11f);
            }
            StopCoroutine("ReduceJSK");
        }
    }

}
