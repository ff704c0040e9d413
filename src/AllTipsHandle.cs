/*
 * Pools SingleTipCtrl objects in an in-use list and an idle list, and updates every in-use tip
 * each frame through a callback registered with MainManager in Init. CreateTip reuses an idle tip
 * or makes a new one and marks it in use, and IntoPool moves it back. RemoveAtAll empties both
 * lists and unregisters the callback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALMEFEN
{
	public class AllTipsHandle
	{
		private MainMono Com;

		private List<SingleTipCtrl> useSingleTipCtrlList;

		private List<SingleTipCtrl> noUseSingleTipCtrlList;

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

		public SingleTipCtrl CreateTip(Transform target, Vector3 pos,
			TipType id, int gold = 0,
			float time = 3f, BuildingBaseCtrl buildingBase = null)
		{
			return __CreateTip(target, pos, id, gold, time, buildingBase);
		}

		public void IntoPool(SingleTipCtrl singleTipCtrl)
		{
			__IntoPool(singleTipCtrl);
		}

		#region

		private void __Init()
		{
			useSingleTipCtrlList = new List<SingleTipCtrl>();
			noUseSingleTipCtrlList = new List<SingleTipCtrl>();
			__AddEvent();
		}

		/// <summary>
		/// Unlike the people pool, this method itself adds the tip to the in-use list, so no
		/// separate call is needed before it is updated. The defaults are gold 0, time 3 seconds
		/// and no building.
		/// </summary>
		private SingleTipCtrl __CreateTip(Transform target, Vector3 pos, TipType id, int gold = 0, float time = 3f,
			BuildingBaseCtrl buildingBase = null)
		{
			SingleTipCtrl singleTipCtrl;
			if (noUseSingleTipCtrlList.Count > 0)
			{
				singleTipCtrl = noUseSingleTipCtrlList[0];
				noUseSingleTipCtrlList.Remove(singleTipCtrl);
			}
			else
			{
				singleTipCtrl = new SingleTipCtrl();
			}

			singleTipCtrl.CreateTip(target, pos, id, gold, time, buildingBase);
			useSingleTipCtrlList.Add(singleTipCtrl);
			return singleTipCtrl;
		}


		private void __AddEvent()
		{
			MainManager.Instance.RegisterUpdate(__Update);
		}

		private void __Update()
		{
			for (int i = 0; i < useSingleTipCtrlList.Count; i++)
			{
				useSingleTipCtrlList[i].Update();
			}
		}

		/// <summary>
		/// List.Remove ignores a tip that is not in the in-use list; the tip is added to the idle
		/// list either way.
		/// </summary>
		private void __IntoPool(SingleTipCtrl singleTipCtrl)
		{
			useSingleTipCtrlList.Remove(singleTipCtrl);
			noUseSingleTipCtrlList.Add(singleTipCtrl);
		}

		private void __RemoveAtAll()
		{
			useSingleTipCtrlList.Clear();
			noUseSingleTipCtrlList.Clear();
			MainManager.Instance.UnregisterUpdate(__Update);
		}

		#endregion
	}
}
