/*
 * Base MonoBehaviour for buildings that start at level 0 and are built by receiving JK objects
 * until a counter reaches zero. At zero the building levels up and swaps the construction child
 * (child 0) for the finished child (child 1), with an effect, audio and scale tweens. CanTingCtrl
 * overrides Init to set Lv and needJKCount, and overrides LvUp to save the level.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEFEN
{
	public abstract class BuildingBaseCtrl : MonoBehaviour
	{
		public int Id;
		[HideInInspector] public GameData gameData;

		public int Lv = 0;
		public int needJKCount;
		public Text needJKtxt;
		public BuildingType buildingType;
		public GameObject UI3D;

		public virtual void Init()
		{
			gameData = MainManager.Instance.GetGameData();
			// Expects a Text component at child 2 of child 0 of the building's transform.
			needJKtxt = transform.GetChild(0).GetChild(2).GetComponent<Text>();
		}

		public virtual void Update()
		{
			if (UI3D != null && UI3D.activeInHierarchy)
			{
				// While the 3D UI is active, turns it each frame to face the direction given by
				// MainManager.
				UI3D.transform.rotation = Quaternion.LookRotation(MainManager.Instance.GetLookRotation());
			}
		}

		public bool IsNeedJK()
		{
			if (Lv == 0 && needJKCount > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Every call despawns the JK into the ObjPool pool and lowers the count by one. Only the
		/// call that brings it to exactly 0 builds, so with needJKCount 20 the 20th call builds.
		/// The finished model appears after a 1.5 second delay, the same as the effect's lifetime
		/// argument.
		/// </summary>
		public virtual void GetJK(GameObject JK)
		{
			needJKCount--;
			PoolManager.Pools["ObjPool"].Despawn(JK.transform);
			if (Lv == 0)
			{
				needJKtxt.text = needJKCount + "";
			}

			if (needJKCount == 0)
			{
				LvUp();
				transform.GetChild(0).gameObject.SetActive(false);
				ToolsManager.Instance.PlayAudio(1, false);
				GameObject effect = ToolsManager.Instance.ShowEffect("ShiGong", transform.position, Vector3.zero,
					1.5f);
				effect.transform.localScale = Vector3.zero;
				effect.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
				ToolsManager.Instance.DelayCall(1.5f,
					() =>
					{
						ToolsManager.Instance.PlayAudio(3, false);
						transform.GetChild(1).localScale = Vector3.zero;
						transform.GetChild(1).DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
						transform.GetChild(1).gameObject.SetActive(true);
					});
			}
		}

		public virtual void LvUp()
		{
			Lv++;
		}
	}
}
