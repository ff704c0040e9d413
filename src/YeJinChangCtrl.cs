using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace GALMEFEN
{
    /// <summary>
    /// 冶金厂: turns the stones dropped at YJCInto into blocks stacked at YJCOut.
    /// </summary>
    public class YeJinChangCtrl : BuildingBaseCtrl
    {
        public List<GameObject> JSKList;
        public List<GameObject> JKList;
        private Transform YJCInto;
        private Transform YJCOut;

        /// <summary>
        /// At level 0 the build site shows and needs 5 blocks, so that the tutorial's 10 build both the yard and
        /// the crane station.
        /// </summary>
        public override void Init()
        {
            base.Init();
            buildingType = BuildingType.YeJinChang;
            YJCInto = transform.Find("YJCInto");
            YJCOut = transform.Find("YJCOut");
            Lv = gameData.YJCLvList[Id];
            if (Lv == 0)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(1).gameObject.SetActive(false);
                needJKCount = 5;
                needJKtxt.text = needJKCount + "";
            }
            else
            {
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
            }
            InvokeRepeating("MakeJK", 0.5f, 0.5f);
        }

        /// <summary>
        /// Building the yard ends the tutorial.
        /// </summary>
        public override void LvUp()
        {
            base.LvUp();
            gameData.YJCLvList[Id] = Lv;
            gameData.isNewPlayer = false;
            MainManager.Instance.SaveGameData();
        }

        public void AddJSK(GameObject JSK)
        {
            JSK.transform.parent = YJCInto;
            JSK.transform.position = YJCInto.position + Vector3.up * (0.12f * JSKList.Count);
            JSKList.Add(JSK);
        }

        /// <summary>
        /// Every 0.5 s a built yard turns its top stone into a block.
        /// </summary>
        void MakeJK()
        {
            if (Lv >= 1 && JSKList.Count > 0)
            {
                GameObject JSK = JSKList[JSKList.Count - 1];
                JSKList.Remove(JSK);
                PoolManager.Pools["ObjPool"].Despawn(JSK.transform);
                GameObject JK = PoolManager.Pools["ObjPool"].Spawn("JK").gameObject;
                JK.transform.parent = YJCOut;
                JK.transform.position = YJCOut.position + Vector3.up * (0.12f * JKList.Count);
                JKList.Add(JK);
            }
        }

        public GameObject ReduceJK()
        {
            if (JKList.Count > 0)
            {
                GameObject JK = JKList[JKList.Count - 1];
                JKList.Remove(JK);
                return JK;
            }
            return null;
        }
    }
}
