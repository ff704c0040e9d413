/*
 * Shared static values: a terminus range, two level formulas that give a target count and a time
 * limit, and fixed name arrays grouped by category. CountTime is built on CountTarget, so changing
 * the target formula also changes the times.
 */
using UnityEngine;

namespace GALMEFEN
{
	public static class CommonHandle
	{
		public static float TerminusRange = 1.5f;

		/// <summary>
		/// Level 1 gives 2. From level 2 the target starts at 10 and adds 4 per level, capped at 50
		/// from level 12 on (level 13 would otherwise give 54). Levels below 1 are not clamped:
		/// level 0 gives 2.
		/// </summary>
		public static int CountTarget(int level)
		{
			if (level == 1)
			{
				return 2;
			}
			return (int)Mathf.Min(10 + (level - 2) * 4, 50f);
		}

		/// <summary>
		/// Level 1 is fixed at 30. Otherwise num is half the target, truncated, and the time is
		/// num*(5+num/10), truncated. Level 2: target 10, num 5, 5*5.5=27.5, giving 27. Level 3:
		/// num 7, giving 39. Level 12 and up: num 25, giving 187.
		/// </summary>
		public static int CountTime(int level)
		{
			if (level == 1)
			{
				return 30;
			}
			int num = (int)Mathf.Min(CountTarget(level) / 2f, 50f);
			return (int)(num * (5f + num * 0.1f));
		}

		/// <summary>
		/// Word lists are plain names.
		/// </summary>
		public static string[] other = new string[]
		{
			"bone", "bow", "Capsule", "coin", "Cube", "dice", "exclamationmark", "fan", "ghost", "giftbox",
			"goldcoinbag1", "goldcoinbag2", "heart", "helmet", "ice", "igloo", "jewel", "leaf", "log", "megaphone",
			"newspaper", "pencil", "potion_Alpha2", "questionmark", "rainbow", "robot", "rose", "shield", "skull", "star",
			"table", "treasurechest", "tree", "trophy", "waffle", "window", "xylophone", "yarn", "yogurt"
		};

		public static string[] animal = new string[]
		{
			"cat", "cow", "dog", "duck", "eagle", "elephant", "fish", "fox", "frog", "giraffe",
			"hen", "hippo", "horse", "leopard", "LesserPanda", "monkey", "mouse", "octopus", "owl", "panda",
			"pig", "quail", "rabbit", "shark", "sheep", "tiger", "whale", "wolf", "zebra"
		};

		public static string[] food = new string[]
		{
			"acorn", "apple", "banana", "cake", "can", "candy", "carrot", "cherry", "egg", "garlic",
			"Hambuger", "icecream", "ink", "jar", "juice", "kiwi", "lemon", "mushroom", "onion", "orange",
			"pea", "pizza", "pumpkin", "queen", "tomato", "top", "watermelon", "yam"
		};

		public static string[] letter = new string[]
		{
			"number_1", "number_2", "number_3", "number_4", "number_5", "number_6", "number_7", "number_8", "number_9", "Text_A",
			"Text_B", "Text_C", "Text_D", "Text_E", "Text_F", "Text_G", "Text_H", "Text_I", "Text_J", "Text_K",
			"Text_L", "Text_M", "Text_N", "Text_O", "Text_P", "Text_Q", "Text_R", "Text_S", "Text_T", "Text_U",
			"Text_V", "Text_W", "Text_X", "Text_Y", "Text_Z"
		};

		public static string[] life = new string[]
		{
			"ball", "basket", "book", "book2", "broom", "chair", "clock", "cup", "Cylinder", "Cylinder2", "desk", "driver", "drum", "football", "fork", "grape", "ham", "harp", "house", "kettle",
			"key", "kleenex", "lamp", "letter", "lipstick", "magnet", "mike", "note", "nut", "pen", "piano", "ring", "ring2", "scissors", "spoon", "tambourine", "trumpet", "umbrella", "violin", "volleyball"
		};

		public static string[] travel = new string[]
		{
			"airplane", "backpack", "bag", "balloon", "bicycle", "canon", "car", "earth", "hat", "monitor",
			"planet", "radio", "rocket", "scooter", "ship", "shoes", "smartphones", "tank", "train", "ufo",
			"wheel"
		};

		public static string[] aa = new string[] { "1" };
	}
}
