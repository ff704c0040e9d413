/*
 * Starts, restarts and ends play by handing work to the player and the managers. Init caches the
 * PlayerCtrl from Com, so SetCom must run first, and EnterGame calls its Init. Moving to the next
 * level and restarting both clear effects and MainManager state, then enter the game again.
 */
using GALMEFEN;
using UnityEngine;

namespace GALMEFEN
{
	// 控制关卡
	public class LevelHandle
	{
		private MainMono Com;

		private PlayerCtrl playerCtrl;

		public int CurLevel;

		public GameObject m_LvObj;

		public void SetCom(MainMono com)
		{
			__SetCom(com);
		}

		public void Init()
		{
			__Init();
		}

		public void ExitGame()
		{
			__ExitGame();
		}

		public void EnterGame()
		{
			__EnterGame();
		}

		public void EnterNext()
		{
			__EnterNext();
		}

		public void RestartGame()
		{
			__RestartGame();
		}

		public void RemoveAtAll()
		{
			__RemoveAtAll();
		}

		public void ToWin(bool bo)
		{
			__ToWin(bo);
		}

		public void ToFailed()
		{
			__ToFailed();
		}

		public void Reset()
		{
			__Reset();
		}

		#region 

		private void __Init()
		{
			// Reads Com.playerCtrl once, so a later reassignment on Com is not picked up here.
			playerCtrl = Com.playerCtrl;
		}

		private void __SetCom(MainMono com)
		{
			Com = com;
		}

		private void __EnterGame()
		{
			playerCtrl.Init();
		}

		private void __EnterNext()
		{
			__ExitGame();
			__EnterGame();
		}

		private void __RestartGame()
		{
			__ExitGame();
			__EnterGame();
		}


		private void __ExitGame()
		{
			ToolsManager.Instance.RemoveAtAllEffect();
			MainManager.Instance.RemoveAtAll();
		}

		private int __GetCurLevel()
		{
			return CurLevel;
		}

		private void __ToWin(bool bo)
		{
		}

		private void __ToFailed()
		{
		}

		/// <summary>
		/// Destroys m_LvObj only when it is set, using Unity's object truth test.
		/// </summary>
		private void __RemoveAtAll()
		{
			if (m_LvObj) ToolsManager.Instance.DestroyObj(m_LvObj);
		}

		private void __Reset()
		{
			// Writes 1 to the CurLevel preference and leaves the CurLevel field unchanged.
			PlayerPrefs.SetInt("CurLevel", 1);
		}

		#endregion
	}
}
