/*
 * Declares a two-value quality enum for rewards and a plain row type for card level-up captions.
 */
using DLL_Common.Enums;

namespace DLL_DataTables.Rewards
{
    public enum eQuality
    {
        Normal,
        High
    }
}
namespace DLL_DataTables._CommonClasses
{
	public class CardLevelupCaptionDesc
	{
		public int cidx;
		public string clv;
		public string icon1;
		public string icon2;
		public string desc;
	}
}
