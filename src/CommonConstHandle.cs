/*
 * Holds a shared table of four pass times, falling from 3 to 1.5.
 */
namespace GALMEFEN
{
	public static class CommonConstHandle
	{
		public static float[] JianPiaoKouPassTimeArray = new float[] { 3f, 2.5f, 2f, 1.5f };
	}
}
