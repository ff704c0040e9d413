/*
 * Collects the building controllers placed under the AllBuilding scene object, calls Init on each
 * one, and finds a CanTingCtrl that has a free seat. Init must run before GetCanTing, because the
 * lists are created only in __Init and GetCanTing reads the canTingCtrls list built there.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALMEFEN
{
	public class AllBuildingHandle
	{
		private MainMono Com;

		private List<YeJinChangCtrl> yeJinChangCtrls;

		private NewPlayerJKPosCtrl newPlayerJKPosCtrl;

		private List<CanTingCtrl> canTingCtrls;

		private List<DormCtrl> dormCtrls;

		private List<DiaoBiCtrl> diaoBiCtrls;

		public void SetCom(MainMono com)
		{
			Com = com;
		}

		public void Init()
		{
			__Init();
		}

		public void RemoveAtAll()
		{
			__RemoveAtAll();
		}

		public CanTingCtrl GetCanTing()
		{
			return __GetCanTing();
		}

		#region

		/// <summary>
		/// Each list is rebuilt from the scene hierarchy in child order, so the order of children
		/// under YeJinChangList, CanTingList, Dorms and DBs decides the list order. Every path must
		/// exist in the scene and every child must carry the matching controller, or the Init call
		/// on it has nothing to act on.
		/// </summary>
		private void __Init()
		{
			yeJinChangCtrls = new List<YeJinChangCtrl>();
			canTingCtrls = new List<CanTingCtrl>();
			dormCtrls = new List<DormCtrl>();
			diaoBiCtrls = new List<DiaoBiCtrl>();
			Transform yeJinChangParent = GameObject.Find("AllBuilding/YeJinChangList").transform;
			for (int i = 0; i < yeJinChangParent.childCount; i++)
			{
				yeJinChangCtrls.Add(yeJinChangParent.GetChild(i).GetComponent<YeJinChangCtrl>());
				yeJinChangParent.GetChild(i).GetComponent<YeJinChangCtrl>().Init();
			}

			// NewPlayerJKPos is a single object, not a list, and it is initialised between the
			// YeJinChang and CanTing groups.
			newPlayerJKPosCtrl = GameObject.Find("AllBuilding/NewPlayerJKPos").GetComponent<NewPlayerJKPosCtrl>();
			newPlayerJKPosCtrl.Init();
			Transform canTingParent = GameObject.Find("AllBuilding/CanTingList").transform;
			for (int i = 0; i < canTingParent.childCount; i++)
			{
				canTingCtrls.Add(canTingParent.GetChild(i).GetComponent<CanTingCtrl>());
				canTingParent.GetChild(i).GetComponent<CanTingCtrl>().Init();
			}

			Transform dormParent = GameObject.Find("AllBuilding/Dorms").transform;
			for (int i = 0; i < dormParent.childCount; i++)
			{
				dormCtrls.Add(dormParent.GetChild(i).GetComponent<DormCtrl>());
				dormParent.GetChild(i).GetComponent<DormCtrl>().Init();
			}

			Transform diaoBiParent = GameObject.Find("AllBuilding/DBs").transform;
			for (int i = 0; i < diaoBiParent.childCount; i++)
			{
				diaoBiCtrls.Add(diaoBiParent.GetChild(i).GetComponent<DiaoBiCtrl>());
				diaoBiParent.GetChild(i).GetComponent<DiaoBiCtrl>().Init();
			}
		}

		private void __AddEvent()
		{
		}

		private void __RemoveAtAll()
		{
		}

		/// <summary>
		/// Returns the first CanTing in child order whose HaveEmptySeat is true, which needs Lv of
		/// at least 1 and fewer bookings than MaxPeopleCount. Returns null when none qualifies or
		/// the list is empty.
		/// </summary>
		private CanTingCtrl __GetCanTing()
		{
			for (int i = 0; i < canTingCtrls.Count; i++)
			{
				if (canTingCtrls[i].HaveEmptySeat())
				{
					return canTingCtrls[i];
				}
			}

			return null;
		}

		#endregion
	}
}
