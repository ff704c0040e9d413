/*
 * Sets up one DiaoBi building from its saved Lv, takes in JK objects until the required count is
 * reached, then raises Lv, saves it and plays a reveal sequence. While Lv is 0, child 0 is shown
 * and needJKtxt displays the remaining count. Once Lv is above 0, children 1 and 2 are shown and
 * the CarCtrl found among the children is started. A repeating one-second check activates child 3
 * and initialises its HamalCtrl once the YJCLvList entry for the same Id is above 0.
 */
using DG.Tweening;
using PathologicalGames;
using GALMEFEN;
using UnityEngine;
using UnityEngine.Events;

namespace GALMEFEN
{
    /// <summary>
    /// 码砖与车间
    /// </summary>
    public class DiaoBiCtrl : BuildingBaseCtrl
    {

        /// <summary>
        /// Found once in Init among the child objects. It is started right away when a load finds
        /// Lv above 0, or after the reveal tween when Lv first becomes 1.
        /// </summary>
        private CarCtrl carCtrl;
        public override void Init()
        {
            base.Init();
            buildingType = BuildingType.DiaoBi;
            carCtrl = GetComponentInChildren<CarCtrl>();
			// Id indexes the saved per-building lists, so it must be valid in both DiaoBiLvList
			// and YJCLvList.
			Lv=gameData.DiaoBiLvList[Id];
            if (Lv ==0) {
                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(1).gameObject.SetActive(false);
                transform.GetChild(2).gameObject.SetActive(false);
                // Five JK are needed at Lv 0. GetJK counts down from here and raises Lv when the
                // count reaches zero.
                needJKCount = 5;
                needJKtxt.text = needJKCount + "";
            }
            else
            {
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                transform.GetChild(2).gameObject.SetActive(true);
                carCtrl.Init();
            }
            //每秒检测是否开启工头
            InvokeRepeating("CheckHamal",0.1f, 1);
        }


        void CheckHamal()
        {
            if (Lv > 0) {
                // Once child 3 is active this branch is skipped, and CancelInvoke ends the
                // repetition after the first activation.
                if (!transform.GetChild(3).gameObject.activeInHierarchy) {
                    if (gameData.YJCLvList[Id] > 0) {
                        this.transform.GetChild(3).gameObject.SetActive( true);

                        this.transform.GetChild(3).GetChild(0).GetComponent<HamalCtrl>().Init();
                        CancelInvoke("CheckHamal");
                    }
                }
            }

        }
        public override void LvUp()
        {
            base.LvUp();
            gameData.DiaoBiLvList[Id] = Lv;
            MainManager.Instance.SaveGameData();
        }

        public override void GetJK(GameObject JK)
        {
            // The count drops before the label is updated, so the label shows the count after this
            // JK, e.g. 5 becomes 4.
            needJKCount--;
            PoolManager.Pools["ObjPool"].Despawn(JK.transform);
            if (Lv == 0) {
                needJKtxt.text = needJKCount + "";
            }
            // Because this is an equality test, the upgrade runs once, on the JK that takes the
            // count from 1 to 0.
            if (needJKCount == 0) {
                LvUp();
                transform.GetChild(0).gameObject.SetActive(false);
                ToolsManager.Instance.PlayAudio(1);
                var effect=  ToolsManager.Instance.ShowEffect("ShiGong", transform.position, Vector3.zero, 1.5f);
                effect.transform.localScale = Vector3.zero;
                effect.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
                ToolsManager.Instance.DelayCall(1.5f, () =>
                {
                    ToolsManager.Instance.PlayAudio(3);
                    // Both are scaled to zero before activation so the DOScale tweens grow them
                    // from nothing with an OutBack overshoot.
                    transform.GetChild(1).localScale = Vector3.zero;
                    transform.GetChild(2).localScale = Vector3.zero;
                    transform.GetChild(1).gameObject.SetActive(true);
                    transform.GetChild(2).gameObject.SetActive(true);
                    transform.GetChild(1).DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() => {
                        // Only the first Lv starts the car here; Init covers loads where Lv is
                        // already above 0.
                        if (Lv == 1) { 
                            carCtrl.Init();
                        }
                    });
                    transform.GetChild(2).DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
                });   
            }
        }

    }
}
