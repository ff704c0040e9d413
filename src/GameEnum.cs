namespace GALMEFEN
{
	/// <summary>
	/// The names are the Animator's triggers.
	/// </summary>
	public enum PlayerState
	{
		idle,
		walk,
		back
	}

	public enum BuildingType
	{
		YeJinChang,
		CanTing,
		Dorm,
		DiaoBi
	}

	public enum TipType
	{
		// The canteen's eating timer.
		sld,
		// The money a meal pays.
		coin
	}
}
