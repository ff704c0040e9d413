using System;
using System.Collections.Generic;
using UnityEngine;

namespace GALMEFEN
{
	public class MainManager
	{
		private static MainManager instance;

		public static MainManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new MainManager();
				}

				return instance;
			}
		}

		private MainMono Com;

		private GameData gameData;

		private List<Action> updateList;

		private AllTipsHandle allTipsHandle;

		private AllPeopleHandle allPeopleHandle;

		private AllBuildingHandle allBuildingHandle;

		private LevelHandle levelHandle;

		public void SetCom(MainMono com)
		{
			Com = com;
		}

		public void Init()
		{
			__Init();
		}

		public void Update()
		{
			__Update();
		}

		public void RemoveAtAll()
		{
			__RemoveAtAll();
		}

		public void RegisterUpdate(Action action)
		{
			updateList.Add(action);
		}

		public void UnregisterUpdate(Action action)
		{
			updateList.Remove(action);
		}

		public GameData GetGameData()
		{
			return gameData;
		}

		public void SaveGameData()
		{
			PlayerPrefs.SetString("GameData", JsonUtility.ToJson(gameData));
			PlayerPrefs.Save();
		}

		public Vector3 GetLookRotation()
		{
			return Camera.main.transform.forward;
		}

		public void GetCoin(int coin)
		{
			gameData.Coin += coin;
			SaveGameData();
		}

		public SingleTipCtrl CreateTip(Transform target, Vector3 pos, TipType id, int gold = 0, float time = 3f,
			BuildingBaseCtrl buildingBase = null)
		{
			return allTipsHandle.CreateTip(target, pos, id, gold, time, buildingBase);
		}

		public void IntoTipPool(SingleTipCtrl singleTipCtrl)
		{
			allTipsHandle.IntoPool(singleTipCtrl);
		}

		public CanTingCtrl GetCanTing()
		{
			return allBuildingHandle.GetCanTing();
		}

		public SinglePeopleCtrl CreatePeople(Vector3 pos, Transform parent, BuildingBaseCtrl buildingBaseCtrl, DormCtrl dorm)
		{
			return allPeopleHandle.CreatePeople(pos, parent, buildingBaseCtrl, dorm);
		}

		public void IntoUsePeopleDic(GameObject obj, SinglePeopleCtrl singlePeopleCtrl)
		{
			allPeopleHandle.IntoUsePeopleDic(obj, singlePeopleCtrl);
		}

		public void RemoveUsePeopleDic(SinglePeopleCtrl peopleCtrl)
		{
			allPeopleHandle.RemoveUsePeopleDic(peopleCtrl);
		}

		#region

		private void __Init()
		{
			updateList = new List<Action>();
			// A new game when nothing is saved yet.
			gameData = PlayerPrefs.HasKey("GameData")
				? JsonUtility.FromJson<GameData>(PlayerPrefs.GetString("GameData"))
				: new GameData();
			allTipsHandle = new AllTipsHandle();
			allPeopleHandle = new AllPeopleHandle();
			allBuildingHandle = new AllBuildingHandle();
			levelHandle = new LevelHandle();
			allTipsHandle.SetCom(Com);
			allTipsHandle.Init();
			allPeopleHandle.SetCom(Com);
			allPeopleHandle.Init();
			allBuildingHandle.SetCom(Com);
			allBuildingHandle.Init();
			levelHandle.SetCom(Com);
			levelHandle.Init();
			levelHandle.EnterGame();
		}

		private void __Update()
		{
			for (int i = 0; i < updateList.Count; i++)
			{
				updateList[i]();
			}
		}

		private void __RemoveAtAll()
		{
			allTipsHandle.RemoveAtAll();
			allPeopleHandle.RemoveAtAll();
			allBuildingHandle.RemoveAtAll();
			levelHandle.RemoveAtAll();
		}

		#endregion
	}
}
