using System;

namespace GALMEFEN
{
	/// <summary>
	/// Serializable so the name can be saved with game data and edited in the Inspector.
	/// </summary>
	[Serializable]
	public class BuildingData
	{
		public string Name;
	}
}
