using UnityEngine;

namespace GALMEFEN
{
	/// <summary>
	/// The scene's entry point: starts the game and ticks the managers' updates.
	/// </summary>
	public class MainMono : MonoBehaviour
	{
		public PlayerCtrl playerCtrl;

		void Start()
		{
			MainManager.Instance.SetCom(this);
			MainManager.Instance.Init();
		}

		void Update()
		{
			MainManager.Instance.Update();
		}
	}
}
