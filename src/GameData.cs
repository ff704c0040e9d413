using System;

namespace GALMEFEN
{
	/// <summary>
	/// Saved as JSON in PlayerPrefs. Each list holds one level per building Id.
	/// </summary>
	[Serializable]
	public class GameData
	{
		public int[] CanTingLvList = new int[10];
		public int[] DiaoBiLvList = new int[10];
		public int[] DormLvList = new int[10];
		public int[] YJCLvList = new int[10];
		public int[] HamalLvList = new int[10];
		public bool isNewPlayer = true;
		public int Coin;
	}
}
