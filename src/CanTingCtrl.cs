/*
 * A building that seats people. Visitors first book a seat in YuYuePeopleList, capped at
 * MaxPeopleCount and open only once Lv is at least 1, then join EatPeopleList when they arrive.
 * The first arrival starts an EatTime timer; when it ends, coin is awarded, and everyone eating is
 * sent home one by one and released from the bookings. The level is read from and saved to
 * gameData.CanTingLvList at index Id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GALMEFEN
{
	public class CanTingCtrl : BuildingBaseCtrl
	{
		public int MaxPeopleCount = 3;
		public float EatTime = 3;


		public List<SinglePeopleCtrl> YuYuePeopleList;

		public List<SinglePeopleCtrl> EatPeopleList;

		public bool isEating;

		public override void Init()
		{
			YuYuePeopleList = new List<SinglePeopleCtrl>();
			EatPeopleList = new List<SinglePeopleCtrl>();
			base.Init();
			isEating = false;
			buildingType = BuildingType.CanTing;
			// Id must be a valid index into CanTingLvList. Lv 0 shows the construction child and
			// asks for 20 JK; any higher level shows the built child.
			Lv = gameData.CanTingLvList[Id];
			if (Lv == 0)
			{
				transform.GetChild(0).gameObject.SetActive(true);
				transform.GetChild(1).gameObject.SetActive(false);
				needJKCount = 20;
				needJKtxt.text = needJKCount + "";
			}
			else
			{
				transform.GetChild(0).gameObject.SetActive(false);
				transform.GetChild(1).gameObject.SetActive(true);
			}
		}

		public override void LvUp()
		{
			base.LvUp();
			gameData.CanTingLvList[Id] = Lv;
			MainManager.Instance.SaveGameData();
		}

		public bool HaveEmptySeat()
		{
			// Only bookings count against the cap. With MaxPeopleCount 3 and 3 people booked, this
			// returns false even if nobody is eating yet.
			return YuYuePeopleList.Count < MaxPeopleCount && Lv >= 1;
		}

		/// <summary>
		/// A booking beyond the cap is dropped without notice, so callers should check
		/// HaveEmptySeat first, as GetCanTing does.
		/// </summary>
		public void AddYuYuePeople(SinglePeopleCtrl singlePeopleCtrl)
		{
			if (HaveEmptySeat())
			{
				YuYuePeopleList.Add(singlePeopleCtrl);
			}
		}

		/// <summary>
		/// People who arrive while a meal is running join the same batch and leave with it. No seat
		/// check is made here.
		/// </summary>
		public void AddEatPeople(SinglePeopleCtrl singlePeopleCtrl)
		{
			EatPeopleList.Add(singlePeopleCtrl);
			if (isEating == false)
			{
				isEating = true;
				MainManager.Instance.CreateTip(transform, Vector3.up * 0.9f, TipType.sld, 0, EatTime, this);
				ToolsManager.Instance.DelayCall(EatTime, EatEnd);
			}
		}

		void EatEnd()
		{
			StartCoroutine("EatEndIenum");
			ToolsManager.Instance.ShowEffectPool("MoneyTX", transform.position + Vector3.up * 1.6f, Vector3.zero, 2f);
			// Random.Range on ints excludes the upper bound, so the reward is 10 to 99.
			int money = Random.Range(10, 100);
			MainManager.Instance.CreateTip(transform, Vector3.up * 0.9f, TipType.coin, money, 1);
			MainManager.Instance.GetCoin(money);
		}

		/// <summary>
		/// The 0.2 second pause falls only between people, so three eaters take 0.4 seconds to send
		/// off. Bookings are cleared after everyone has been sent, and only then does isEating
		/// reset, which lets a new batch begin.
		/// </summary>
		IEnumerator EatEndIenum()
		{
			for (int i = 0; i < EatPeopleList.Count; i++)
			{
				EatPeopleList[i].GoBackHome();
				if (i != EatPeopleList.Count - 1)
				{
					yield return new WaitForSeconds(0.2f);
				}
			}

			for (int i = 0; i < EatPeopleList.Count; i++)
			{
				YuYuePeopleList.Remove(EatPeopleList[i]);
			}

			EatPeopleList.Clear();
			isEating = false;
			StopCoroutine("EatEndIenum");
		}
	}
}
