/*
 * Keeps SinglePeopleCtrl objects in two sets: a pool of idle controllers for reuse, and a
 * dictionary of active ones keyed by their GameObject, whose Update runs each frame through
 * MainManager's update registration. CreatePeople takes a controller from the pool or makes a new
 * one, but registering it as active is a separate IntoUsePeopleDic call, and RemoveUsePeopleDic
 * returns it to the pool. Init registers the update callback and RemoveAtAll unregisters it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GALMEFEN
{
	public class AllPeopleHandle
	{
		private MainMono Com;

		private List<SinglePeopleCtrl> noUsePeopleCtrlPool;

		private Dictionary<GameObject, SinglePeopleCtrl> usePeopleDic;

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

		public void IntoUsePeopleDic(GameObject obj, SinglePeopleCtrl singlePeopleCtrl)
		{
			__IntoUsePeopleDic(obj, singlePeopleCtrl);
		}

		public void RemoveUsePeopleDic(SinglePeopleCtrl peopleCtrl)
		{
			__RemoveUsePeopleDic(peopleCtrl);
		}

		public SinglePeopleCtrl GetSinglePeopleCtrl(GameObject obj)
		{
			return __GetSinglePeopleCtrl(obj);
		}

		public SinglePeopleCtrl CreatePeople(Vector3 pos, Transform parent, BuildingBaseCtrl buildingBaseCtrl, DormCtrl dorm)
		{
			return __CreatePeople(pos, parent, buildingBaseCtrl, dorm);
		}

		#region

		private void __Init()
		{
			noUsePeopleCtrlPool = new List<SinglePeopleCtrl>();
			usePeopleDic = new Dictionary<GameObject, SinglePeopleCtrl>();
			__AddEvent();
		}


		private void __AddEvent()
		{
			MainManager.Instance.RegisterUpdate(__Update);
		}

		/// <summary>
		/// Reuses the first pooled controller when one exists. CreatePeopleObj is called on both
		/// paths, so a reused controller is rebuilt at the new position with the new building and
		/// dorm.
		/// </summary>
		private SinglePeopleCtrl __CreatePeople(Vector3 pos, Transform parent, BuildingBaseCtrl buildingBaseCtrl,
			DormCtrl dorm)
		{
			SinglePeopleCtrl singlePeopleCtrl;
			if (noUsePeopleCtrlPool.Count > 0)
			{
				singlePeopleCtrl = noUsePeopleCtrlPool[0];
				noUsePeopleCtrlPool.Remove(singlePeopleCtrl);
			}
			else
			{
				singlePeopleCtrl = new SinglePeopleCtrl();
			}

			singlePeopleCtrl.CreatePeopleObj(pos, parent, buildingBaseCtrl, dorm);
			return singlePeopleCtrl;
		}

		/// <summary>
		/// Indexes the values with ElementAt on each pass and re-reads Count each time, instead of
		/// holding one enumerator across the Update calls.
		/// </summary>
		private void __Update()
		{
			for (int i = 0; i < usePeopleDic.Count; i++)
			{
				usePeopleDic.Values.ElementAt(i).Update();
			}
		}

		/// <summary>
		/// TryGetValue leaves value null on a miss. The miss is logged as an error and null is
		/// still returned, so callers must check for null.
		/// </summary>
		private SinglePeopleCtrl __GetSinglePeopleCtrl(GameObject obj)
		{
			usePeopleDic.TryGetValue(obj, out SinglePeopleCtrl value);
			if (value == null)
			{
				Debug.LogError("此对象不在人类使用对象池");
			}

			return value;
		}

		/// <summary>
		/// Pools the controller, removes its entry keyed by m_Obj, then calls its RemoveAtAll, so
		/// the lookup by m_Obj happens before RemoveAtAll runs.
		/// </summary>
		private void __RemoveUsePeopleDic(SinglePeopleCtrl peopleCtrl)
		{
			noUsePeopleCtrlPool.Add(peopleCtrl);
			usePeopleDic.Remove(peopleCtrl.m_Obj);
			peopleCtrl.RemoveAtAll();
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException if the same GameObject is already registered.
		/// </summary>
		private void __IntoUsePeopleDic(GameObject obj, SinglePeopleCtrl singlePeopleCtrl)
		{
			usePeopleDic.Add(obj, singlePeopleCtrl);
		}

		private void __RemoveAtAll()
		{
			MainManager.Instance.UnregisterUpdate(__Update);
		}

		#endregion
	}
}
