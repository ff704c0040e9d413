/*
 * Per-level handler whose exit path clears MainManager state, unloads unused assets and forces a
 * garbage collection. Its enter and init steps have empty bodies.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GALMEFEN
{
	// 关卡利控制
	public class SingleLevelHandle
	{
		private MainMono Com;

		private Transform m_LvTrans;

		public void SetCom(MainMono com)
		{
			__SetCom(com);
		}

		public void Init()
		{
			__Init();
		}

		public void EnterGame(int level)
		{
			__EnterGame(level);
		}

		public void ExitGame()
		{
			__ExitGame();
		}

		public void RemoveAtAll()
		{
			__RemoveAtAll();
		}

		#region

		private void __Init()
		{
		}

		private void __EnterGame(int level)
		{
		}

		private void __InitInfo()
		{
		}

		private void __ExitGame()
		{
			MainManager.Instance.RemoveAtAll();
			// UnloadUnusedAssets runs asynchronously, so GC.Collect runs as soon as the unload is
			// started, not after it finishes.
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}

		private void __SetCom(MainMono com)
		{
			Com = com;
		}

		private void __RemoveAtAll()
		{
		}

		#endregion
	}
}
