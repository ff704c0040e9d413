/*
 * A template handler with the same SetCom, Init and RemoveAtAll shape as the other handlers; all
 * of its private steps have empty bodies.
 */
using UnityEngine.EventSystems;

namespace GALMEFEN
{
	public class Example
	{
		private MainMono Com;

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

		#region

		private void __Init()
		{
			__AddEvent();
		}

		private void __AddEvent()
		{
		}
		
		private void __RemoveAtAll()
		{
		}

		#endregion
	}
}
