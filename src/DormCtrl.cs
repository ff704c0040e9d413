/*
 * Sets up one Dorm building from its saved Lv and, once Lv is at least 1, keeps creating people
 * bound for a CanTing building. At Lv 0, child 0 shows the 15 JK still needed; from Lv 1, child 1
 * is shown instead. Spawning starts two seconds after Init, or after LvUp reaches 1, and then
 * reschedules itself at random 2 to 5 second intervals.
 */
using DG.Tweening;
using PathologicalGames;
using System;
using GALMEFEN;
using UnityEngine;
using UnityEngine.Events;

namespace GALMEFEN
{
    /// <summary>
    /// 宿舍控件
    /// </summary>
    public class DormCtrl : BuildingBaseCtrl
    {
        private Transform PeopleParent;
        public override void Init()
        {
            // A scene object named PeopleParent; each created person is parented under it.
            PeopleParent = GameObject.Find("PeopleParent").transform;
            base.Init();
            buildingType = BuildingType.Dorm;
			Lv=gameData.DormLvList[Id];
            if (Lv == 0) {
                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(1).gameObject.SetActive(false);
                needJKCount = 15;
                needJKtxt.text = needJKCount + "";
            }
            else
            {
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
            }
            if (Lv >= 1)
            {
                // Clears any pending Invoke on this component before the first spawn is scheduled.
                CancelInvoke();
                StartCreatePeople();
            }
        }

        public override void LvUp()
        {
            base.LvUp();
            gameData.DormLvList[Id] = Lv;
            MainManager.Instance.SaveGameData();
            if (Lv == 1)
            {
                StartCreatePeople();
            }
        }


        //开启创建人物
        void StartCreatePeople()
        {
            Invoke("CreatePeopleToCanTing", 2);
        }
        //创建人员到预约食堂
        void CreatePeopleToCanTing()
        {
            var temp = MainManager.Instance.GetCanTing();
            //有多余食堂
            if (temp != null) {
                // A null CanTing skips only this spawn. The rescheduling below still runs, so
                // spawning resumes as soon as GetCanTing returns a building.
                temp.AddYuYuePeople( MainManager.Instance.CreatePeople(transform.position,PeopleParent,temp,this));
            }
            //随机间隔 创建
            ToolsManager.Instance.DelayCall(UnityEngine.Random.Range(2f,5f),CreatePeopleToCanTing);
        }

    }
}
